/*
 * Evaluates one template expression for the component and compares it with a list of expected
 * values to decide whether the component is dropped from a report. Each entry in the list carries
 * its own comparison mode. The results mode sets how many entries must succeed: any, all or none.
 * The combined outcome means "listed", and the white or black type then decides whether listed
 * components are kept or dropped.
 */
using BatchProcess.Support.Text;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// A generic filter that can produce White or Black lists on any arbitrary single-value XML element.
    /// </summary>
    internal class ValueFilter : IReportFilter
    {
        private readonly FilterType mType;
        private readonly List<ReportFilterResult> mResults;
        private readonly XElement mInputValue;
        private readonly FilterResultsMode mResultsMode;
        private readonly bool mTrimWhitespaceFromValue;
        private readonly bool mIgnoreCase;

        public ValueFilter(FilterType type,
                           XElement inputValue,
                           bool trimWhitespace,
                           List<ReportFilterResult> results,
                           FilterResultsMode resultsMode,
                           bool ignoreCase)
        {
            mType = type;
            mInputValue = inputValue;
            mResults = results;
            mResultsMode = resultsMode;
            mIgnoreCase = ignoreCase;
            mTrimWhitespaceFromValue = trimWhitespace;
        }

        #region IReportFilter Implementation
        public bool IsFilteredOut(ReportTemplate template, ComponentObject component, bool topLevel)
        {
            bool result = false;  
            bool allMatched = true;     //white & in all = explicit; black & in all = implicit
            bool noneMatched = true; //white & in none = implicit; black & in none = explicit
          
            // The input and every compared value are resolved through the template with the same
            // topLevel flag, but only the input is trimmed.
            string inputValue = template.GetValue(mInputValue, topLevel);
            if (mTrimWhitespaceFromValue)
                inputValue = inputValue.Trim();

            foreach (var res in mResults)
            {
                var otherValue = template.GetValue(res.Value, topLevel);
                bool matchesAllAny = false;

                // Includes and Excludes test whether the input contains the compared value as a
                // substring, so the input "Bolt M6" includes "m6" when case is ignored.
                switch (res.Mode)
                {
                    case ReportFilterResultMode.Match:
                        matchesAllAny = String.Equals(inputValue, otherValue, mIgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
                        break;
                    case ReportFilterResultMode.NoMatch:
                        matchesAllAny = !String.Equals(inputValue, otherValue, mIgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture);
                        break;
                    case ReportFilterResultMode.Includes:
                        matchesAllAny = mIgnoreCase ? TextHelper.ContainsCaseInsensitive(inputValue, otherValue) : inputValue.Contains(otherValue);
                        break;
                    case ReportFilterResultMode.Excludes:
                        matchesAllAny = !(mIgnoreCase ? TextHelper.ContainsCaseInsensitive(inputValue, otherValue) : inputValue.Contains(otherValue));
                        break;
                }

                // Each results mode stops at the first entry that settles it: a success for Any, a
                // failure for All, a success for None.
                if (mResultsMode == FilterResultsMode.Any && matchesAllAny)
                {
                    result = true;
                    break;
                }

                if (mResultsMode == FilterResultsMode.All && !matchesAllAny)
                {
                    allMatched = false;
                    break;
                }

                if (mResultsMode == FilterResultsMode.None && matchesAllAny)                
                {
                    noneMatched = false;
                    break;
                }
            }

            // With an empty results list, Any stays false, while All and None both count as
            // listed.
            if (mResultsMode == FilterResultsMode.All && allMatched)
                result = true;
            else if (mResultsMode == FilterResultsMode.None && noneMatched)
                result = true;

            // A white filter keeps listed components and drops the others, and a black filter does
            // the reverse. For "Bolt M6" under Any with one Includes entry "m6", white returns
            // false and black returns true.
            if (mType == FilterType.Black)
                result = !result;

            return !result;
        } 
        #endregion
    }
}
