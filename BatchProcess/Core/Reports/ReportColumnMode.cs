namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// How teh column should display the values
    /// </summary>
    public enum ReportColumnMode
    {
        /// <summary>
        /// First found item in the report tree
        /// </summary>
        First = 0,

        /// <summary>
        /// Last found item in the report tree
        /// </summary>
        Last = 1,

        /// <summary>
        /// The minimum value found
        /// </summary>
        Min = 2,

        /// <summary>
        /// The maximum value found
        /// </summary>
        Max = 3,

        /// <summary>
        /// The sum of all found values
        /// </summary>
        Sum = 4
    }
}
