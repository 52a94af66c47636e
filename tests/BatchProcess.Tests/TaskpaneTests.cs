/*
 * Drives the task pane's WinForms UI through the PaneHost helpers. The tests cover the licence
 * panel shown when unlicensed, the trial button switching to the project panel and creating the
 * managers, and the add-in's lifecycle inside the application. The collection groups these tests
 * with the others that use the controller ports.
 */
using System;
using System.Windows.Forms;
using BatchProcess.Core;
using BatchProcess.SolidWorksIntegration;
using SolidWorks.Interop.sldworks;
using Xunit;
using static BatchProcess.Tests.PaneHost;

namespace BatchProcess.Tests
{
    [Collection("Controller ports")]
    public class TaskpaneTests
    {
        [Fact]
        public void WithoutALicenceThePaneShowsTheLicencePanel()
        {
            WithPane(pane =>
            {
                // Controls are looked up by their field names, so renaming LicensePanel,
                // FreeTrialButton or panelProject in the pane breaks these tests.
                Assert.True(Field<Panel>(pane, "LicensePanel").Visible);
                Assert.Null(pane.ProjectManager);
            });
        }

        [Fact]
        public void StartingTheTrialOpensTheProjectPanel()
        {
            WithPane(pane =>
            {
                Field<Button>(pane, "FreeTrialButton").PerformClick();
                // DoEvents pumps the message queue, so any work the click queued has run before
                // the panels are checked.
                Application.DoEvents();

                Assert.False(Field<Panel>(pane, "LicensePanel").Visible);
                Assert.True(Field<Panel>(pane, "panelProject").Visible);
                Assert.True(pane.IsTrial);
                Assert.NotNull(pane.ProjectManager);
                Assert.NotNull(pane.StoreManager);
            });
        }

        [Fact]
        public void TheAddInShowsThePaneInItsViewAndDisconnectsItWhenSolidWorksExits()
        {
            OnOwnThread(() =>
            {
                var app = new SldWorks();
                Assert.Equal(0, app.LoadAddIn(typeof(SwAddin).Assembly.Location));
                // Loading the add-in must register exactly one task pane view, whose control is a
                // BPTaskpane bound to this same application.
                var view = Assert.Single(app.TaskpaneViews);
                var pane = Assert.IsType<BPTaskpane>(view.Control);
                Assert.Same(app, pane.SolidWorksInstance);
                Assert.IsType<SwAddin>(app.GetAddInObject(Constants.SWBATCHPROCESSAPP_PROG_ID));

                // Exiting must disconnect the add-in. The pane drops its application and store
                // manager, and the view loses its control.
                app.ExitApp();

                Assert.Null(pane.SolidWorksInstance);
                Assert.Null(pane.StoreManager);
                Assert.Null(view.Control);
            });
        }
    }
}
