/*
 * Combines child report filters into one answer, based on whether any child filters the component
 * out, inverted for the Black type.
 */
namespace BatchProcess.Core.Reports
{
    using System.Collections.Generic;

    class AndFilterGroup : IReportFilter
    {

        public AndFilterGroup(FilterType type, List<IReportFilter> childFilters)
        {
            mType = type;
            mChildFilters = childFilters;
        }

        private readonly FilterType mType;
        private readonly List<IReportFilter> mChildFilters;

        public bool IsFilteredOut(ReportTemplate template, ComponentObject component, bool topLevel)
        {
            // E.g. children answering false, true stop the loop at the second, so the group
            // returns true, or false if Black; an empty list gives false, or true if Black.
            var isFilteredOut = true;

            foreach (var filter in mChildFilters)
            {
                if (filter.IsFilteredOut(template, component, topLevel))
                {
                    isFilteredOut = false;
                    break;
                }
            }
            if (mType == FilterType.Black) isFilteredOut = !isFilteredOut;

            return !isFilteredOut;
        }
    }
}
