using System.Xml.Linq;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines a result of a filter.
    /// </summary>
    public class ReportFilterResult
    {
        /// <summary>
        /// The filter result resolution mode.
        /// </summary>
        public ReportFilterResultMode Mode { get; set; }
        /// <summary>
        /// The filter result value compared against the filter input value.
        /// </summary>
        public XElement Value { get; set; }

        /// <summary>
        /// Pairs a comparison mode with the XML element whose resolved value is compared against
        /// the filter input.
        /// </summary>
        public ReportFilterResult(ReportFilterResultMode mode, XElement value)
        {
            Mode = mode; 
            Value = value;
        }
    }
}
