using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using BatchProcess.Core;
using BatchProcess.Core.Project;
using BatchProcess.Jobs;
using BatchProcess.SolidWorksIntegration.Controller;
using Microsoft.Win32;
using Newtonsoft.Json;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using static BatchProcess.Tests.PaneHost;
using static BatchProcess.Tests.StandInDocuments;
using Timer = System.Windows.Forms.Timer;

namespace BatchProcess.Tests
{
    /// <summary>
    /// The pane's project list on stand-in documents: its imports, auto-reference mode, the selection tools and opening
    /// files in SOLIDWORKS, and the start-up job. The pane comes from the add-in and its trial is started.
    /// </summary>
    [Collection("Controller ports")]
    public class ProjectListTests
    {
        readonly string mFolder = NewFolder();
        readonly SldWorks mApp = new SldWorks();

        string Doc(string name, params object[] content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(mFolder, name)));
            return Write(Path.Combine(mFolder, name), content);
        }

        static string[] Rows(BPTaskpane pane) => pane.ProjectManager.ProjectFiles.Select(f => f.Path).ToArray();

        static string[] Selected(BPTaskpane pane) => pane.ProjectManager.SelectedProjectItems.Select(f => f.Path).OrderBy(p => p).ToArray();

        /// <summary>
        /// Starts the trial, leaves auto-reference mode, lists the files and selects the first. The form is as tall as
        /// SOLIDWORKS' task pane: Mono's grid fails to remove its current row while it has no height.
        /// </summary>
        static void List(BPTaskpane pane, params string[] paths)
        {
            pane.FindForm().Height = 900;
            StartTrial(pane);
            Field<CheckBox>(pane, "cbReferenceMode").Checked = false;
            foreach (var path in paths)
                pane.ProjectManager.Add(new ProjectStoreFile(path));
            Select(pane, paths[0]);
        }

        static void Select(BPTaskpane pane, string path)
        {
            Field<DataGridView>(pane, "ProjectList").ClearSelection();
            pane.ProjectManager.ProjectFileRow(path).Selected = true;
        }

        static void Click(BPTaskpane pane, string item) => Field<ToolStripItem>(pane, item).PerformClick();

        [Fact]
        public void ImportingAFolderListsItsAndItsSubFoldersDocumentsAndTheExternalImportItsOtherFormats()
        {
            var top = new[] { Doc("a.sldprt"), Doc("b.sldasm"), Doc(Path.Combine("sub", "c.slddrw")) };
            var external = new[] { Doc("e.step"), Doc(Path.Combine("sub", "d.igs")) };
            Doc(".hidden.sldprt");
            Doc(Path.Combine("sub", ".hidden.step"));
            Doc("notes.txt");
            WithPane(pane =>
            {
                StartTrial(pane);
                // The folder browser gets the folder, the question about sub-folders Yes
                var answer = new Timer { Interval = 100 };
                answer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.OfType<Form>().Where(f => f.Modal && f.Visible).ToArray())
                    {
                        var browser = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as FolderBrowserDialog;
                        if (browser != null)
                            browser.SelectedPath = mFolder;
                        form.DialogResult = browser != null ? DialogResult.OK : DialogResult.Yes;
                    }
                };
                answer.Start();
                Field<Button>(pane, "bImportFolder").PerformClick();
                Assert.Equal(top.OrderBy(p => p), Rows(pane).OrderBy(p => p));
                Assert.False(Field<CheckBox>(pane, "cbReferenceMode").Checked);

                Click(pane, "folderToolStripMenuItem");
                answer.Stop();
                Assert.Equal(top.Concat(external).OrderBy(p => p), Rows(pane).OrderBy(p => p));
            }, mApp);
        }

        [Fact]
        public void InAutoReferenceModeTheListIsTheActiveDocumentAndItsReferencesAndFollowsTheActiveDocument()
        {
            var part = Doc("part.sldprt");
            var top = Doc("top.sldasm", Configuration("Default", Component("part-1", "part.sldprt")));
            var other = Doc("other.sldprt");
            WithPane(pane =>
            {
                StartTrial(pane);
                Assert.True(Field<CheckBox>(pane, "cbReferenceMode").Checked);
                int errors = 0, warnings = 0;
                mApp.OpenDoc6(top, (int)swDocumentTypes_e.swDocASSEMBLY, 0, "", ref errors, ref warnings);
                Assert.Equal(new[] { top, part }, Rows(pane));

                mApp.OpenDoc6(other, (int)swDocumentTypes_e.swDocPART, 0, "", ref errors, ref warnings);
                Assert.Equal(new[] { other }, Rows(pane));
            }, mApp);
        }

        [Fact]
        public void AddDrawingsAddsTheSelectedModelsDrawingAndAddReferencesItsReferencesToo()
        {
            var part = Doc("part.sldprt");
            var top = Doc("top.sldasm", Configuration("Default", Component("part-1", "part.sldprt")));
            var drawing = Doc("top.slddrw", Reference("top.sldasm"));
            WithPane(pane =>
            {
                List(pane, top);
                Click(pane, "toolAddDrawings");
                Assert.Equal(new[] { top, drawing }, Rows(pane));

                Select(pane, top);
                Click(pane, "toolAddRef");
                Assert.Equal(new[] { top, drawing, part }, Rows(pane));
            }, mApp);
        }

        [Fact]
        public void SelectToolsSelectTheRowsOfOneTypeAndRemoveDropsTheSelectedRows()
        {
            var part = Doc("part.sldprt");
            var top = Doc("top.sldasm");
            var drawing = Doc("top.slddrw");
            WithPane(pane =>
            {
                List(pane, part, top, drawing);
                Click(pane, "selectDrawingsToolStripMenuItem");
                Assert.Equal(new[] { drawing }, Selected(pane));
                Click(pane, "selectAssembliesToolStripMenuItem");
                Assert.Equal(new[] { top }, Selected(pane));
                Click(pane, "selectPartsToolStripMenuItem");
                Assert.Equal(new[] { part }, Selected(pane));

                Click(pane, "deleteSelectedToolStripMenuItem");
                Assert.Equal(new[] { top, drawing }, Rows(pane));
            }, mApp);
        }

        [Fact]
        public void OpenFileAndOpenDrawingMakeTheSelectedFileAndItsDrawingActiveInSolidWorks()
        {
            var top = Doc("top.sldasm");
            var drawing = Doc("top.slddrw", Reference("top.sldasm"));
            WithPane(pane =>
            {
                List(pane, top);
                Click(pane, "toolOpenFile");
                Assert.Equal(top, mApp.IActiveDoc2?.GetPathName());

                Click(pane, "toolOpenDrawing");
                Assert.Equal(drawing, mApp.IActiveDoc2?.GetPathName());
            }, mApp);
        }

        [Fact]
        public void TheStartUpJobInTheRegistryRunsThroughTheControllerWhenThePaneStartsAndIsThenRemoved()
        {
            var part = Doc("part.sldprt");
            var info = new FileInfoItem { Name = "Start-up " + Guid.NewGuid(), Description = "", Title = "\"Started\"" };
            var store = "Start-up " + Guid.NewGuid();
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcess\Controller"))
                key.SetValue("InitialJob", JsonConvert.SerializeObject(new JobData { Folders = new[] { mFolder }, JobStoreName = store, Options = new QuickJobOptions(false, false, false) }));
            // The pane looks for the controller program beside BatchProcess.dll; the test runner's shadow copy has none
            var installed = Path.Combine(Path.GetDirectoryName(typeof(BPTaskpane).Assembly.Location), "BatchProcess.Controller.exe");
            if (File.Exists(installed)) installed = null; else File.Copy(typeof(Controller).Assembly.Location, installed);
            var reports = 0;
            var controller = new Controller();
            controller.JobReportCompleted += (id, html) => reports++;
            try
            {
                // set up as ControllerTests sets it up, with an install path of SOLIDWORKS
                ControllerTests.SetupWithInstallPath(controller, typeof(ControllerTests).Assembly.Location);
                controller.StartServer();
                WithPane(pane =>
                {
                    pane.StoreManager.AddFileInfoJobItem(info);
                    pane.StoreManager.SaveJobStore(new JobStore(Guid.NewGuid(), store, "", new[] { JobManager.CreateSpecialJobItem("9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A"), info,
                        JobManager.CreateSpecialJobItem("B5C92369-64E7-4187-9F00-DEB0B0118ACA"), JobManager.CreateSpecialJobItem("84B6E110-0969-4989-80C2-0F91C2384E86") }));
                    StartTrial(pane);
                    for (var wait = 0; reports == 0 && wait < 400; wait++)
                    {
                        Thread.Sleep(50);
                        Application.DoEvents();
                    }
                    pane.StoreManager.DeleteJobStore(store);
                    pane.StoreManager.DeleteJob(info.JobID);
                    Assert.Equal(new[] { part }, Rows(pane));
                    using (var key = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcess\Controller"))
                        Assert.Null(key.GetValue("InitialJob"));
                }, mApp);
            }
            finally
            {
                controller.Dispose();
                if (installed != null) File.Delete(installed);
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcess\Controller", true))
                    key.DeleteValue("InitialJob", false);
            }

            Assert.Equal(1, reports);
            Assert.Equal("Started", (string)XElement.Load(part).Element("summary")?.Attribute("title"));
        }
    }
}
