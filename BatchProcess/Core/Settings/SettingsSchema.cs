namespace BatchProcess.Core.Settings
{
    /// <summary>
    /// The file extensions (with the leading dot) the project list searches for
    /// </summary>
    public static class SettingsSchema
    {
        /// <summary>
        /// SOLIDWORKS part, assembly and drawing files
        /// </summary>
        public static readonly string[] SOLIDWORKS_EXTENSIONS = { ".sldprt", ".sldasm", ".slddrw" };

        /// <summary>
        /// Neutral CAD formats that an import job turns into SOLIDWORKS files
        /// </summary>
        public static readonly string[] EXTERNAL_EXTENSIONS = { ".step", ".stp", ".iges", ".igs", ".x_t", ".x_b", ".sat", ".stl", ".dxf", ".dwg" };
    }
}
