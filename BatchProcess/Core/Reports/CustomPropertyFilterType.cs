namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines the different types of filers for a particular report valuse filter
    /// </summary>
    public enum CustomPropertyFilterType
    {
        /// <summary>
        /// Defined an OR list, so one or more must be true to accept
        /// </summary>
        White,

        /// <summary>
        /// Defined an NOR list, so items cannot be true in order to be printed
        /// </summary>
        Black,
    }
}
