using System.Data.SqlServerCe;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.Run;
using BatchProcess.Core.Support;
using SolidWorks.Interop.sldworks;
using System.Windows.Forms;
using BatchProcess.Core.PDM;
using BatchProcess.Jobs;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines the different types of reports
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Defines a print report
        /// </summary>
        Print,

        /// <summary>
        /// Defines a save report
        /// </summary>
        Save
    }
}
