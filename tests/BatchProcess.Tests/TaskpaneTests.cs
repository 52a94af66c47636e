using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BatchProcess.Core;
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
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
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
    }
}
