namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines a common interface for a report filter
    /// </summary>
    internal interface IReportFilter
    {
        /// <summary>
        /// Decides whether to filter out an item based on the filter rules
        /// </summary>
        /// <param name="template">The template that holds this filter</param>
        /// <param name="component">The component holding properties to check against</param>
        /// <param name="topLevel">Whether this is the top level of the tree or not</param>
        /// <returns></returns>
        bool IsFilteredOut(ReportTemplate template, ComponentObject component, bool topLevel);
    }
}
