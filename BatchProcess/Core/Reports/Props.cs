/*
 * Holds plain data for reports: ColumnData carries one row's column values with its node, path,
 * depth, item count, filter flag and child rows, while ColumnSort pairs a column key with a sort
 * order and a separator flag.
 */
using System.Collections.Generic;

namespace BatchProcess.Core.Reports
{
  
    internal class ColumnData
    {
        public System.Guid LookupID { get; set; }
        public System.Guid ID { get; set; }
        public string[] Columns { get; set; }
        public ComponentObject Component { get; set; }
        public List<ColumnData> ChildComponents { get; set; }
        public int IndentationLevel { get; set; }
        public int ItemCount { get; set; }
        public string[] ParentColumns { get; set; }
        public string Path { get; set; }
        public bool FilteredOut { get; set; }

        public ColumnData(System.Guid lookupID, System.Guid id, string[] columns, ComponentObject component, string path, int indentLevel, int itemCount, bool filteredOut)
        {
            LookupID = lookupID;
            ID = id;
            Columns = columns;
            Component = component;
            Path = path;
            IndentationLevel = indentLevel;
            ItemCount = itemCount;
            FilteredOut = filteredOut;
            // Child rows start as an empty list, not null; ParentColumns is left unset and stays
            // null until assigned.
            ChildComponents = new List<ColumnData>();
        }
    }

    internal class ColumnSort
    {
        public ColumnSortOrder Order { get; set; }
        public bool Seperator { get; set; }
        public string ColumnKey { get; set; }

        /// <summary>
        /// All three values are stored as given; nothing is checked here.
        /// </summary>
        public ColumnSort(string columnKey, ColumnSortOrder order, bool seperator)
        {
            ColumnKey = columnKey;
            Order = order;
            Seperator = seperator;
        }
    }
}
