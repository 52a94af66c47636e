using System;
using System.IO;

namespace BatchProcess.Core
{
    public partial class BPTaskpane
    {
        /// <summary>
        /// The folder the report templates are extracted to; report logs in a shared region are worked on in its Temp folder.
        /// </summary>
        internal static string EXTERNAL_REPORT_TEMPLATE_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BatchProcess", "ReportTemplates");

        /// <summary>
        /// The extensions (with the dot) of the other CAD formats that import jobs open, as a regular expression.
        /// </summary>
        internal static string EXTERNAL_FORMATS = @"^\.(step|stp|igs|iges|x_t|x_b|sat|dxf|dwg|stl|wrl|ipt|iam|prt|asm|par|psm)$";
    }
}
