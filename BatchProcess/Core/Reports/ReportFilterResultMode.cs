namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines how a report filter compares a value
    /// </summary>
    public enum ReportFilterResultMode
    {
        /// <summary>
        /// The value matches
        /// </summary>
        Match = 0,

        /// <summary>
        /// The value does not match
        /// </summary>
        NoMatch = 1,

        /// <summary>
        /// The value includes the filter text
        /// </summary>
        Includes = 2,

        /// <summary>
        /// The value excludes the filter text
        /// </summary>
        Excludes = 3
    }
}
