using System;
using System.Windows.Forms;
using BatchProcess.Core;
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
