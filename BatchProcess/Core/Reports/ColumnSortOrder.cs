namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// How to sort the column items in values list
    /// </summary>
    public enum ColumnSortOrder
    {
        /// <summary>
        /// Sort ascending
        /// </summary>
        Ascending = 0,

        /// <summary>
        /// Sort descending
        /// </summary>
        Descending = 1
    }
}
