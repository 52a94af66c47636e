/*
 * Tests the job editors and dialogs against a local data store kept in a temporary folder that is
 * new for each test. Each test sets the private controls through reflection and calls the private
 * click handlers directly. Host stands in for the task pane, so the store takes its location from
 * test settings and any reported exception is thrown. Saved jobs are read back from the store and
 * loaded into a new editor to check the round trip. Two tests also run real network peers in
 * process: a UDP controller broadcaster and an HTTP listener that serves the online catalogue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BatchProcess.Core;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.Jobs;
using BatchProcess.Core.Jobs.Controls;
using BatchProcess.Core.Online;
using BatchProcess.Core.PDM;
using BatchProcess.Core.Project;
using BatchProcess.Core.Settings;
using BatchProcess.Core.Support;
using BatchProcess.Jobs;
using BatchProcess.SolidWorksIntegration.Controller;
using SolidWorks.Interop.sldworks;
using Xunit;
using LocalizedResources = BatchProcess.Core.LocalizedResources;

namespace BatchProcess.Tests
{
    /// <summary>
    /// The dialogs and job editors, driven through their own handlers against a store in a
    /// temporary folder.
    /// </summary>
    [Collection("Controller ports")]
    public class DialogTests : IDisposable
    {
        /// <summary>
        /// The pane as the store sees it: settings pointing at a temporary store, errors thrown.
        /// </summary>
        internal class Host : IBatchProcessTaskpane
        {
            /// <summary>
            /// A new settings object; the constructor below points its store locations into the
            /// test folder before the store manager is built.
            /// </summary>
            public SettingsStore SettingsStore { get; } = new SettingsStore();
            public void Connect(IBatchProcessAddin instance, TaskpaneView view) { }
            public void Disconnect() { }
            /// <summary>
            /// Rethrows the reported exception, wrapped with its source as the message, so an error
            /// reported through the pane fails the test.
            /// </summary>
            public void OnException(string source, Exception ex) { throw new Exception(source, ex); }
            public void UpdatePDMUI() { }
            public int UIHandle => 0;
        }

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own folder and
        /// its own store file.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "dialogs-" + Guid.NewGuid().ToString("N"));
        readonly Host mHost = new Host();
        readonly IDataStoreManager mStore;

        public DialogTests()
        {
            Directory.CreateDirectory(mFolder);
            // The empty store location and the default location inside the temporary folder must
            // be set before the manager below is built from this host.
            mHost.SettingsStore.StoreManager_StoreLocation = string.Empty;
            mHost.SettingsStore.General_DefaultStoreLocation = Path.Combine(mFolder, "store.bst");
            // The vault starts as null and is passed by reference; the tests never read it
            // afterwards.
            PDMVaultInformation vault = null;
            mStore = new LocalDataStoreManager(mHost, ref vault);
        }

        public void Dispose()
        {
            // The recursive delete also removes the catalogue, macro and content files that the
            // online tests write into the folder.
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// Shows the control in a form, as a list view's selection needs its window.
        /// </summary>
        static T Shown<T>(T control) where T : Control
        {
            var form = new Form();
            form.Controls.Add(control);
            form.Show();
            return control;
        }

        /// <summary>
        /// If the field name is wrong, GetField returns null and the call throws a
        /// NullReferenceException, so a misspelled control name fails the test loudly.
        /// </summary>
        static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        /// <summary>
        /// Calls a private handler with a null sender and empty EventArgs, as a click would; a
        /// handler with a different parameter list would make Invoke throw.
        /// </summary>
        static void Call(object o, string method) => o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });

        /// <summary>
        /// An editor made as JobSelectorForm makes it, with its name check and the last save
        /// state it reported.
        /// </summary>
        T Editor<T>(JobType type, T control, List<bool[]> states = null) where T : IJobControl
        {
            // A name counts as valid only when the store has no job of this type under that name;
            // the type is passed as its enum name.
            control.ValidateName += name => !mStore.JobNameExists(type.ToString(), name);
            // Each report is stored as {canSave, overwrite}; with no list given, the reports are
            // dropped.
            control.UpdateSaveState += (canSave, overwrite) => states?.Add(new[] { canSave, overwrite });
            return control;
        }

        [Fact]
        public void EachEditorSavesItsJobAndShowsItAgain()
        {
            // A drawing template is added first so that the replace-template editor has an entry
            // at index 0 for its cbNewTemplate choice.
            mStore.AddDrawingTemplate(Path.Combine(mFolder, "A3.slddrt"));
            // Each case gives a job type, a factory for its editor and the private controls to
            // set. The factory is called twice so the reopened editor is a separate instance.
            // Values follow SetFields: bool for check and radio boxes, int for a list view item or
            // a combo index, otherwise text.
            var cases = new (JobType type, Func<IJobControl> make, Dictionary<string, object> fields)[]
            {
                (JobType.SaveModelJobs, () => new SaveModelAsControl(mStore), new Dictionary<string, object> { { "tbFilenameRule", "OriginalFilename(\"\")" }, { "tbSaveLocation", "/out" }, { "cbSaveAllConfigurations", true }, { "listFormats", 2 } }),
                (JobType.SaveDrawingJobs, () => new SaveDrawingAsControl(mStore), new Dictionary<string, object> { { "tbFilenameRule", "SheetName(\"\")" }, { "tbSaveLocation", "/out" }, { "listFormats", 1 }, { "cbSinglePDF", true }, { "rbWhiteList", true }, { "tbBlackWhiteList", "Sheet1" } }),
                (JobType.ImportFileJobs, () => new ImportFileControl(mStore), new Dictionary<string, object> { { "tbFilenameRule", "OriginalFilename(\"\")" }, { "tbSaveLocation", "/in" }, { "tbArguments", "-x" }, { "cbAddToProjectList", true } }),
                (JobType.FileInfoJobs, () => new FileInfoControl(mStore), new Dictionary<string, object> { { "cbAuthor", true }, { "tbAuthor", "\"Me\"" } }),
                (JobType.MacroJobs, () => new RunMacroControl(mStore, null), new Dictionary<string, object> { { "cbGroup", "Tools" }, { "tbLocation", "/m/a.swp" }, { "tbMethod", "Module1.main" }, { "cbActOnDrawing", false } }),
                (JobType.ReplaceTemplateJobs, () => new ReplaceTemplateControl(mStore), new Dictionary<string, object> { { "rbSet", true }, { "cbNewTemplate", 0 } }),
            };
            // The store starts empty and each case saves a different job type, so Single below
            // finds exactly the job just saved.
            foreach (var c in cases)
            {
                var states = new List<bool[]>();
                var editor = Editor(c.type, c.make(), states);
                // After clearing, the last save-state report must say the editor cannot save yet.
                editor.ClearItem();
                editor.BringToFront();
                Assert.False(states.Last()[0]);
                SetFields(editor, c.fields);
                Get<TextBox>(editor, "tbName").Text = "Job " + c.type;
                Get<TextBox>(editor, "tbDescription").Text = "made here";
                // With the fields, name and description filled in, the editor must report that it
                // can save and that the save is not an overwrite, since no job of this type has
                // that name yet.
                Assert.Equal(new[] { true, false }, states.Last());
                editor.SaveItem(false, string.Empty);

                // The job is read back from the store, not from the editor that saved it.
                var saved = mStore.GetJobsByType(c.type.ToString()).Single();
                var reopened = Editor(c.type, c.make());
                reopened.ClearItem();
                reopened.BringToFront();
                // Loading into a second editor shows the values came from the store and not from
                // state kept in the first editor.
                reopened.LoadItem(saved);
                Assert.Equal("made here", Get<TextBox>(reopened, "tbDescription").Text);
                // Fields are compared through Show, so check boxes compare their checked state,
                // list views the texts of their checked items and other controls their text.
                foreach (var field in c.fields)
                    Assert.Equal(Show(Get<Control>(editor, field.Key)), Show(Get<Control>(reopened, field.Key)));
            }
            // The author rule was typed with quotes around it; Trim removes them, so the check
            // holds whether or not the store keeps the quotes.
            Assert.Equal("Me", mStore.GetFileInfoJobItem(mStore.GetJobsByType("FileInfoJobs")[0]).Author.Trim('"'));
            // Title was never ticked, so the stored file info job has no title.
            Assert.Null(mStore.GetFileInfoJobItem(mStore.GetJobsByType("FileInfoJobs")[0]).Title);
        }

        /// <summary>
        /// Sets each named private control by its type. A ComboBox is reached only when the value
        /// is an int, so a string for a combo box, such as cbGroup, sets its text rather than its
        /// index. For a ListView the int checks that item and never unchecks the others.
        /// </summary>
        static void SetFields(object editor, Dictionary<string, object> fields)
        {
            foreach (var field in fields)
            {
                var control = Get<Control>(editor, field.Key);
                if (control is CheckBox) ((CheckBox)control).Checked = (bool)field.Value;
                else if (control is RadioButton) ((RadioButton)control).Checked = (bool)field.Value;
                else if (control is ListView) ((ListView)control).Items[(int)field.Value].Checked = true;
                else if (field.Value is int) ((ComboBox)control).SelectedIndex = (int)field.Value;
                else control.Text = (string)field.Value;
            }
        }

        /// <summary>
        /// Turns a control's state into a string so two editors can be compared: the checked flag
        /// for check and radio boxes, the checked item texts joined by semicolons for a list view
        /// (for example "A;B"), and the text for anything else.
        /// </summary>
        static string Show(Control control) => control is CheckBox ? ((CheckBox)control).Checked.ToString() : control is RadioButton ? ((RadioButton)control).Checked.ToString()
            : control is ListView ? string.Join(";", ((ListView)control).CheckedItems.Cast<ListViewItem>().Select(i => i.Text)) : control.Text;

        [Fact]
        public void SavingUnderAnExistingNameOverwritesThatJob()
        {
            var states = new List<bool[]>();
            var first = Editor(JobType.SaveModelJobs, new SaveModelAsControl(mStore), states);
            // Both passes save under the same name from the same editor, so on the second pass the
            // name check finds the first job and the editor reports an overwrite.
            foreach (var description in new[] { "first", "second" })
            {
                first.ClearItem();
                SetFields(first, new Dictionary<string, object> { { "tbName", "Export" }, { "tbDescription", description }, { "tbFilenameRule", "a" }, { "tbSaveLocation", "b" } });
                // Format item 2 is stored as ".step", as the last assert shows.
                Get<ListView>(first, "listFormats").Items[2].Checked = true;
                first.SaveItem(false, string.Empty);
            }
            // The second save was announced as an overwrite, and the store keeps one job.
            Assert.Equal(new[] { true, true }, states.Last());
            Assert.Equal("second", mStore.GetJobsByType("SaveModelJobs").Single().Description);
            // The overwritten job holds only the one format from the second save.
            Assert.Equal(".step", mStore.GetSaveModelJobItem(mStore.GetJobsByType("SaveModelJobs")[0]).SaveAsFormats);
        }

        [Fact]
        public void CustomPropertiesJobKeepsItsRulesInTheLibrary()
        {
            var states = new List<bool[]>();
            var editor = Editor(JobType.CustomPropertyJobs, Shown(new CustomPropertiesControl(mStore)), states);
            editor.ClearItem();
            Get<TextBox>(editor, "tbName").Text = "Stamp";
            // With a name but no rules yet, the editor reports that it cannot save.
            Assert.False(states.Last()[0]);

            // Each click adds one rule to mRules, so two clicks give rules[0] and rules[1].
            Call(editor, "bNewRule_Click");
            Call(editor, "bNewRule_Click");
            var rules = Get<List<CustomPropertyRule>>(editor, "mRules");
            // Calls the property grid's change handler with null arguments; this is how the editor
            // checks the rules again after one is edited in place.
            Action edited = () => editor.GetType().GetMethod("propertyRule_PropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, null });
            // The second rule is the one in the property grid; two rules may not share a name,
            // ignoring case.
            rules[1].Name = rules[0].Name.ToUpperInvariant();
            edited();
            Assert.False(states.Last()[0]);
            rules[1].Name = "Part number";
            rules[1].FieldName = "PartNo";
            // Once the second rule has its own name and a field name, the editor reports that it
            // can save again.
            edited();
            Assert.True(states.Last()[0]);
            // The selection moves from the second rule to the first, so the delete handler removes
            // the first rule and leaves only "Part number".
            Get<ListView>(editor, "listRules").Items[1].Selected = false;
            Get<ListView>(editor, "listRules").Items[0].Selected = true;
            Call(editor, "bDeleteRule_Click");
            editor.SaveItem(false, string.Empty);

            // The deleted rule is also gone from the shared rule library, not only from this job.
            Assert.Equal("Part number", mStore.GetCustomPropertyRules().Single().Name);
            var job = mStore.GetCustomPropertyJobItem(mStore.GetJobsByType("CustomPropertyJobs").Single());
            Assert.Equal("PartNo", job.Rules.Single().FieldName);
            var reopened = Editor(JobType.CustomPropertyJobs, new CustomPropertiesControl(mStore));
            reopened.LoadItem(job);
            // A reopened editor shows the job's rules as checked items in the rule list.
            Assert.Equal(new[] { "Part number" }, Get<ListView>(reopened, "listRules").CheckedItems.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void PrinterProfileFormSavesAProfileAndRefusesANameInUse()
        {
            var form = new PrinterProfileForm(mStore);
            form.Clear();
            var grid = Get<DataGridView>(form, "gridPapers");
            // A cleared form has one grid row per paper type; the row index is cast to
            // PrinterPaperType in the asserts below, and the form shows 25 rows.
            Assert.Equal(25, grid.Rows.Count);
            Get<TextBox>(form, "tbName").Text = "Plotter";
            Get<NumericUpDown>(form, "nudCopies").Value = 3;
            // The asserts read row 10 back as the A1 entry: column 3 sets its orientation, column
            // 2 clears scale to fit, and column 7 of row 20 sets a width.
            grid.Rows[10].Cells[3].Value = LocalizedResources.Landscape;
            grid.Rows[10].Cells[2].Value = false;
            grid.Rows[20].Cells[7].Value = "420";
            // OK closes with DialogResult.OK and exposes the result as Profile; the form does not
            // store it, so the test adds it to the store itself.
            Call(form, "bOK_Click");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            mStore.AddPrinterProfile(form.Profile);

            var stored = mStore.LoadPrinterProfiles().Single();
            Assert.Equal(3, stored.NumberOfCopies);
            // Landscape is stored as orientation 2.
            Assert.Equal(2, stored.GetProfile(PrinterPaperType.A1Size).Orientation);
            Assert.False(stored.GetProfile(PrinterPaperType.A1Size).ScaleToFit);
            Assert.Equal(420, stored.GetProfile((PrinterPaperType)20).Width);
            var reopened = new PrinterProfileForm(mStore) { Profile = stored };
            // Setting Profile fills the grid again, and the width comes back as the string "420".
            Assert.Equal("420", Get<DataGridView>(reopened, "gridPapers").Rows[20].Cells[7].Value);

            // Another profile may not take the name, ignoring case, and a cell must hold a number.
            var other = new PrinterProfileForm(mStore);
            other.Clear();
            Get<TextBox>(other, "tbName").Text = "plotter";
            // OK stays disabled while the typed name matches a stored profile in any letter case.
            Assert.False(Get<Button>(other, "bOK").Enabled);
            Get<TextBox>(other, "tbName").Text = "Office";
            // Column 4 gets text that is not a number, so OK leaves the dialog result unset even
            // though the name is free.
            Get<DataGridView>(other, "gridPapers").Rows[0].Cells[4].Value = "A4";
            Call(other, "bOK_Click");
            Assert.NotEqual(DialogResult.OK, other.DialogResult);
        }

        [Fact]
        public void LoadSaveFormKnowsTheStoredNames()
        {
            var form = new LoadSaveForm();
            var changes = 0;
            form.NameTextChanged += () => changes++;
            // The names are given with a case-insensitive comparer, and the lookup of "weekly"
            // below finds "Weekly" and its description.
            form.SetNamesDropDownItems(new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Weekly", "the weekly run" } });
            form.SelectedName = "weekly";
            Assert.True(form.CurrentNameExists);
            Assert.Equal("the weekly run", form.DescriptionText);
            Assert.True(form.bSave.Enabled);
            // A name made only of whitespace counts as not stored and disables Save.
            form.SelectedName = " ";
            Assert.False(form.CurrentNameExists);
            Assert.False(form.bSave.Enabled);
            // Setting SelectedName raised NameTextChanged at least once.
            Assert.NotEqual(0, changes);
        }

        [Fact]
        public void SettingsFormSavesTheSettingsAndShowsThemAgain()
        {
            // A store loaded before the test; saving it in finally writes back the settings this
            // test overwrites through the form.
            var before = new SettingsStore();
            try
            {
                // With no locations stored, the form shows the report templates folder.
                var empty = new SettingsStore();
                empty.Locations.Clear();
                empty.Save();
                // The form's discovery address is the loopback address, so its search for
                // controllers reaches the broadcaster started in this process.
                var form = new SettingsForm(mHost, new SettingsStore { WCF_DiscoveryAddress = "127.0.0.1" });
                form.Show();
                // The controller program answers the request to find controllers.
                var controller = new ControllerBroadcaster();
                // The broadcaster must be listening before the click so the form's request gets an
                // answer.
                controller.Start();
                Call(form, "bFindServers_Click");
                controller.Stop();
                // The pause lets the broadcaster stop before its private UDP client is closed,
                // which frees the port for other tests in the same collection; xUnit runs that
                // collection's tests one at a time.
                Thread.Sleep(500);
                ((UdpClient)controller.GetType().GetField("mClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller)).Close();
                // The only controller found is this machine, listed by its machine name.
                Assert.Equal(new[] { Environment.MachineName }, Get<ComboBox>(form, "cbServerName").Items.Cast<string>());
                Get<ComboBox>(form, "cbServerName").Text = "127.0.0.1";
                Get<TextBox>(form, "tbPassword").Text = "secret";
                Get<CheckBox>(form, "cbAllowDuplicateEntries").Checked = true;
                var grid = Get<DataGridView>(form, "gridLocations");
                // The cell lists paths separated by a semicolon with spaces around it; they are
                // saved as a trimmed list, as asserted below.
                grid.Rows.Add("Macros", "/a ; /b");
                Call(form, "bOK_Click");
                form.Close();

                // A new store reads back what the OK handler saved.
                var after = new SettingsStore();
                Assert.Equal("127.0.0.1", after.WCF_ServerName);
                Assert.Equal("secret", after.PDM_Password);
                Assert.True(after.General_AllowDuplicateEntries);
                Assert.Equal(new[] { "/a", "/b" }, after.Locations["Macros"]);
                Assert.Equal(BPTaskpane.EXTERNAL_REPORT_TEMPLATE_FOLDER, after.Locations["ReporterTemplates"].Single());
                var again = new SettingsForm(mHost, after);
                again.Show();
                Assert.Equal("127.0.0.1", Get<ComboBox>(again, "cbServerName").Text);
                again.Close();
            }
            finally
            {
                before.Save();
            }
        }

        [Fact]
        public void OnlineCatalogueComesFromTheSettingAndImportsOnce()
        {
            // A folder of catalogue files served on the loopback address.
            var listener = new HttpListener();
            // Random.Next excludes its upper bound, so the port falls between 20000 and 39999; a
            // random port makes a clash with another listener less likely.
            var port = new Random().Next(20000, 40000);
            var url = "http://127.0.0.1:" + port + "/catalogue/";
            listener.Prefixes.Add(url);
            listener.Start();
            var server = new Thread(() =>
            {
                try
                {
                    // Answers each request from the test folder by file name: 200 with the file's
                    // bytes if it exists, 404 otherwise. The loop ends when listener.Stop makes
                    // GetContext throw, and the empty catch takes that exception.
                    while (true)
                    {
                        var context = listener.GetContext();
                        var file = Path.Combine(mFolder, Path.GetFileName(context.Request.Url.LocalPath));
                        context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                        if (File.Exists(file)) context.Response.OutputStream.Write(File.ReadAllBytes(file), 0, (int)new FileInfo(file).Length);
                        context.Response.Close();
                    }
                }
                catch { }
            }) { IsBackground = true };
            // The thread is a background thread, so it never keeps the test process alive.
            server.Start();
            try
            {
                // The list offers one macro job whose Target, macros.xml, becomes a link under the
                // catalogue URL, as asserted below.
                File.WriteAllText(Path.Combine(mFolder, "list.xml"), "<Root><Job Type='MacroJobs' Target='macros.xml' Name='Macros' Description='Handy macros'/></Root>");
                File.WriteAllText(Path.Combine(mFolder, "tidy.swp"), "macro");
                mHost.SettingsStore.Online_CatalogueLocation = url;
                // Downloaded files go under this content folder, where the imported macro is read
                // from below.
                mHost.SettingsStore.General_DefaultContentLocation = Path.Combine(mFolder, "content");

                var selector = new JobSelectorForm(mStore, null, mHost.SettingsStore);
                selector.Show();
                var types = Get<ListView>(selector, "JobTypeListView");
                types.SelectedItems.Clear();
                // Selecting the download type makes the selector fetch the list and show one row
                // per catalogue job.
                types.Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "DownloadJobs").Selected = true;
                var listed = Get<ListView>(selector, "JobListView").Items.Cast<ListViewItem>().Single();
                Assert.Equal("Macros", listed.SubItems[1].Text);
                Assert.Equal(url + "macros.xml", listed.Tag);

                // Five items go to the importer: a rule, a profile, two macros and a print job
                // that points to the profile by ID. The server answers gone.swp with 404.
                var macro = new RunMacroItem { JobID = Guid.NewGuid(), Name = "Tidy", Description = "d", Group = "g", Method = "m.main", Location = "tidy.swp" };
                var missing = new RunMacroItem { JobID = Guid.NewGuid(), Name = "Gone", Description = "d", Group = "g", Method = "m.main", Location = "gone.swp" };
                var rule = new CustomPropertyRule { Name = "Rule", Description = "", Group = "", FieldName = "F", NewFieldName = "", ValueRule = "" };
                var profile = new PrinterProfile { Name = "Plotter", Description = "" };
                var print = new PrintItem { JobID = Guid.NewGuid(), Name = "Print", Description = "", Profile = new PrinterProfile(profile.ID), PrintRange = "", BlackWhiteList = "B" };
                Func<DataImporter> importer = () => new DataImporter(mStore, mHost.SettingsStore, new List<CustomPropertyRule> { rule }, new List<DrawingTemplateItem>(),
                    new List<PrinterProfile> { profile }, new List<RunMacroItem> { macro, missing }, new List<ReplaceTemplateItem>(), new List<SaveModelAsItem>(),
                    new List<SaveDrawingAsItem>(), new List<PrintItem> { print }, new List<CustomPropertyItem>());

                var first = importer();
                // The grid rows follow that order, so row 3 is gone.swp, the one item of five that
                // fails, with its download error.
                Assert.Equal(4, first.ImportChecked());
                var status = Get<DataGridView>(first, "gridItems").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[5].Value).ToArray();
                Assert.Equal(string.Format(LocalizedResources.DownloadFileFailed, "gone.swp"), status[3]);
                var stored = mStore.GetMacroJobItem(mStore.GetJobsByType("MacroJobs").Single());
                // The stored macro's location now points at the downloaded copy, which holds the
                // bytes the server sent.
                Assert.Equal("macro", File.ReadAllText(stored.Location));
                // The print job keeps the ID of the profile imported with it.
                Assert.Equal(profile.ID, mStore.GetPrintJobItem(mStore.GetJobsByType("PrintJobs").Single()).Profile.ID);

                // Again: the IDs are taken; with new IDs the names clash, and with a new name too the
                // macro file is already there.
                var second = importer();
                var rows = Get<DataGridView>(second, "gridItems").Rows;
                // Rows 1, 2 and 4 get new IDs in column 2, and row 2 also gets a new name in
                // column 3; row 0 keeps its ID and row 3 still fails to download.
                foreach (var row in new[] { 1, 2, 4 })
                    rows[row].Cells[2].Value = Guid.NewGuid().ToString();
                rows[2].Cells[3].Value = "Tidy again";
                // Nothing is imported the second time, and column 5 gives each row's reason in row
                // order.
                Assert.Equal(0, second.ImportChecked());
                Assert.Equal(new[] { LocalizedResources.CustomPropertyRuleIDExists, LocalizedResources.PrinterProfileNameExists, LocalizedResources.MacroFileExists,
                    string.Format(LocalizedResources.DownloadFileFailed, "gone.swp"), LocalizedResources.PrintJobNameExists },
                    rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[5].Value));
            }
            finally
            {
                // Stopping the listener also ends the server thread's loop.
                listener.Stop();
            }
        }

        [Fact]
        public void OnlineCatalogueOutOfReachIsShownAsAMessage()
        {
            // Nothing answers at the catalogue's address, as when offline
            mHost.SettingsStore.Online_CatalogueLocation = "http://127.0.0.1:1/catalogue/";
            var selector = new JobSelectorForm(mStore, null, mHost.SettingsStore);
            selector.Show();
            var messages = new List<string>();
            // The failed fetch shows a modal message box. A WinForms timer still fires inside that
            // box's message loop, so each tick records the titles of visible modal forms and
            // closes them with OK.
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) => { foreach (var form in Application.OpenForms.OfType<Form>().Where(f => f.Modal && f.Visible).ToArray()) { messages.Add(form.Text); form.DialogResult = DialogResult.OK; } };
            answer.Start();
            // The fetch runs during this selection, so by the time it returns, the message box has
            // been answered.
            Get<ListView>(selector, "JobTypeListView").Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "DownloadJobs").Selected = true;
            answer.Stop();
            // Exactly one message was shown, titled with the import text, and the job list stays
            // empty.
            Assert.Equal(new[] { LocalizedResources.ImportData }, messages);
            Assert.Empty(Get<ListView>(selector, "JobListView").Items);
        }
    }
}
