using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BatchProcess.Core;
using BatchProcess.SolidWorksIntegration;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace BatchProcess.Tests
{
    public class TaskpaneTests
    {
        static T Field<T>(BPTaskpane pane, string name)
        {
            return (T)typeof(BPTaskpane).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pane);
        }

        /// <summary>
        /// Runs the pane on its own thread, so that a dialog the pane opens on an error fails the test instead of hanging it
        /// </summary>
        static void WithPane(Action<BPTaskpane> action)
        {
            OnOwnThread(() =>
            {
                using (var form = new Form())
                {
                    var pane = new BPTaskpane { Dock = DockStyle.Fill };
                    form.Controls.Add(pane);
                    form.Show();
                    pane.Connect(null, null);
                    Application.DoEvents();
                    action(pane);
                }
            });
        }

        static void OnOwnThread(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the pane did not finish (a dialog may be open)");
            if (error != null)
                throw new Exception("The pane failed", error);
        }

        [Fact]
        public void WithoutALicenceThePaneShowsTheLicencePanel()
        {
            WithPane(pane =>
            {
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
                var view = Assert.Single(app.TaskpaneViews);
                var pane = Assert.IsType<BPTaskpane>(view.Control);
                Assert.Same(app, pane.SolidWorksInstance);
                Assert.IsType<SwAddin>(app.GetAddInObject("BelnoTra.BatchProcess.2"));

                app.ExitApp();

                Assert.Null(pane.SolidWorksInstance);
                Assert.Null(pane.StoreManager);
                Assert.Null(view.Control);
            });
        }
    }
}
