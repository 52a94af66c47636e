/*
 * Tests three parts of the SolidWorks integration against an in-process application object. The
 * interaction settings switch user preferences off for batch work and then put them back. The
 * Document Manager refuses files that are absent or not SolidWorks documents. The helpers map file
 * extensions to document types and back. Each test builds its own objects, so nothing carries over
 * between tests.
 */
using System;
using System.IO;
using BatchProcess.Core;
using BatchProcess.Core.Settings;
using BatchProcess.Support;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swdocumentmgr;
using Xunit;
using static BatchProcess.Tests.StandInDocuments;

namespace BatchProcess.Tests
{
    public class SolidWorksTests
    {
        [Fact]
        public void InteractionSettingsDisableTheDialogsThenRestoreTheUsersPreferences()
        {
            var app = new SldWorks();
            // Each preference starts at a value the settings are expected to change. The asserts
            // after DisableInteraction then pass only if every one was written. The asserts after
            // RestoreInteraction pass only if these starting values come back, rather than some
            // fixed defaults.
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

            // The test never sets UserControl, so this checks that RestoreInteraction also hands
            // control of the application back.
            Assert.True(app.UserControl);
            Assert.True(app.GetUserPreferenceToggle(77));
            Assert.False(app.GetUserPreferenceToggle(333));
            Assert.False(app.GetUserPreferenceToggle(15));
            Assert.Equal(0, app.GetUserPreferenceIntegerValue(306));
            Assert.Equal(2, app.GetUserPreferenceIntegerValue(4));
            Assert.Equal(0, app.GetUserPreferenceIntegerValue(214));
        }

        [Fact]
        public void DocumentManagerDoesNotOpenMissingOrForeignFiles()
        {
            var folder = NewFolder();
            // The manager is built with null, so the test relies on nothing but the paths it is
            // given.
            var manager = new SWDocumentManager(null);

            // The first path is never created, and the second is a real file written by Write but
            // with a .step extension. Each false result therefore covers a different rejection: a
            // missing file and a foreign extension.
            Assert.False(manager.OpenDoc(Path.Combine(folder, "missing.sldprt"), true));
            Assert.False(manager.OpenDoc(Write(Path.Combine(folder, "drawing.step")), true));
        }

        [Fact]
        public void SolidWorksHelpersClassifyPathsByExtension()
        {
            // The mixed inputs show that only the extension decides the type. Its case does not
            // matter (.SLDASM), and neither does the folder or separator style. A bare ".sldprt"
            // counts as a part.
            Assert.Equal(SwDmDocumentType.swDmDocumentAssembly, SolidWorksHelpers.GetSolidWorksDMTypeFromPath(@"C:\Test\Top.SLDASM"));
            Assert.Equal(SwDmDocumentType.swDmDocumentPart, SolidWorksHelpers.GetSolidWorksDMTypeFromPath(".sldprt"));
            Assert.Equal(SwDmDocumentType.swDmDocumentDrawing, SolidWorksHelpers.GetSolidWorksDMTypeFromPath("/x/sheet.slddrw"));
            // "sldprt" has no dot, so it has no extension and gives Unknown, as does an empty
            // string. Null throws instead of returning Unknown.
            Assert.Equal(SwDmDocumentType.swDmDocumentUnknown, SolidWorksHelpers.GetSolidWorksDMTypeFromPath("sldprt"));
            Assert.Equal(SwDmDocumentType.swDmDocumentUnknown, SolidWorksHelpers.GetSolidWorksDMTypeFromPath(string.Empty));
            Assert.Throws<ArgumentNullException>(() => SolidWorksHelpers.GetSolidWorksDMTypeFromPath(null));

            // The mapping back to an extension gives it in lower case with a leading dot, and
            // gives an empty string for swDocNONE.
            Assert.Equal(ProjectFileType.swDocDRAWING, SolidWorksHelpers.GetSolidWorksTypeFromPath("/x/Sheet.SLDDRW"));
            Assert.Equal(ProjectFileType.swDocNONE, SolidWorksHelpers.GetSolidWorksTypeFromPath(string.Empty));
            Assert.Equal(".sldasm", SolidWorksHelpers.GetExtensionFromSolidWorksType(swDocumentTypes_e.swDocASSEMBLY));
            Assert.Equal(string.Empty, SolidWorksHelpers.GetExtensionFromSolidWorksType(swDocumentTypes_e.swDocNONE));
        }
    }
}
