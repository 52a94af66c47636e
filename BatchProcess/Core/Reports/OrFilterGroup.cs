/*
 * Combines child filters: a white group keeps a component if at least one child keeps it, and a
 * black group drops the component in that same case.
 */
using System.Collections.Generic;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// A filter that OR's child filters.
    /// </summary>
    internal class OrFilterGroup : IReportFilter
    {
        private readonly FilterType mType;
        private readonly List<IReportFilter> mChildFilters;

        public OrFilterGroup(FilterType type, List<IReportFilter> childFilters)
        {
            mType = type;
            mChildFilters = childFilters;
        }

        public bool IsFilteredOut(ReportTemplate template, ComponentObject component, bool topLevel)
        {
            // With no children nothing keeps the component, so a white group drops it and a black
            // group keeps it.
            bool result = false;
            foreach (IReportFilter filter in mChildFilters)
            {
                if (!filter.IsFilteredOut(template, component, topLevel))
                {
                    result = true;
                    break;
                }
            }

            if (mType == FilterType.Black)
                result = !result;
              
            return !result;
        }
    }
}
