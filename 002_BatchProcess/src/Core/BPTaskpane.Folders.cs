using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BatchProcess.Core.Settings;

namespace BatchProcess.Core
{
    public partial class BPTaskpane
    {
        #region Folders & Formats

        /// <summary>
        /// The folder the embedded report templates, styles and assets are extracted to
        /// </summary>
        internal static readonly string EXTERNAL_REPORT_TEMPLATE_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BatchProcess", "Reports");

        /// <summary>
        /// The temporary folder external files are staged in while they are imported
        /// </summary>
        internal static readonly string TEMP_EXTERNAL_FILE_FOLDER = Path.Combine(Path.GetTempPath(), "BatchProcess", "ExternalFiles");

        /// <summary>
        /// The native SOLIDWORKS extensions (with the leading dot)
        /// </summary>
        internal static readonly string[] SOLIDWORKS_EXTENSIONS = SettingsSchema.SOLIDWORKS_EXTENSIONS;

        /// <summary>
        /// Pattern matching the extension of an external (non SOLIDWORKS) format
        /// </summary>
        internal static readonly string EXTERNAL_FORMATS = "^(" + string.Join("|", SettingsSchema.EXTERNAL_EXTENSIONS.Select(Regex.Escape)) + ")$";

        #endregion
    }
}
