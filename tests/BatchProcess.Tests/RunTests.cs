/*
 * Each test writes its own part, drawing, assembly or template files, runs a job list through
 * BPTaskpane's private DoJob or its quick-task buttons, and then checks three kinds of output: the
 * rewritten document XML, the report string DoJob returns, and the spool files that printing and
 * macros write under the folder named by SW_STANDIN_SPOOL. Files, jobs and options pass through a
 * DataContractSerializer round trip before DoJob sees them. One SldWorks object is shared by all
 * runs in a test, so ActiveDoc can be checked afterwards to confirm every document was closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using BatchProcess.Core;
using BatchProcess.Core.Project;
using BatchProcess.Jobs;
using SolidWorks.Interop.sldworks;
using Microsoft.Win32;
using Xunit;
using static BatchProcess.Tests.PaneHost;
using static BatchProcess.Tests.StandInDocuments;

namespace BatchProcess.Tests
{
    /// <summary>
    /// Runs of the job list on stand-in documents through the pane's own DoJob, as the pane's agent runs a job the
    /// controller hands back: the pane comes from the add-in on a new application, the trial is started from the
    /// licence panel, and the files and jobs come through the controller's data contracts.
    /// </summary>
    [Collection("Controller ports")]
    public class RunTests : IDisposable
    {
        /// <summary>
        /// Per-test folder for every file written, including the spool folder.
        /// </summary>
        readonly string mFolder = NewFolder();
        readonly string mSpool;
        /// <summary>
        /// Passed to WithPane so the pane works on this application object and the test can read
        /// its state afterwards.
        /// </summary>
        readonly SldWorks mApp = new SldWorks();

        public RunTests()
        {
            mSpool = Path.Combine(mFolder, "spool");
            // The variable is process-wide, so Dispose clears it again after each test.
            Environment.SetEnvironmentVariable("SW_STANDIN_SPOOL", mSpool);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SW_STANDIN_SPOOL", null);
        }

        /// <summary>
        /// Open, Save and Close are special job items created from the ids shown, used as they
        /// stand to bracket the real jobs.
        /// </summary>
        static object Open { get { return JobManager.CreateSpecialJobItem("9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A"); } }
        static object Save { get { return JobManager.CreateSpecialJobItem("B5C92369-64E7-4187-9F00-DEB0B0118ACA"); } }
        static object Close { get { return JobManager.CreateSpecialJobItem("84B6E110-0969-4989-80C2-0F91C2384E86"); } }

        /// <summary>What the controller hands the agent: the files and jobs through the data contracts.</summary>
        static T Wire<T>(T value)
        {
            // NetHelper's known types let the serializer handle the concrete job item types behind
            // object; what reaches DoJob is the deserialized copy, so only what survives
            // serialization is tested.
            var serializer = new DataContractSerializer(typeof(T), NetHelper.GetKnownTypes());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // Rewinds the stream so the read starts at what was just written.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>Runs the jobs on the files as the agent does and returns the report; during runs on the pane first.</summary>
        string Run(string[] paths, object[] jobs, Action<BPTaskpane> during = null, bool skipPriorToLastRun = false)
        {
            string report = null;
            // report is captured in the closure and returned once WithPane finishes.
            WithPane(pane =>
            {
                StartTrial(pane);
                during?.Invoke(pane);
                // Each path is wrapped as a RawProjectFile; paths are not checked here, so missing
                // or broken files reach DoJob.
                var files = paths.Select(p => new RawProjectFile(false, false, 0, p)).ToArray();
                report = (string)typeof(BPTaskpane).GetMethod("DoJob", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pane, new object[] { Wire(files), Wire(jobs), Wire(new QuickJobOptions(false, false, skipPriorToLastRun)) });
            }, mApp);
            return report;
        }

        /// <summary>
        /// An empty string when the spool file was never written, so tests can compare without
        /// checking for existence.
        /// </summary>
        string Spool(string file)
        {
            var path = Path.Combine(mSpool, file);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        static XElement Read(string path)
        {
            return XElement.Load(path);
        }

        static string Value(XElement owner, string name)
        {
            // Gives the value of the first property element with that name, or null when there is
            // none, which is how deleted properties are checked.
            return (string)owner.Elements("property").FirstOrDefault(p => (string)p.Attribute("name") == name)?.Attribute("value");
        }

        string Part(string name = "part.sldprt")
        {
            // Material and Obsolete at file level, PartNo 100 and 200 in Default and Long, A and B
            // in Spare, and a flat-pattern feature that the DXF export uses.
            return Write(Path.Combine(mFolder, name), Property("Material", "Steel"), Property("Obsolete", "x"),
                Configuration("Default", Property("PartNo", "100")), Configuration("Long", Property("PartNo", "200")),
                Configuration("Spare", Property("A", "1"), Property("B", "2")), Feature("FlatPattern", "Flat-Pattern1"));
        }

        string Drawing()
        {
            // Four sheets referencing part.sldprt; only Sheet2 gets a different paperSize value,
            // which the print test expects to reach the other printer.
            Func<string, int, XElement> sheet = (name, paperSize) => { var s = Sheet(name); s.SetAttributeValue("paperSize", paperSize); return s; };
            return Write(Path.Combine(mFolder, "drawing.slddrw"), Reference("part.sldprt"), sheet("Sheet1", 6), sheet("Sheet2", 8), sheet("Sheet3", 6), sheet("Notes", 6));
        }

        [Fact]
        public void SpecialItemsAndFileInfoSetTheSummaryOfEachFoundFile()
        {
            var part = Part();
            var drawing = Drawing();
            var missing = Path.Combine(mFolder, "missing.sldprt");
            var broken = Path.Combine(mFolder, "broken.sldprt");
            // Exists but is not a valid document, so opening it must fail and be reported rather
            // than stop the run.
            File.WriteAllText(broken, "not a part");
            var info = new FileInfoItem { Title = "CustomProperty(\"Material\") & \" part\"", Subject = "\"Brackets\"", Author = "\"J. Smith\"",
                Keywords = "OriginalFilename(\"\")", Comments = "ConfigurationName(\"\")" };

            // The missing file comes first, so the run must carry on past it to the later files.
            var report = Run(new[] { missing, part, broken, drawing }, new object[] { Open, info, Save, Close });

            // Title concatenates the Material property with a literal into "Steel part"; the
            // quoted literals lose their quotes, OriginalFilename gives "part" and
            // ConfigurationName "Default".
            var summary = Read(part).Element("summary");
            Assert.Equal(new[] { "Steel part", "Brackets", "J. Smith", "part", "Default" },
                new[] { "title", "subject", "author", "keywords", "comment" }.Select(a => (string)summary.Attribute(a)));
            // The same rule evaluated on the drawing gives its own file name.
            Assert.Equal("drawing", (string)Read(drawing).Element("summary").Attribute("keywords"));
            Assert.Null(mApp.ActiveDoc);
            Assert.Contains("File not found: '" + missing, report);
            Assert.Contains("Failed to open file", report);
            Assert.DoesNotContain("unexpected error", report);
            Assert.Contains("Opened file", report);
            Assert.Contains("Set Title to 'Steel part'", report);
            Assert.Contains("Saved", report);
            Assert.Contains("Closed file", report);
        }

        [Fact]
        public void SkipPriorToLastRunSkipsTheFilesNotWrittenSinceTheLastScheduledRun()
        {
            var parts = new[] { Part("old.sldprt"), Part("new.sldprt") };
            // old was written a day ago, before LastAutoRun set an hour ago; its access time is
            // set to now, so the skip must follow the write time, not the access time.
            File.SetLastWriteTimeUtc(parts[0], DateTime.UtcNow.AddDays(-1));
            File.SetLastAccessTimeUtc(parts[0], DateTime.UtcNow);
            // Written under HKCU before the run and removed in the finally block so other tests do
            // not see it.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcess\Controller"))
                key.SetValue("LastAutoRun", DateTime.UtcNow.AddHours(-1).ToString());
            try
            {
                var report = Run(parts, new object[] { Open, new FileInfoItem { Title = "\"Done\"" }, Save, Close }, skipPriorToLastRun: true);

                // old gets no summary at all because none of its jobs ran.
                Assert.Null(Read(parts[0]).Element("summary"));
                Assert.Equal("Done", (string)Read(parts[1]).Element("summary").Attribute("title"));
                Assert.Contains("Skipping file", report);
            }
            finally
            {
                // false means a missing value does not throw.
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcess\Controller", true))
                    key.DeleteValue("LastAutoRun", false);
            }
        }

        [Fact]
        public void CustomPropertyRulesChangeFileAndConfigurationProperties()
        {
            var part = Part();
            Func<CustomPropertyAction, string, string, CustomPropertyRule> rule = (action, field, valueRule) =>
                new CustomPropertyRule { Action = action, FieldName = field, NewFieldName = "", ValueRule = valueRule, ActOnPart = true, SetCustomProperty = true };
            // Indices matter: the settings below change rules by position. Rule 3 updates Material
            // before rule 4 renames it, so Mat receives "Steel (rolled)".
            var rules = new[]
            {
                // the Where condition: only where Material is (not) Aluminium
                rule(CustomPropertyAction.Add, "Finish", "Anodised"), rule(CustomPropertyAction.Add, "Finish", "Painted"),
                rule(CustomPropertyAction.Add, "Drawn", "*FILENAME*"),
                rule(CustomPropertyAction.Update, "Material", "** (rolled)"),
                rule(CustomPropertyAction.Update, "Material", "**"),
                rule(CustomPropertyAction.Delete, "Obsolete", ""),
                rule(CustomPropertyAction.Copy, "PartNo", ""),
                rule(CustomPropertyAction.Update, "PartNo", "** *CONFIGURATION*"),
                rule(CustomPropertyAction.Clear, "", ""),
                rule(CustomPropertyAction.Add, "Kind", "Drawing"),
            };
            // Both Finish rules test Material against Aluminium. Rule 0 needs a match and does
            // nothing on Steel, while rule 1 (WhereTrue false) needs no match and writes
            // "Painted".
            rules[0].WhereName = rules[1].WhereName = "Material";
            rules[0].WhereValue = rules[1].WhereValue = "Aluminium";
            rules[1].WhereTrue = false;
            rules[4].NewFieldName = "Mat";
            // Rule 6 copies PartNo from configuration Long into a file-level LongNo, giving "200".
            rules[6].NamedConfiguration = "Long";
            rules[6].NewFieldName = "LongNo";
            // Rule 7 updates PartNo in each configuration: ** is the current value and
            // *CONFIGURATION* the configuration name, so "100" becomes "100 Default".
            rules[7].SetCustomProperty = false;
            rules[7].SetConfigProperty = true;
            // Rule 8 clears every property in configuration Spare, removing A and B.
            rules[8].SetCustomProperty = false;
            rules[8].SetNamedConfigProperty = true;
            rules[8].NamedConfiguration = "Spare";
            // Rule 9 acts only on drawings, so the part never gets Kind.
            rules[9].ActOnPart = false;
            rules[9].ActOnDrawing = true;

            var report = Run(new[] { part }, new[] { Open, new CustomPropertyItem { Rules = rules }, Save, Close });

            var document = Read(part);
            Assert.Equal("Painted", Value(document, "Finish"));
            Assert.Equal("part", Value(document, "Drawn"));
            Assert.Equal("Steel (rolled)", Value(document, "Mat"));
            Assert.Null(Value(document, "Material"));
            Assert.Null(Value(document, "Obsolete"));
            Assert.Null(Value(document, "Kind"));
            Assert.Equal("200", Value(document, "LongNo"));
            var configurations = document.Elements("configuration").ToDictionary(c => (string)c.Attribute("name"));
            Assert.Equal("100 Default", Value(configurations["Default"], "PartNo"));
            Assert.Equal("200 Long", Value(configurations["Long"], "PartNo"));
            Assert.Empty(configurations["Spare"].Elements("property"));
            Assert.Contains("Adding property 'Drawn' with value 'part'", report);
            Assert.Contains("Updating property 'PartNo' with value '200 Long' in configuration 'Long'", report);
            Assert.Contains("Deleting property 'B' in configuration 'Spare'", report);
        }

        [Fact]
        public void PrintPrintsModelsAndTheDrawingSheetsInRangeWithTheProfilesPrinter()
        {
            var part = Part();
            var drawing = Drawing();
            var profile = new PrinterProfile { Name = "Shop", NumberOfCopies = 2 };
            profile.SetProfile(PrinterPaperType.A4Size, new PrinterProfileItem("A4 printer", true));
            profile.SetProfile(PrinterPaperType.A3Size, new PrinterProfileItem("A3 printer", true));
            // The range 1-3 leaves out Notes, the fourth sheet, and "BSheet3" leaves out Sheet3,
            // so only Sheet1 and Sheet2 print from the drawing.
            var print = new PrintItem { Profile = profile, PrintRange = "1-3", BlackWhiteList = "BSheet3", PrintModels = true, PrintDrawings = true };

            var report = Run(new[] { part, drawing }, new[] { Open, print, Close });

            var printed = Spool("printer.txt").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Each spool line is path|item|printer|copies; the part goes to "(default)", and every
            // line shows the profile's 2 copies.
            Assert.Equal(new[]
            {
                part + "|configuration Default|(default)|2",
                drawing + "|sheet Sheet1|A4 printer|2",
                drawing + "|sheet Sheet2|A3 printer|2",
            }, printed);
            Assert.Contains("Printing Model with profile 'Shop'", report);
            Assert.Contains("Printing sheet 'Sheet2' on 'A3 printer'", report);
        }

        [Fact]
        public void SaveModelAsWritesEachConfigurationInEachFormatAndThePartsFlatPattern()
        {
            var part = Part();
            var assembly = Write(Path.Combine(mFolder, "asm.sldasm"), Configuration("Default", Component("part-1", "part.sldprt")));
            // The rule gives names such as "part_Long", and the location is a quoted literal
            // folder under the document's folder.
            var save = new SaveModelAsItem { FilenameRule = "OriginalFilename(\"\") & \"_\" & ConfigurationName(\"\")", SaveLocation = "\"out\"",
                SaveAllConfigurations = true, SaveAsFormats = ".step;.dxf;.eprt;.sldprt" };

            var report = Run(new[] { part, assembly }, new object[] { Open, save, Close });

            var written = Directory.GetFiles(Path.Combine(mFolder, "out")).Select(Path.GetFileName).OrderBy(f => f);
            // The part writes three configurations × four formats = 12 files; the assembly writes
            // only its .step and .sldprt, for 14 in all.
            Assert.Equal(new[] { "asm_Default.sldprt", "asm_Default.step", "part_Default.dxf", "part_Default.eprt", "part_Default.sldprt", "part_Default.step", "part_Long.dxf", "part_Long.eprt",
                "part_Long.sldprt", "part_Long.step", "part_Spare.dxf", "part_Spare.eprt", "part_Spare.sldprt", "part_Spare.step" }, written);
            Assert.Null(mApp.ActiveDoc);
            Assert.Contains("configuration: Long", File.ReadAllText(Path.Combine(mFolder, "out", "part_Long.step")));
            // DXF output of the part is taken from the flat pattern view.
            Assert.Contains("view: flat pattern", File.ReadAllText(Path.Combine(mFolder, "out", "part_Long.dxf")));
            // Each written file is linked once in the report.
            Assert.Single(Regex.Matches(report, "part_Long.dxf</a>"));
            Assert.DoesNotContain("Error", report);
        }

        [Fact]
        public void SaveDrawingAsWritesListedSheetsOneFileEachOrAllInOne()
        {
            var drawing = Drawing();
            // "BNotes" leaves out Notes, so Sheet1 to Sheet3 are each written in two formats: six
            // files.
            var perSheet = new SaveDrawingAsItem { FilenameRule = "OriginalFilename(\"\") & \"-\" & SheetName(\"\")", SaveLocation = "\"sheets\"",
                SaveAsFormats = ".pdf;.dxf", BlackWhiteList = "BNotes" };
            // With an empty rule the files keep the drawing's name; "WSheet1@Sheet3" lists Sheet1
            // and Sheet3, and the single-file flags put those sheets into one file per format.
            var allInOne = new SaveDrawingAsItem { FilenameRule = "", SaveLocation = "\"all\"", SaveAsFormats = ".pdf;.edrw;.dwg",
                SaveSheetToSinglePDF = true, SaveSheetToSingleEDRW = true, SaveSheetToSingleDXFDWG = true, BlackWhiteList = "WSheet1@Sheet3" };

            var report = Run(new[] { drawing }, new object[] { Open, perSheet, allInOne, Close });

            Assert.Equal(new[] { "drawing-Sheet1.dxf", "drawing-Sheet1.pdf", "drawing-Sheet2.dxf", "drawing-Sheet2.pdf", "drawing-Sheet3.dxf", "drawing-Sheet3.pdf" },
                Directory.GetFiles(Path.Combine(mFolder, "sheets")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("sheet: Sheet2" + Environment.NewLine + "format: .pdf", File.ReadAllText(Path.Combine(mFolder, "sheets", "drawing-Sheet2.pdf")));
            Assert.Equal(new[] { "drawing.dwg", "drawing.edrw", "drawing.pdf" }, Directory.GetFiles(Path.Combine(mFolder, "all")).Select(Path.GetFileName).OrderBy(f => f));
            // Both listed sheets are in the single PDF, in sheet order.
            Assert.Contains("sheet: Sheet1" + Environment.NewLine + "sheet: Sheet3" + Environment.NewLine + "format", File.ReadAllText(Path.Combine(mFolder, "all", "drawing.pdf")));
            Assert.Contains("drawing-Sheet3.pdf", report);
        }

        [Fact]
        public void ReplaceTemplateReplacesTheMatchingSheetsTemplateAndReloadsTheOthers()
        {
            var old = Write(Path.Combine(mFolder, "old.slddrt"));
            var other = Write(Path.Combine(mFolder, "other.slddrt"));
            var updated = Write(Path.Combine(mFolder, "new.slddrt"));
            var drawing = Write(Path.Combine(mFolder, "drawing.slddrw"), Sheet("Sheet1", old), Sheet("Sheet2", other), Sheet("Sheet3", old));
            // Replace swaps old for new only on sheets that use old, so Sheet1 and Sheet3.
            var replace = new ReplaceTemplateItem { Operation = ReplaceTemplateOperation.Replace, CurrentTemplate = new DrawingTemplateItem(Guid.NewGuid(), old),
                NewTemplate = new DrawingTemplateItem(Guid.NewGuid(), updated) };
            // Reload with empty templates gives each remaining sheet its own current template
            // again, as the Sheet2 report line shows.
            var reload = new ReplaceTemplateItem { Operation = ReplaceTemplateOperation.Reload, CurrentTemplate = new DrawingTemplateItem(), NewTemplate = new DrawingTemplateItem() };

            var report = Run(new[] { drawing }, new object[] { Open, replace, reload, Save, Close });

            Assert.Equal(new[] { updated, other, updated }, Read(drawing).Elements("sheet").Select(e => (string)e.Attribute("template")));
            Assert.Contains("Replaced template of sheet 'Sheet3' with: " + updated, report);
            Assert.Contains("Replaced template of sheet 'Sheet2' with: " + other, report);
        }

        [Fact]
        public void RunMacroRunsOnlyOnTheDocumentTypesItActsOn()
        {
            var part = Part();
            var drawing = Drawing();
            var macro = Write(Path.Combine(mFolder, "tidy.swp"));
            // Acts on parts only, so the drawing in the same run must not run the macro.
            var run = new RunMacroItem { Name = "Tidy", Location = macro, Method = "Module1.main", ActOnPart = true, ActOnAssembly = false, ActOnDrawing = false };

            var report = Run(new[] { part, drawing }, new object[] { Open, run, Close });

            // The method "Module1.main" is split into module and procedure, and exactly one line
            // is spooled, for the part.
            Assert.Equal(string.Join("|", macro, "Module1", "main", part) + Environment.NewLine, Spool("macros.txt"));
            Assert.Contains("Executing VBA Macro '" + macro + "' in module 'Module1.main'", report);
        }

        [Fact]
        public void ImportFileMakesADocumentAtTheRuleLocationAndRunsTheJobsOnIt()
        {
            var step = Path.Combine(mFolder, "bracket.step");
            File.WriteAllText(step, "ISO-10303-21;");
            // Empty filename rule: the imported part keeps the source's name, bracket.sldprt, in
            // the quoted folder.
            var import = new ImportFileItem { FilenameRule = "", SaveLocation = "\"" + Path.Combine(mFolder, "imported") + "\"", Arguments = "", AddToProjectList = true };
            var info = new FileInfoItem { Title = "\"Imported\"" };

            // The jobs after the import run on the imported document, not on the STEP file.
            var report = Run(new[] { step }, new object[] { Open, import, info, Save, Close });

            var imported = Path.Combine(mFolder, "imported", "bracket.sldprt");
            Assert.Equal("Imported", (string)Read(imported).Element("summary").Attribute("title"));
            // The source file is left in place.
            Assert.True(File.Exists(step));
            Assert.Contains("Added file '" + imported + "' to the project list", report);
            // Exactly one Close appears in the report.
            Assert.Single(Regex.Matches(report, "Closed file"));
        }

        [Fact]
        public void CancelInTheProgressWindowStopsTheRunBeforeTheNextJob()
        {
            var parts = new[] { Part("a.sldprt"), Part("b.sldprt") };
            var info = new FileInfoItem { Title = "\"Done\"" };

            // After the first file opens, the handler clicks the private cancel button of the
            // progress dialog, so the run must stop before the title job.
            var report = Run(parts, new object[] { Open, info, Save, Close }, pane => mApp.FileOpenPostNotify += path =>
            {
                Field<Button>(Field<ProgressReportDialog>(pane, "mJobReportProgressForm"), "bCancel").PerformClick();
                return 0;
            });

            // Neither part gets a summary, and the second file b never appears in the report.
            Assert.Null(Read(parts[0]).Element("summary"));
            Assert.Null(Read(parts[1]).Element("summary"));
            Assert.Contains("Opened file", report);
            Assert.DoesNotContain("Set Title", report);
            Assert.DoesNotContain("b (Part)", report);
        }

        [Fact]
        public void QuickTasksRunAMacroOnAndPrintTheSelectedFiles()
        {
            var part = Part();
            var drawing = Drawing();
            var macro = Write(Path.Combine(mFolder, "tidy.swp"));
            // The GUID in the name keeps it distinct from stored jobs; the finally block removes
            // the job and clears the project list because the pane's stores outlive the test.
            var run = new RunMacroItem { Name = "Tidy " + Guid.NewGuid(), Description = "", Group = "", Location = macro, Method = "Module1.main", ActOnPart = true, ActOnDrawing = false };
            WithPane(pane =>
            {
                StartTrial(pane);
                pane.StoreManager.AddRunMacroJobItem(run);
                try
                {
                    // as the pane's imports do, out of auto-reference mode
                    Field<CheckBox>(pane, "cbReferenceMode").Checked = false;
                    pane.ProjectManager.Add(new ProjectStoreFile(part));
                    pane.ProjectManager.Add(new ProjectStoreFile(drawing));
                    // Quick tasks act on the selected rows, so every row is selected.
                    foreach (DataGridViewRow row in Field<DataGridView>(pane, "ProjectList").Rows)
                        row.Selected = true;

                    Field<ToolStripButton>(pane, "toolPrint").PerformClick();

                    // The macro menu asks whether to save the models: No
                    var answer = new Timer { Interval = 200 };
                    // Answers every modal form on this thread with No, so the macro runs without
                    // saving the models; the timer is stopped once the click returns.
                    answer.Tick += (s, e) => { foreach (var form in Application.OpenForms.OfType<Form>().Where(f => f.Modal && !f.InvokeRequired).ToArray()) form.DialogResult = DialogResult.No; };
                    answer.Start();
                    Field<Button>(pane, "bQuickRunMacro").PerformClick();
                    // Picks the menu item whose tag is the added job, matched by JobID.
                    Field<ContextMenuStrip>(pane, "mMacroContextMenu").Items.Cast<ToolStripItem>().Single(i => ((RunMacroItem)i.Tag).JobID == run.JobID).PerformClick();
                    answer.Stop();
                }
                finally
                {
                    pane.StoreManager.DeleteJob(run.JobID);
                    pane.ProjectManager.ClearStore();
                }
            }, mApp);

            // Each line is cut after its second-to-last '|', dropping the printer and copies
            // fields, so "d|sheet Sheet1|P|1" becomes "d|sheet Sheet1|"; the lines are sorted, so
            // print order is not checked.
            Assert.Equal(new[] { drawing + "|sheet Notes|", drawing + "|sheet Sheet1|", drawing + "|sheet Sheet2|", drawing + "|sheet Sheet3|", part + "|configuration Default|" },
                Spool("printer.txt").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(0, l.LastIndexOf('|', l.LastIndexOf('|') - 1) + 1)).OrderBy(l => l));
            Assert.Equal(string.Join("|", macro, "Module1", "main", part) + Environment.NewLine, Spool("macros.txt"));
            Assert.Null(mApp.ActiveDoc);
        }

        [Fact]
        public void JobsAddedWithoutSavingGoBetweenOpenAndClose()
        {
            WithPane(pane =>
            {
                StartTrial(pane);
                // With saving before close turned off, no Save item is inserted between the added
                // job and Close.
                Field<CheckBox>(pane, "cbSaveFilesBeforeClose").Checked = false;
                var jobs = Field<JobManager>(pane, "mJobStoreManager");
                jobs.Add(new FileInfoItem { Name = "Info" });

                Assert.Equal(new[] { "Open", "FileInfoJobs", "Close" }, jobs.JobItemsInOrder.Select(j => j.Type));
            }, mApp);
        }
    }
}
