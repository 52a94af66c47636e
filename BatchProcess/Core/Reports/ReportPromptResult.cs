/*
 * Holds the answer given to one named prompt, with its value and any stated reason.
 */
using System;

namespace BatchProcess.Core.Reports
{
    internal class ReportPromptResult
    {
        public String Name { get; set; }
        public String Value { get; set; }
        public string Reason { get; set; }

        public ReportPromptResult(String name, String value, string reason)
        {
            Name = name;
            Value = value;
            Reason = reason;
        }
    }
}
