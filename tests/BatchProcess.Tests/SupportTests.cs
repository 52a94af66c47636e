/*
 * Checks two support utilities: the exception report the task pane writes on a failure, and the
 * image filters. The report test repeats the pane's steps, then reads the saved XML back to check
 * the file name and how the exception, custom entry and registry sections nest. The filter test
 * runs each Laplacian-of-Gaussian pair on one image and compares a single pixel. Both tests delete
 * the files and registry keys they create.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BatchProcess.Core;
using BatchProcess.Core.Support;
using Microsoft.Win32;
using Xunit;

namespace BatchProcess.Tests
{
    public class SupportTests
    {
        [Fact]
        public void ErrorReportIsWrittenAsTheTaskpaneWritesIt()
        {
            // As BPTaskpane.OnException: a path from ExceptionHandling, custom entries, an absent and a present registry key
            Exception ex;
            // Throwing and catching gives the exception a stack trace, as a real failure would
            // have, and nests the IOException as its inner exception.
            try { throw new InvalidOperationException("outer", new IOException("inner")); }
            catch (Exception caught) { ex = caught; }
            // The colon in "Store:Manager" comes out as an underscore in the file name, followed
            // by the exception's type name, as the StartsWith assert checks.
            string xmlPath = ExceptionHandling.GetExceptionReportPath("Store:Manager", ex);
            var report = new ExceptionReport(ex);
            report.AddCustomEntry("Application Name", "BPTaskpane");
            // OpenSubKey returns null for the absent key, yet the report still records an entry
            // for it, marked Missing="true", as the first Key element.
            report.IncludeRegistryKey("BP HKLM", Registry.CurrentUser.OpenSubKey(@"Software\BatchProcessTests\Absent"), null);
            // The value is set on a subkey, so the check on the last Key's child Key proves that
            // the report descends into child keys.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcessTests\Report\Sub"))
                key.SetValue("Server", "127.0.0.1");
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcessTests\Report"))
                report.IncludeRegistryKey("BP HKCU", key, null);
            // This makes sure the report's folder exists before Save writes there.
            Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));
            report.Save(xmlPath);

            var root = XDocument.Load(xmlPath).Root;
            Assert.StartsWith("Store_Manager_InvalidOperationException_", Path.GetFileName(xmlPath));
            Assert.Equal("outer", (string)root.Element("Exception").Element("Message"));
            Assert.Equal("inner", (string)root.Element("Exception").Element("InnerException").Element("Exception").Element("Message"));
            Assert.Equal("BPTaskpane", (string)root.Element("CustomEntries").Element("Entry"));
            Assert.Equal("true", (string)root.Element("Registry").Element("Key").Attribute("Missing"));
            Assert.Equal("127.0.0.1", (string)root.Element("Registry").Elements("Key").Last().Element("Key").Element("Value"));
            File.Delete(xmlPath);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\BatchProcessTests\Report");
        }

        [Fact]
        public void EachLaplacianOfGaussianFilterUsesItsOwnLaplacianSize()
        {
            // A dim dot on black: the 5x5 Laplacian weighs the centre 24 against the 3x3 one's 8
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            // A 9x9 image puts the dot at (4,4), leaving a border wide enough for a 5x5 kernel on
            // every side of it.
            using (var image = new Bitmap(9, 9))
            {
                image.SetPixel(4, 4, Color.FromArgb(20, 20, 20));
                image.Save(path);
            }
            // Each call filters the saved file afresh and disposes the result after reading the
            // centre pixel.
            Func<ImageFilterType, Color> centre = filter => { using (var filtered = ImageFilter.ApplyFilter(path, filter, false)) return filtered.GetPixel(4, 4); };
            // Each pair shares its Gaussian and differs only in the Laplacian size. Equal centres
            // would mean one Laplacian kernel is used for both sizes.
            Assert.NotEqual(centre(ImageFilterType.Laplacian3x3OfGaussian3x3), centre(ImageFilterType.Laplacian5x5OfGaussian3x3));
            Assert.NotEqual(centre(ImageFilterType.Laplacian3x3OfGaussian5x5), centre(ImageFilterType.Laplacian5x5OfGaussian5x5));
            Assert.NotEqual(centre(ImageFilterType.Laplacian3x3OfGaussian5x5Alternative), centre(ImageFilterType.Laplacian5x5OfGaussian5x5Alternative));
            File.Delete(path);
        }
    }
}
