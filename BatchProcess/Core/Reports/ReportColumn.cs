/*
 * Holds the settings of one report column: its key, title, XML value and blank-value definitions,
 * grouping, mode and visibility.
 */
using System;
using System.Xml.Linq;

namespace BatchProcess.Core.Reports
{
    internal class ReportColumn
    {
        public String ColumnKey { get; set; }
        public String Title { get; set; }
        public XElement ValueElement { get; set; }
        public Boolean Group { get; set; }
        public XElement BlankValueElement { get; set; }
        public ReportColumnMode Mode { get; set; }
        public bool Hidden { get; set; }

        /// <summary>
        /// Values are stored exactly as passed and none are validated, so null elements are
        /// accepted.
        /// </summary>
        public ReportColumn(String columnKey, String title, XElement valueElement, Boolean group, XElement blankValue, ReportColumnMode mode, Boolean hidden)
        {
            ColumnKey = columnKey;
            Title = title;
            ValueElement = valueElement;
            Group = group;
            BlankValueElement = blankValue;
            Mode = mode;
            Hidden = hidden;
        }
    }
}
