namespace BatchProcess.Core
{
    #region Enums

    /// <summary>
    /// The different types of project files that can be processed by BatchProcess
    /// </summary>
    public enum ProjectFileType
    {
        /// <summary>
        /// The order is kept as shown, with swDocNONE at 0, so a stored integer maps to the same
        /// member.
        /// </summary>
        swDocNONE,
        swDocPART,
        swDocASSEMBLY,
        swDocDRAWING,
        swDocSDM,
        swDocExternalFile
    }

    #endregion
}
