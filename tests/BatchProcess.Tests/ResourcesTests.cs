using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BatchProcess.Core;
using Xunit;

namespace BatchProcess.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void ReadsOldAndNewKeysAndImages()
        {
            Assert.Equal("Save", LocalizedResources.Save);
            Assert.Equal("Set Title to 'Bracket'", string.Format(LocalizedResources.RptSetFileInfo, LocalizedResources.Title, "Bracket"));
            Assert.Contains("CREATE TABLE [DownloadJobs]", LocalizedResources.CreateSchema);
            Assert.Contains("CREATE TABLE [Prompts]", LocalizedResources.ReportCreateSchema);
            Bitmap drawing = LocalizedResources.drawing;
            Assert.Equal(new Size(16, 16), drawing.Size);
        }

        [Fact]
        public void EveryDesignerKeyHasAResource()
        {
            var missing = typeof(LocalizedResources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.Name != "ResourceManager" && p.Name != "Culture" && p.GetValue(null) == null)
                .Select(p => p.Name).ToArray();
            Assert.Empty(missing);
        }

        [Fact]
        public void ShipsTemplateAndItsDefaultStyleUnderExtractedNames()
        {
            Assembly assembly = typeof(LocalizedResources).Assembly;
            string[] names = assembly.GetManifestResourceNames();
            Assert.Contains("BatchProcess.Core.Reports.Templates.BillOfMaterials.xml", names);
            Assert.Contains("BatchProcess.Core.Reports.Styles.Plain.htm", names);

            // The report form selects the template's DefaultStyle by the style file's name; an unknown name breaks the report.
            using (Stream stream = assembly.GetManifestResourceStream("BatchProcess.Core.Reports.Templates.BillOfMaterials.xml"))
                Assert.Equal("Plain", XDocument.Load(stream).Root.Element("DefaultStyle").Value);
        }
    }
}
