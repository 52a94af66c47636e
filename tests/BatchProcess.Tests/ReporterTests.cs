/*
 * Exercises AssemblyReporter and AssemblyStructure on a small generated assembly tree through a
 * real BPTaskpane hosted in a shown form. The constructor copies the embedded template and style
 * into a folder, writes three parts and three assemblies, then connects the pane and starts its
 * trial if the licence panel is up. Each test builds a structure and a reporter, lets the reporter
 * write its HTML report, and reads the table cells back with regular expressions from the file
 * named by the reporter's private mReportFile field. ModalDialogs' timer answers any modal dialogs
 * raised along the way, and Dispose fails the test if an unrecognised dialog appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BatchProcess.Core;
using BatchProcess.Core.Reports;
using BatchProcess.Core.Support;
using SolidWorks.Interop.sldworks;
using Xunit;
using static BatchProcess.Tests.StandInDocuments;

namespace BatchProcess.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder, files, pane
    /// and dialog timer, and Dispose runs after each one.
    /// </summary>
    public class ReporterTests : IDisposable
    {
        /// <summary>
        /// Root folder for every file the tests write; Dispose deletes it with all its contents.
        /// </summary>
        readonly string mDir = StandInDocuments.NewFolder();
        /// <summary>
        /// Default template search folder holding the copied shipped template and style; Reporter
        /// uses it when no template of its own is given.
        /// </summary>
        readonly string mTemplates;
        /// <summary>
        /// Path of top.sldasm, the assembly most tests report on.
        /// </summary>
        readonly string mAssembly;
        readonly BPTaskpane mPane;
        /// <summary>
        /// Form that hosts the pane; disposing it in Dispose also disposes the pane it contains.
        /// </summary>
        readonly Form mHost = new Form();
        /// <summary>
        /// Created as a field so its timer is already running when the constructor connects the
        /// pane and stays running until Dispose.
        /// </summary>
        readonly ModalDialogs mDialogs = new ModalDialogs();

        /// <summary>
        /// Two tables, both with IncludeTopLevelAssembly. In the first, Total multiplies the W
        /// column by the Qty column: each Value's Key names a column and its Name is the
        /// placeholder replaced in the expression. In the second, Material is the group column,
        /// Last, Min and Max fold the rows of a group, and Twice doubles the folded Max.
        /// </summary>
        const string RulesTemplate = @"<Root><HTMLHead><Text>HtmlTransitional</Text></HTMLHead><HTMLTitle><Text>Rules</Text></HTMLTitle>
 <Table IncludeTopLevelAssembly=''><Title><Text>Parts</Text></Title><Columns>
  <Column Key='Name'><Name><Text>Name</Text></Name><Value><DynamicValue>ComponentName</DynamicValue></Value></Column>
  <Column Key='Qty'><Name><Text>Qty</Text></Name><Value><DynamicValue>ItemCount</DynamicValue></Value></Column>
  <Column Key='W'><Name><Text>Weight</Text></Name><Value><CustomProperty>Weight</CustomProperty></Value></Column>
  <Column Key='Total'><Name><Text>Total</Text></Name><Value><MathExpression><Expression>[W]*[Q]</Expression>
   <Value Type='CustomPropertyValue' Name='[W]' Key='W'/><Value Type='CustomPropertyValue' Name='[Q]' Key='Qty'/></MathExpression></Value></Column>
 </Columns></Table>
 <Table IncludeTopLevelAssembly=''><Title><Text>Materials</Text></Title><Columns>
  <Column Key='Mat' Group=''><Name><Text>Material</Text></Name><Value><CustomProperty>Material</CustomProperty></Value></Column>
  <Column Key='Last' Mode='Last'><Name><Text>Last</Text></Name><Value><DynamicValue>ComponentName</DynamicValue></Value></Column>
  <Column Key='Min' Mode='Min'><Name><Text>Min</Text></Name><Value><CustomProperty>Weight</CustomProperty></Value></Column>
  <Column Key='Max' Mode='Max'><Name><Text>Max</Text></Name><Value><CustomProperty>Weight</CustomProperty></Value></Column>
  <Column Key='Twice'><Name><Text>Twice</Text></Name><Value><MathExpression><Expression>[X]*2</Expression>
   <Value Type='CustomPropertyValue' Name='[X]' Key='Max'/></MathExpression></Value></Column>
 </Columns></Table></Root>";

        /// <summary>
        /// One prompt, Rev, offered as a three-item select, asked on save, remembered, and asked
        /// with a reason for change. The body text shows its value. SaveLog makes saves logged, and
        /// DefaultStyle names a style that does not exist.
        /// </summary>
        const string PromptTemplate = @"<Root><HTMLHead><Text>HtmlTransitional</Text></HTMLHead><HTMLTitle><Text>Signed</Text></HTMLTitle><SaveLog/>
 <DefaultStyle>NoSuchStyle</DefaultStyle>
 <BodyText><Composite><Text>Revision: </Text><PromptValue ShowLast=''>Rev</PromptValue></Composite></BodyText>
 <Prompts><Prompt Name='Rev' PromptOnSave='' RememberLast='' ShowReasonForChange=''><Title>Revision</Title><Description>Pick the revision</Description>
  <Input Title='Revision'><Select><Item DisplayText='Rev A' Value='A'/><Item DisplayText='Rev B' Value='B'/><Item DisplayText='Rev C' Value='C'/></Select></Input></Prompt></Prompts>
 <Table><Title><Text>Parts</Text></Title><Columns>
  <Column Key='Name'><Name><Text>Name</Text></Name><Value><DynamicValue>ComponentName</DynamicValue></Value></Column>
 </Columns></Table></Root>";

        /// <summary>
        /// The order matters: templates before the reporter looks for them, parts before the
        /// assemblies that use them, and the pane connected last.
        /// </summary>
        public ReporterTests()
        {
            mTemplates = Path.Combine(mDir, "templates");
            Directory.CreateDirectory(mTemplates);
            // The shipped template and style, as BPTaskpane extracts them.
            Assembly assembly = typeof(BPTaskpane).Assembly;
            // The file name drops the first dotted segment of the resource name, so
            // "Templates.BillOfMaterials.xml" is written as "BillOfMaterials.xml" and
            // "Styles.Plain.htm" as "Plain.htm".
            foreach (string name in new[] { "Templates.BillOfMaterials.xml", "Styles.Plain.htm" })
                using (Stream stream = assembly.GetManifestResourceStream("BatchProcess.Core.Reports." + name))
                using (FileStream file = File.Create(Path.Combine(mTemplates, name.Substring(name.IndexOf('.') + 1))))
                    stream.CopyTo(file);

            // top: sub (plate, bolt), two more bolts, and kit (washer), which is excluded from the BOM.
            Part("bolt.sldprt", "Bolt M6", "0.5", "Steel");
            Part("plate.sldprt", "Plate", "2", "Steel");
            Part("washer.sldprt", "Washer", "0.1", "Brass");
            Write(Path.Combine(mDir, "sub.sldasm"), Configuration("Default", Component("plate-1", "plate.sldprt"), Component("bolt-1", "bolt.sldprt")));
            Write(Path.Combine(mDir, "kit.sldasm"), Configuration("Default", Component("washer-1", "washer.sldprt")));
            // Only top carries its own Weight (10), which the rules test reads for the top row;
            // bolt appears once in sub and twice here, giving the quantity of 3 the tests expect.
            mAssembly = Write(Path.Combine(mDir, "top.sldasm"), Property("Weight", "10"), Configuration("Default", Component("sub-1", "sub.sldasm"),
                Component("bolt-1", "bolt.sldprt"), Component("bolt-2", "bolt.sldprt"), Component("kit-1", "kit.sldasm", excludeFromBOM: true)));

            // The pane as the add-in connects it, in a window, past the licence panel (trial).
            mPane = new BPTaskpane { Dock = DockStyle.Fill };
            mHost.Controls.Add(mPane);
            mHost.Show();
            mPane.Connect(new AddIn(), null);
            // Lets the messages queued while connecting be processed before ProjectManager is
            // checked.
            Application.DoEvents();
            // A null ProjectManager after connecting is taken to mean the licence panel is still
            // showing, so its private FreeTrialButton is clicked through reflection.
            if (mPane.ProjectManager == null)
                ((Button)typeof(BPTaskpane).GetField("FreeTrialButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mPane)).PerformClick();
        }

        /// <summary>
        /// The timer is disposed first so it no longer touches forms while the host is torn down.
        /// An IOException while deleting leaves the folder behind instead of failing, and the
        /// assertion comes last so cleanup is done even when it fails.
        /// </summary>
        public void Dispose()
        {
            mDialogs.Dispose();
            mHost.Dispose();
            try { Directory.Delete(mDir, true); } catch (IOException) { }
            // No error box came up.
            Assert.Empty(mDialogs.Unexpected);
        }

        /// <summary>
        /// Writes a part under mDir carrying the three file-level properties the templates read,
        /// all as strings.
        /// </summary>
        void Part(string file, string description, string weight, string material)
        {
            Write(Path.Combine(mDir, file), Property("Description", description), Property("Weight", weight), Property("Material", material));
        }

        /// <summary>
        /// Collects each component's Name2 in walk order. ResetPosition comes first so an earlier
        /// walk of the same structure does not shorten this one.
        /// </summary>
        static List<string> Names(AssemblyStructure structure)
        {
            var names = new List<string>();
            structure.ResetPosition();
            while (structure.MoveNext())
                names.Add(structure.CurrentComponent.Component.Name2);
            return names;
        }

        /// <summary>The report the reporter last wrote: each table's rows as cell texts (header first).</summary>
        static List<string[][]> Tables(AssemblyReporter reporter)
        {
            // The report path comes from the reporter's private field, so this reads whatever
            // report it wrote last.
            string html = File.ReadAllText((string)typeof(AssemblyReporter).GetField("mReportFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reporter));
            // Matching is case-sensitive and non-greedy: each "<Table Class=\"ReportTable\">" up
            // to the next "</table>" is one table, each <tr> one row, and each th or td one cell,
            // taken as raw text, so header cells come first and indent marks stay in the text.
            return Regex.Matches(html, "<Table Class=\"ReportTable\">(.*?)</table>", RegexOptions.Singleline).Cast<Match>()
                .Select(t => Regex.Matches(t.Groups[1].Value, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                    .Select(r => Regex.Matches(r.Groups[1].Value, "<t[hd][^>]*>(.*?)</t[hd]>").Cast<Match>().Select(c => c.Groups[1].Value).ToArray()).ToArray())
                .ToList();
        }

        /// <summary>
        /// With no template the reporter searches the shipped folder. Otherwise the given XML is
        /// written to own/Own.xml, and that folder becomes the only search path, so the reporter
        /// picks it up.
        /// </summary>
        AssemblyReporter Reporter(AssemblyStructure structure, string template)
        {
            string[] paths = new[] { mTemplates };
            if (template != null)
            {
                paths = new[] { Path.Combine(mDir, "own") };
                Directory.CreateDirectory(paths[0]);
                File.WriteAllText(Path.Combine(paths[0], "Own.xml"), template);
            }
            return new AssemblyReporter(mPane, structure, paths, false);
        }

        /// <summary>
        /// Calls a private event handler by name with a null sender and empty EventArgs, as a click
        /// would, without having to find the button.
        /// </summary>
        static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void ShippedTemplateListsTheBillOfMaterials()
        {
            using (var structure = new AssemblyStructure(mPane, mAssembly, false))
            using (var reporter = Reporter(structure, null))
            {
                // Row 1 is sub-1 with no weight, so its total is 0. The plate row gives 2 × 1 = 2
                // and the bolt row 0.5 × 3 = 1.5. Row 4 (kit-1) is not checked, while row 5 shows
                // the washer under the BOM-excluded kit is still listed here.
                string[][] parts = Tables(reporter)[0];
                Assert.Equal(new[] { "Name", "Description", "Qty", "Weight", "Total Weight" }, parts[0]);
                Assert.Equal(new[] { "sub-1", "", "1", "", "0" }, parts[1]);
                Assert.Equal(new[] { "sub-1/plate-1", "Plate", "1", "2", "2" }, parts[2]);
                Assert.Equal(new[] { "sub-1/bolt-1", "Bolt M6", "3", "0.5", "1.5" }, parts[3]);
                Assert.Equal(new[] { "kit-1/washer-1", "Washer", "1", "0.1", "0.1" }, parts[5]);

                // Indent BOM puts one indent mark per level before the first column.
                ((CheckBox)typeof(AssemblyReporter).GetField("IndentBOMCheck", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reporter)).Checked = true;
                // Checking the box makes the reporter write the report again, so reading the file
                // once more shows the indented names, such as "-sub-1/plate-1" one level below
                // "sub-1".
                parts = Tables(reporter)[0];
                Assert.Equal(new[] { "sub-1", "-sub-1/plate-1", "-sub-1/bolt-1", "kit-1", "-kit-1/washer-1" }, parts.Skip(1).Select(r => r[0]));
            }
        }

        [Fact]
        public void ChosenConfigurationIsReportedWithOldStyleTraversal()
        {
            // Two configurations with different contents, so the rows show which configuration was
            // reported.
            string path = Write(Path.Combine(mDir, "two.sldasm"), Configuration("Default", Component("bolt-1", "bolt.sldprt")), Configuration("Light", Component("plate-1", "plate.sldprt")));
            using (var structure = new AssemblyStructure(mPane, path, true))
            using (var reporter = new AssemblyReporter(mPane, structure, new[] { mTemplates }, true))
            {
                ((ComboBox)typeof(AssemblyReporter).GetField("ConfigurationCombo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reporter)).SelectedItem = "Light";
                // Choosing "Light" in the private combo makes the report rebuild from that
                // configuration, leaving only plate-1.
                Assert.Equal(new[] { "plate-1" }, Tables(reporter)[0].Skip(1).Select(r => r[0]));
            }
        }

        [Fact]
        public void TreeHangsUnderRealParentsAndExcludedSubAssembliesTakeTheirChildren()
        {
            using (var structure = new AssemblyStructure(mPane, mAssembly, false))
            {
                // Repeats count on the first node (bolt: 3); siblings are not each other's children.
                Assert.Equal(new[] { "sub-1", "kit-1" }, structure.Components.Select(c => c.Component.Name2));
                // Only sub-1 and kit-1 are top-level nodes; top's own bolt-1 and bolt-2 fold into
                // the first bolt node, which is sub-1/bolt-1 with ItemCount 3.
                ComponentObject sub = structure.Components[0];
                Assert.Equal(new[] { "sub-1/plate-1", "sub-1/bolt-1" }, sub.ChildComponents.Select(c => c.Component.Name2));
                Assert.Equal(3, sub.ChildComponents[1].ItemCount);
                Assert.True(structure.ContainsChild(sub.ID, sub.ChildComponents[1].ID));
                Assert.False(structure.ContainsChild(sub.ChildComponents[0].ID, sub.ChildComponents[1].ID));
                // The root walks as a node of its own, with no children.
                Assert.True(structure.AssemblyComponent.Next());
                // The root yields itself once through Next and then stops, because it has no child
                // nodes of its own.
                Assert.False(structure.AssemblyComponent.Next());

                // With ObeyExcludeFromBOM on, kit-1 and its washer drop out of the walk after a
                // refresh; turning it off and refreshing brings both back.
                structure.ObeyExcludeFromBOM = true;
                structure.RefreshConfiguration(false);
                Assert.Equal(new[] { "sub-1", "sub-1/plate-1", "sub-1/bolt-1" }, Names(structure));
                structure.ObeyExcludeFromBOM = false;
                structure.RefreshConfiguration(true);
                Assert.Equal(new[] { "sub-1", "sub-1/plate-1", "sub-1/bolt-1", "kit-1", "kit-1/washer-1" }, Names(structure));
            }
        }

        [Fact]
        public void MathRunsOnTheTopRowAndInItsOwnTableAndGroupsFoldLastMinMax()
        {
            // tables[0] is the Parts table and tables[1] the Materials table, in template order.
            using (var structure = new AssemblyStructure(mPane, mAssembly, false))
            using (var reporter = Reporter(structure, RulesTemplate))
            {
                List<string[][]> tables = Tables(reporter);
                // The top row uses top's own Weight, so Total is 10 × 1 = 10; the bolt row is 0.5
                // × 3 = 1.5.
                Assert.Equal(new[] { "top", "1", "10", "10" }, tables[0][1]);
                Assert.Equal(new[] { "sub-1/bolt-1", "3", "0.5", "1.5" }, tables[0][4]);

                // Both tables carry the top row; assemblies without a material fold into it.
                Assert.Equal(new[] { "", "kit-1", "10", "10", "20" }, tables[1][1]);
                // Steel groups plate and bolt: Last is the bolt, Min 0.5, Max 2 (the plate), and
                // Twice is 2 × 2 = 4. Brass holds only the washer, so Min = Max = 0.1 and Twice =
                // 0.2. The group with no material folds top, sub-1 and kit-1, with Last kit-1 and
                // Max 10 giving 20.
                string[] steel = tables[1].Single(r => r[0] == "Steel");
                Assert.Equal(new[] { "Steel", "sub-1/bolt-1", "0.5", "2", "4" }, steel);
                Assert.Equal(new[] { "Brass", "kit-1/washer-1", "0.1", "0.1", "0.2" }, tables[1].Single(r => r[0] == "Brass"));
            }
        }

        [Fact]
        public void SaveAsksThePromptWritesTheFileAndLogAndHistoryListsIt()
        {
            // The same path Reporter writes the template to; the log database is opened on it.
            string template = Path.Combine(mDir, "own", "Own.xml");
            string saved = Path.Combine(mDir, "saved.htm");
            using (var structure = new AssemblyStructure(mPane, mAssembly, false))
            using (var reporter = Reporter(structure, PromptTemplate))
            {
                ModalDialogs dialogs = mDialogs;
                // The template names no known style: the report still builds with the default one.
                Assert.Equal("Name", Tables(reporter)[0][0][0]);

                // Index 1 selects "Rev B"; the reason text is what the log and history must show
                // afterwards.
                dialogs.Prompt = form => { form.ControlHost.Controls.OfType<ComboBox>().Single().SelectedIndex = 1; form.ReasonForChangeText.Text = "first issue"; };
                dialogs.SaveAs = saved;
                // OK opens the prompt and then the save dialog; the timer answers both while
                // OKButton_Click waits.
                Click(reporter, "OKButton_Click");
                Assert.Contains("Revision: B", File.ReadAllText(saved));
                // The log keeps the select item's Value "B", not its display text, together with
                // the save location and the reason.
                ReportResult logged = new LogDatabase(template).GetReports(mAssembly).Single();
                Assert.Equal(ReportType.Save, logged.Type);
                Assert.Equal(saved, logged.Location);
                Assert.Equal("B", logged.Prompts.Single(p => p.Name == "Rev").Value);
                Assert.Equal("first issue", logged.Prompts.Single().Reason);

                // Remember last: the logged value B selects its display text. The second save takes C from the report as generated.
                string remembered = null;
                // Records what the remembered value preselected before changing it, so the second
                // save can check both the recall and the new value.
                dialogs.Prompt = form =>
                {
                    ComboBox combo = form.ControlHost.Controls.OfType<ComboBox>().Single();
                    remembered = (string)combo.SelectedItem;
                    combo.SelectedItem = "Rev C";
                };
                dialogs.SaveAs = saved + ".2.htm";
                Click(reporter, "OKButton_Click");
                Assert.Equal("Rev B", remembered);
                Assert.Contains("Revision: C", File.ReadAllText(saved + ".2.htm"));

                // Filled by the History handler while the history form is open, then read after it
                // closes.
                ListView.ListViewItemCollection history = null;
                dialogs.History = form => history = form.ReportList.Items;
                Click(reporter, "HistoricalDataButton_Click");
                // Column 1 holds the report type and column 4 each prompt as name=value with the
                // reason in brackets.
                Assert.Equal(new[] { "Save", "Save" }, history.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                Assert.Contains("Rev=B (first issue)", history.Cast<ListViewItem>().Select(i => i.SubItems[4].Text));
            }
        }

        /// <summary>
        /// Minimal add-in that gives the pane a new SldWorks object; OnException rethrows, so an
        /// error the pane reports to the add-in surfaces in the test instead of being swallowed.
        /// </summary>
        sealed class AddIn : IBatchProcessAddin
        {
            readonly SldWorks mApp = new SldWorks();
            public bool ConnectToSW(object ThisSW, int Cookie) { return true; }
            public bool DisconnectFromSW() { return true; }
            public void OnException(string source, Exception ex) { throw ex; }
            public string Name { get { return "BatchProcess"; } }
            public string Version { get { return "2.0"; } }
            public int SolidWorksVersionMajor { get { return 20; } }
            public int SolidWorksVersionMinor { get { return 0; } }
            public SldWorks SolidWorksInstance { get { return mApp; } }
        }

        /// <summary>Answers the reporter's modal dialogs from a timer on the test thread; anything else is closed and recorded.</summary>
        sealed class ModalDialogs : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread's message loop, so it also fires while
            /// a modal dialog runs its own loop; the timer picks the dialog up about every 50 ms.
            /// </summary>
            readonly Timer mTimer = new Timer { Interval = 50 };
            public Action<PromptForm> Prompt;
            public Action<HistoricalDataForm> History;
            public string SaveAs;
            public readonly List<string> Unexpected = new List<string>();

            public ModalDialogs()
            {
                mTimer.Tick += (s, e) =>
                {
                    // Takes a snapshot first because answering a form closes it and changes
                    // OpenForms. Prompt and History must be set before their forms can appear.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                    {
                        // The save dialog is recognised by a direct child button labelled "Save";
                        // the file name goes into its first combo with DropDown style.
                        if (form is PromptForm)
                            Prompt((PromptForm)form);
                        else if (form is HistoricalDataForm)
                            History((HistoricalDataForm)form);
                        else if (form.Controls.OfType<Button>().Any(b => b.Text == "Save"))
                            form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = SaveAs;
                        else
                            Unexpected.Add(form.GetType().Name + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));

                        // Prompt and history forms are closed by setting DialogResult to OK; other
                        // forms are accepted through an OK, Save or Close button, and if none
                        // exists, also through DialogResult.
                        Button accept = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK" || b.Text == "Save" || b.Text == "Close");
                        if (accept != null && !(form is PromptForm) && !(form is HistoricalDataForm))
                            accept.PerformClick();
                        else
                            form.DialogResult = DialogResult.OK;
                    }
                };
                mTimer.Start();
            }

            public void Dispose()
            {
                mTimer.Dispose();
            }
        }
    }
}
