using System;
using System.IO;

namespace BatchProcess.Core.Support
{
    /// <summary>
    /// Where error reports are written
    /// </summary>
    public static class ExceptionHandling
    {
        /// <summary>
        /// A new XML report path in the user's temp folder, named after the source, the exception type and the time
        /// </summary>
        public static string GetExceptionReportPath(string source, Exception ex)
        {
            string name = string.Format("{0}_{1}_{2:yyyyMMdd_HHmmss_fff}.xml", source, ex.GetType().Name, DateTime.Now);
            return Path.Combine(Path.GetTempPath(), "BatchProcess", "ErrorReports", IO.FileHelper.MakeValidFileName(name));
        }
    }
}
