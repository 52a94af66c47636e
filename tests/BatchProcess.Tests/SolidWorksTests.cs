using BatchProcess.Core.Settings;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace BatchProcess.Tests
{
    public partial class SolidWorksTests
    {
        [Fact]
        public void InteractionSettingsDisableTheDialogsThenRestoreTheUsersPreferences()
        {
            var app = new SldWorks();
            app.SetUserPreferenceToggle(77, true);
            app.SetUserPreferenceToggle(333, false);
            app.SetUserPreferenceToggle(15, false);
            app.SetUserPreferenceIntegerValue(306, 0);
            app.SetUserPreferenceIntegerValue(4, 2);
            app.SetUserPreferenceIntegerValue(214, 0);
            var settings = new SolidWorksInteractionSettings();

            settings.DisableInteraction(app);

            Assert.False(app.GetUserPreferenceToggle(77));
            Assert.True(app.GetUserPreferenceToggle(333));
            Assert.True(app.GetUserPreferenceToggle(15));
            Assert.Equal(2, app.GetUserPreferenceIntegerValue(306));
            Assert.Equal(1, app.GetUserPreferenceIntegerValue(4));
            Assert.Equal(1, app.GetUserPreferenceIntegerValue(214));

            settings.RestoreInteraction(app);

            Assert.True(app.UserControl);
            Assert.True(app.GetUserPreferenceToggle(77));
            Assert.False(app.GetUserPreferenceToggle(333));
            Assert.False(app.GetUserPreferenceToggle(15));
            Assert.Equal(0, app.GetUserPreferenceIntegerValue(306));
            Assert.Equal(2, app.GetUserPreferenceIntegerValue(4));
            Assert.Equal(0, app.GetUserPreferenceIntegerValue(214));
        }
    }
}
