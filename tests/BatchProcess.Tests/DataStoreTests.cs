using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using BatchProcess.Core;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.Jobs;
using BatchProcess.Core.PDM;
using BatchProcess.Core.Project;
using BatchProcess.Core.Reports;
using BatchProcess.Core.Support;
using BatchProcess.Jobs;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace BatchProcess.Tests
{
    /// <summary>The data store and the report log on fresh files in a temp folder.</summary>
    public class DataStoreTests : IDisposable
    {
        /// <summary>The pane as the store sees it: its settings and where errors go.</summary>
        class Pane : IBatchProcessTaskpane
        {
            /// <summary>
            /// Reported exceptions are collected instead of thrown, so a read on a closed store
            /// returns normally and Dispose can check that nothing was reported.
            /// </summary>
            public readonly List<Exception> Errors = new List<Exception>();
            public SettingsStore SettingsStore { get; } = new SettingsStore();
            public void OnException(string source, Exception ex) { Errors.Add(ex); }
            public void Connect(IBatchProcessAddin instance, TaskpaneView view) { }
            public void Disconnect() { }
            public void UpdatePDMUI() { }
            public int UIHandle { get { return 0; } }
        }

        /// <summary>
        /// Each test instance gets its own folder, so no two tests ever open the same store file.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "bp-store-" + Guid.NewGuid().ToString("N"));
        readonly Pane mPane = new Pane();
        readonly LocalDataStoreManager mStore;
        PDMVaultInformation mVault;

        public DataStoreTests()
        {
            // With no store location set, the store is created at General_DefaultStoreLocation, as
            // the first test checks.
            mPane.SettingsStore.StoreManager_StoreLocation = string.Empty;
            mPane.SettingsStore.General_DefaultStoreLocation = Path.Combine(mFolder, "Store", "Test.bst");
            mVault = new PDMVaultInformation(mPane);
            // The vault is passed by ref, so whatever the manager assigns to mVault is what the
            // later ProjectStore constructors receive.
            mStore = new LocalDataStoreManager(mPane, ref mVault);
        }

        public void Dispose()
        {
            // Any exception the store reported during the test fails it here. A test that expects
            // one must clear Errors first.
            Assert.Empty(mPane.Errors);
            // Deletion errors are swallowed so that a file still in use does not fail the test.
            try { Directory.Delete(mFolder, true); } catch { }
        }

        /// <summary>
        /// Copies only the base fields into a plain JobItem, as a job store's rows hold them. The
        /// typed Get methods must find the job again from these fields alone.
        /// </summary>
        static JobItem Row(JobItem item)
        {
            return new JobItem(item.JobID, item.Type, item.Name, item.Description, false);
        }

        [Fact]
        public void ProjectsAndJobStoresAreSavedAndLoaded()
        {
            // The constructor has already created the store file.
            Assert.True(File.Exists(mPane.SettingsStore.General_DefaultStoreLocation));

            ProjectStore project = new ProjectStore(Guid.NewGuid(), "Gearbox", "all parts", ref mVault);
            project.ProjectFiles.Add(new ProjectStoreFile("/p/shaft.sldprt"));
            project.ProjectFiles.Add(new ProjectStoreFile("/p/box.sldasm"));
            mStore.SaveProject(project);
            // saved again under the same name: the stored ID is kept and the list replaced
            ProjectStore again = new ProjectStore(Guid.NewGuid(), "Gearbox", "changed", ref mVault);
            again.ProjectFiles.Add(new ProjectStoreFile("/p/box.slddrw"));
            again.ProjectFiles.Add(new ProjectStoreFile("/p/shaft.sldprt"));
            mStore.SaveProject(again);

            // Name lookup ignores case, and the ID returned is the first save's, not the second's.
            Assert.Equal(project.ProjectID, mStore.ProjectIdFromName("GEARBOX"));
            Assert.Equal("changed", mStore.GetProjectNamesAndDescriptions()["gearbox"]);
            ProjectStore loaded = mStore.LoadProject(project.ProjectID, false);
            // The file list is the second save's alone, in its order. shaft.sldprt, in both lists,
            // appears once, and box.sldasm is gone.
            Assert.Equal(new[] { "/p/box.slddrw", "/p/shaft.sldprt" }, loaded.ProjectFiles.Select(f => f.Path));

            SaveModelAsItem step = new SaveModelAsItem(Guid.NewGuid(), Guid.NewGuid(), "Step", "", "f", "l", false, ".step");
            SaveModelAsItem igs = new SaveModelAsItem(Guid.NewGuid(), Guid.NewGuid(), "Igs", "", "f", "l", false, ".igs");
            Assert.True(mStore.AddSaveModelJobItem(step) && mStore.AddSaveModelJobItem(igs));
            // A job store keeps the order given: the special items come first and last, and igs
            // comes before step although step was added first.
            JobItem[] order = { JobManager.CreateSpecialJobItem("9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A"), Row(igs), Row(step),
                JobManager.CreateSpecialJobItem("84B6E110-0969-4989-80C2-0F91C2384E86") };
            mStore.SaveJobStore(new JobStore(Guid.NewGuid(), "Export", "both", order));

            // JobStoreIdFromName returns null for an unknown name, so .Value relies on the save
            // above.
            JobStore store = mStore.LoadJobStore(mStore.JobStoreIdFromName("export").Value);
            Assert.Equal(new[] { "Open", "Igs", "Step", "Close" }, store.JobItemsInOrder.Select(j => j.Name));
            Assert.True(store.JobItemsInOrder[0].IsSpecial);
            // GetSpecificJobs returns typed items at the same indexes as the rows; index 2 is the
            // Step row.
            Assert.Equal(step.JobID, ((SaveModelAsItem)mStore.GetSpecificJobs(store.JobItemsInOrder)[2]).JobID);

            // Deleting by name ignores case: "gearbox" removes the project saved as "Gearbox".
            mStore.DeleteProject("gearbox");
            mStore.DeleteJobStore("Export");
            Assert.Empty(mStore.GetProjectNamesAndDescriptions());
            Assert.Null(mStore.JobStoreIdFromName("Export"));
        }

        [Fact]
        public void EveryJobTypeIsAddedReadUpdatedAndDeleted()
        {
            // a printer profile with its paper items
            PrinterProfileItem a4 = new PrinterProfileItem("Office", false, 9, 210, 297, 1, 2, 3, PrinterPaperType.A4Size, false);
            // The second, default paper item is stored too; the read below picks A4 by its paper
            // type.
            PrinterProfile profile = new PrinterProfile(Guid.NewGuid(), "Colour", "d", 2, new[] { a4, new PrinterProfileItem() });
            Assert.True(mStore.AddPrinterProfile(profile));
            // The item is changed after the add, so the update must write the profile's items as
            // they are now.
            a4.Printer = "Plotter";
            profile.NumberOfCopies = 3;
            mStore.UpdatePrinterProfile(profile);
            PrinterProfile readProfile = mStore.GetPrintProfile(profile.ID);
            Assert.Equal(3, readProfile.NumberOfCopies);
            PrinterProfileItem readA4 = readProfile.PrinterProfiles.Single(p => p.Type == PrinterPaperType.A4Size);
            // Height 297 comes back as a double, so the expected value is 297.0.
            Assert.Equal(new object[] { "Plotter", 9, 297.0, 1, 2, 3, false }, new object[] { readA4.Printer, readA4.PaperSizeKind, readA4.Height, readA4.Orientation, readA4.SourceTray, readA4.DrawingColor, readA4.ScaleToFit });
            // The name check ignores case and skips the profile with the given ID, so a profile
            // may keep its own name.
            Assert.True(mStore.PrinterProfileNameExists(Guid.NewGuid(), "COLOUR"));
            Assert.False(mStore.PrinterProfileNameExists(profile.ID, "Colour"));

            // custom-property rules and drawing templates
            CustomPropertyRule rule = new CustomPropertyRule(Guid.NewGuid(), "Mat", "d", CustomPropertyAction.Update, CustomPropertyType.Text,
                "Material", "", "Steel", true, false, true, true, false, false, "", "G1", "", "", "", true);
            Assert.True(mStore.AddCustomPropertyRule(rule));
            CustomPropertyRule readRule = mStore.GetCustomPropertyRule(rule.ID);
            Assert.Equal(new object[] { "Mat", CustomPropertyAction.Update, "Material", "Steel", true, false, "G1", true },
                new object[] { readRule.Name, readRule.Action, readRule.FieldName, readRule.ValueRule, readRule.ActOnPart, readRule.ActOnDrawing, readRule.Group, readRule.WhereTrue });
            Assert.Equal("G1", mStore.GetCustomPropertyRules().Single().Group);
            // Template names are file names without folder or extension, so "/t/A3.slddrt" lists
            // as "A3".
            Assert.True(mStore.AddDrawingTemplate("/t/A3.slddrt") && mStore.AddDrawingTemplate("/t/A4.slddrt"));
            DrawingTemplateItem[] templates = mStore.GetDrawingTemplates();
            Assert.Equal(new[] { "A3", "A4" }, templates.Select(t => t.Name));

            // one job of each type; a null description is kept as empty
            PrintItem print = new PrintItem(Guid.NewGuid(), Guid.NewGuid(), "Print", null, profile, "1-2", "B@Sheet1", true, false);
            CustomPropertyItem props = new CustomPropertyItem(Guid.NewGuid(), Guid.NewGuid(), "Props", "", new[] { rule });
            SaveDrawingAsItem drawing = new SaveDrawingAsItem(Guid.NewGuid(), Guid.NewGuid(), "Pdf", "", "r", "l", ".pdf", true, false, false, "W");
            RunMacroItem macro = new RunMacroItem(Guid.NewGuid(), Guid.NewGuid(), "Macro", "", "Tools", "/m/a.swp", "Module.Main", true, true, false);
            ReplaceTemplateItem replace = new ReplaceTemplateItem(Guid.NewGuid(), Guid.NewGuid(), "Replace", "", ReplaceTemplateOperation.Replace, templates[0], templates[1]);
            ImportFileItem import = new ImportFileItem(Guid.NewGuid(), Guid.NewGuid(), "Import", "", "r", "l", "-a", true);
            FileInfoItem info = new FileInfoItem(Guid.NewGuid(), Guid.NewGuid(), "Info", "", "Title", null, "Me", null, null);
            // Several formats are held in one string, separated by ';'.
            SaveModelAsItem model = new SaveModelAsItem(Guid.NewGuid(), Guid.NewGuid(), "Model", "", "r", "l", true, ".step;.igs");
            Assert.True(mStore.AddPrintJobItem(print) && mStore.AddCustomPropertiesJobItem(props) && mStore.AddSaveDrawingJobItem(drawing)
                && mStore.AddRunMacroJobItem(macro) && mStore.AddReplaceTemplateJobItem(replace) && mStore.AddImportFileJobItem(import)
                && mStore.AddFileInfoJobItem(info) && mStore.AddSaveModelJobItem(model));

            print.PrintRange = "3";
            // An empty rule list must remove the job's links to the rule; the rule stays in the
            // library until it is deleted below.
            props.Rules = new CustomPropertyRule[0];
            drawing.SaveSheetToSingleEDRW = true;
            macro.Group = "Other";
            replace.Operation = ReplaceTemplateOperation.Reload;
            import.Arguments = "-b";
            info.Author = "You";
            model.SaveLocation = "l2";
            mStore.UpdatePrintJobItem(print);
            mStore.UpdateCustomPropertiesJobItem(props);
            mStore.UpdateSaveDrawingJobItem(drawing);
            mStore.UpdateMacroJobItem(macro);
            mStore.UpdateReplaceTemplateJobItem(replace);
            mStore.UpdateImportFileJobItem(import);
            mStore.UpdateFileInfoJobItem(info);
            mStore.UpdateSaveModelJobItem(model);

            // GetJobsByType takes the JobType name as a string.
            PrintItem p = mStore.GetPrintJobItem(mStore.GetJobsByType("PrintJobs").Single());
            Assert.Equal(new object[] { "", "3", "B@Sheet1", profile.ID, true, false }, new object[] { p.Description, p.PrintRange, p.BlackWhiteList, p.Profile.ID, p.PrintModels, p.PrintDrawings });
            Assert.Empty(mStore.GetCustomPropertyJobItem(Row(props)).Rules);
            Assert.True(mStore.GetSaveDrawingJobItem(Row(drawing)).SaveSheetToSingleEDRW);
            // Only the updated group is listed, so "Tools" no longer appears once its last job has
            // moved.
            Assert.Equal(new[] { "Other" }, mStore.GetMacroGroups());
            Assert.Equal("Module.Main", mStore.GetAllMacroJobItems().Single().Method);
            ReplaceTemplateItem r = mStore.GetReplaceTemplateJobItem(Row(replace));
            Assert.Equal(new object[] { ReplaceTemplateOperation.Reload, "A3", "A4" }, new object[] { r.Operation, r.CurrentTemplate.Name, r.NewTemplate.Name });
            ImportFileItem i = mStore.GetImportFileJobItem(Row(import));
            Assert.Equal(new object[] { "-b", "l", true }, new object[] { i.Arguments, i.SaveLocation, i.AddToProjectList });
            FileInfoItem f = mStore.GetFileInfoJobItem(Row(info));
            Assert.Equal(new[] { "Title", null, "You" }, new[] { f.Title, f.Subject, f.Author });
            Assert.Equal("l2", mStore.GetSaveModelJobItem(Row(model)).SaveLocation);
            // The job name check ignores case.
            Assert.True(mStore.JobNameExists("MacroJobs", "MACRO"));

            mStore.DeletePrintJobItem("Print");
            mStore.DeleteCustomPropertiesJobItem("Props");
            mStore.DeleteSaveDrawingJobItem("Pdf");
            mStore.DeleteRunMacroJobItem("Macro");
            mStore.DeleteReplaceTemplateJobItem("Replace");
            mStore.DeleteImportFileJobItem("Import");
            mStore.DeleteFileInfoJobItem("Info");
            // The editors delete by name; this job is deleted by its ID.
            mStore.DeleteJob(model.JobID);
            // Every JobType value is checked, so a type left with a stored job fails here.
            foreach (JobType type in Enum.GetValues(typeof(JobType)))
                Assert.Empty(mStore.GetJobsByType(type.ToString()));
            // A typed getter returns null for a job that is no longer stored.
            Assert.Null(mStore.GetImportFileJobItem(Row(import)));

            mStore.DeletePrinterProfile("Colour");
            mStore.DeleteCustomPropertyRule(rule.ID);
            // Templates can be deleted by ID or by path.
            mStore.DeleteDrawingTemplateItem(templates[0].ID);
            mStore.DeleteDrawingTemplateItem("/t/A4.slddrt");
            Assert.Empty(mStore.LoadPrinterProfiles());
            Assert.Empty(mStore.GetCustomPropertyRules());
            Assert.Empty(mStore.GetDrawingTemplates());
        }

        [Fact]
        public void DeletedJobsLeaveTheJobStoreLoadable()
        {
            FileInfoItem kept = new FileInfoItem(Guid.NewGuid(), Guid.NewGuid(), "Kept", "", "t", "s", "a", "k", "c");
            FileInfoItem byID = new FileInfoItem(Guid.NewGuid(), Guid.NewGuid(), "ByID", "", "t", "s", "a", "k", "c");
            FileInfoItem byName = new FileInfoItem(Guid.NewGuid(), Guid.NewGuid(), "ByName", "", "t", "s", "a", "k", "c");
            Assert.True(mStore.AddFileInfoJobItem(byID) && mStore.AddFileInfoJobItem(kept) && mStore.AddFileInfoJobItem(byName));
            // The job store refers to all three jobs, including the two deleted below.
            mStore.SaveJobStore(new JobStore(Guid.NewGuid(), "Info", "", new[] { Row(byID), Row(kept), Row(byName) }));

            // the jobs manager deletes by ID, the editors by name
            mStore.DeleteJob(byID.JobID);
            mStore.DeleteFileInfoJobItem("ByName");

            // Loading skips rows whose job is gone instead of failing, so only Kept is left.
            JobStore store = mStore.LoadJobStore(mStore.JobStoreIdFromName("Info").Value);
            Assert.Equal(new[] { "Kept" }, store.JobItemsInOrder.Select(j => j.Name));
            Assert.Null(mStore.GetFileInfoJobItem(Row(byID)));

            // a rule deleted from the library leaves the jobs that used it
            CustomPropertyRule rule = new CustomPropertyRule { Name = "R" };
            CustomPropertyItem props = new CustomPropertyItem(Guid.NewGuid(), Guid.NewGuid(), "Props", "", new[] { rule });
            Assert.True(mStore.AddCustomPropertyRule(rule) && mStore.AddCustomPropertiesJobItem(props));
            mStore.DeleteCustomPropertyRule(rule.ID);
            // The job remains after the rule is deleted, with an empty rule list.
            Assert.Empty(mStore.GetCustomPropertyJobItem(Row(props)).Rules);
        }

        [Fact]
        public void AnUpgradeWithAColumnAlreadyGoneStillCreatesThePaperProfiles()
        {
            // a 1.5 store whose printer profiles no longer have the per-paper columns that step drops
            using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + mPane.SettingsStore.General_DefaultStoreLocation))
            {
                // The store is opened directly, and the using block closes the connection before
                // the new manager opens the same file.
                connection.Open();
                // Minor version 5 makes the next manager run the upgrade steps from 1.5.
                new SqlCeCommand("UPDATE [SchemaSettings] SET [MinorVersion]=5", connection).ExecuteNonQuery();
                // With the paper table gone, the upgrade has to create it; otherwise the add below
                // fails.
                new SqlCeCommand("DROP TABLE [PrinterPaperProfiles]", connection).ExecuteNonQuery();
            }
            LocalDataStoreManager upgraded = new LocalDataStoreManager(mPane, ref mVault);
            Assert.True(upgraded.AddPrinterProfile(new PrinterProfile(Guid.NewGuid(), "P", "", 1, new[] { new PrinterProfileItem() })));
            upgraded.Dispose();
        }

        [Fact]
        public void ADisposedStoreIsClosed()
        {
            // After Dispose, reads are reported through OnException rather than thrown.
            mStore.Dispose();
            // its connection is closed: a read fails and is reported
            mStore.GetProjectNamesAndDescriptions();
            Assert.Single(mPane.Errors);
            // Cleared so that the check in Dispose passes.
            mPane.Errors.Clear();
        }

        [Fact]
        public void TheReportLogKeepsReportsAndTheLastPrompt()
        {
            // The path ends in .xml, but the log is written as Bom.rep, as checked below.
            LogDatabase log = new LogDatabase(Path.Combine(mFolder, "Reports", "Bom.xml"));
            // An empty log returns an empty array and an empty string, never null.
            Assert.Empty(log.GetReports(null));
            Assert.Equal(string.Empty, log.GetLastPrompt("/a/top.sldasm", "Revision", null));

            // A fixed time, so CreationDate can be compared exactly after the round trip.
            DateTime first = new DateTime(2026, 3, 1, 10, 0, 0);
            log.WriteReport(new ReportResult(Guid.NewGuid(), ReportType.Save, first, "<html/>", "/r/1.htm", "/a/top.sldasm",
                new List<ReportPromptResult> { new ReportPromptResult("Revision", "A", "first") }, "me", "pc"));
            // Four days later, so this is the latest report for the model.
            log.WriteReport(new ReportResult(Guid.NewGuid(), ReportType.Print, first.AddDays(4), "<html/>", "/r/2.htm", "/a/top.sldasm",
                new List<ReportPromptResult> { new ReportPromptResult("Revision", "B", "second") }, "me", "pc"));
            Assert.True(File.Exists(Path.Combine(mFolder, "Reports", "Bom.rep")));

            ReportResult[] reports = log.GetReports("/a/top.sldasm");
            Assert.Equal(2, reports.Length);
            ReportResult saved = reports.Single(x => x.Type == ReportType.Save);
            Assert.Equal(new object[] { first, "/r/1.htm", "me", "A", "first" },
                new object[] { saved.CreationDate, saved.Location, saved.UserName, saved.Prompts.Single().Value, saved.Prompts.Single().Reason });
            Assert.Empty(log.GetReports("/a/other.sldasm"));

            // The model path is matched ignoring case. With no type filter, the latest prompt
            // wins: "B".
            Assert.Equal("B", log.GetLastPrompt("/A/TOP.sldasm", "Revision", null));
            // Filtered to Save reports, the older "A" is returned.
            Assert.Equal("A", log.GetLastPrompt("/a/top.sldasm", "Revision", ReportType.Save));
            Assert.Equal(string.Empty, log.GetLastPrompt("/a/other.sldasm", "Revision", null));
        }
    }
}
