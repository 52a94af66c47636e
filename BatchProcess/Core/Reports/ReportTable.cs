/*
 * Defines one report table, with its title, filters, sorts, columns and whether the top-level
 * assembly is included, and collects its output rows in OutputTable. IsFilteredOut combines the
 * filters to decide whether a component is left out.
 */
using System;
using System.Collections.Generic;
namespace BatchProcess.Core.Reports
{
    internal class ReportTable
    {
        public String Title { get; set; }
        public IReportFilter[] Filters { get; set; }
        public ColumnSort[] ColumnSorts { get; set; }
        public ReportColumn[] Columns { get; set; }
        public Boolean IncludeTopLevelAssembly { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public String[] ColumnKeys { get; set; }

        public List<ColumnData> OutputTable { get; set; }


        public ReportTable(String title, IReportFilter[] filters, ColumnSort[] columnSorts, ReportColumn[] columns, Boolean includeTopLevel)
        {
            Title = title;
            Filters = filters;
            ColumnSorts = columnSorts;
            Columns = columns;
            IncludeTopLevelAssembly = includeTopLevel;
            OutputTable = new List<ColumnData>();
        }

        internal Boolean IsFilteredOut(ReportTemplate template, ComponentObject componentObject, bool topLevel)
        {
            // With no filters nothing is excluded. Filters must not be null, because its Length is
            // read.
            if (this.Filters.Length == 0)
                return false;

            bool isFilteredOut = true;
            foreach (var filter in this.Filters)
            {
                if (filter.IsFilteredOut(template, componentObject, topLevel))
                {
                    isFilteredOut = false;
                    break;
                }
            }

            // This is true as soon as any one filter excludes the object, and later filters are
            // then not called.
            return !isFilteredOut;
        }
    }
}
