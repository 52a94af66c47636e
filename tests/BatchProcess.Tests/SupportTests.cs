using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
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
            try { throw new InvalidOperationException("outer", new IOException("inner")); }
            catch (Exception caught) { ex = caught; }
            string xmlPath = ExceptionHandling.GetExceptionReportPath("Store:Manager", ex);
            var report = new ExceptionReport(ex);
            report.AddCustomEntry("Application Name", "BPTaskpane");
            report.IncludeRegistryKey("BP HKLM", Registry.CurrentUser.OpenSubKey(@"Software\BatchProcessTests\Absent"), null);
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcessTests\Report\Sub"))
                key.SetValue("Server", "127.0.0.1");
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcessTests\Report"))
                report.IncludeRegistryKey("BP HKCU", key, null);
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
    }
}
