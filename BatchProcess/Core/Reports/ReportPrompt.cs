/*
 * Describes one input prompt of a report: its texts, input type and values, whether it is shown on
 * save or print, whether the last answer is remembered and a reason is requested, and its item
 * limits.
 */
using System;

namespace BatchProcess.Core.Reports
{
    internal class ReportPrompt
    {
        public String Name { get; set; }
        public String Title { get; set; }
        public String Description { get; set; }
        public Boolean RememberLast { get; set; }
        public String InputTitle { get; set; }
        public ReportPromptType Type { get; set; }
        /// <summary>
        /// Typed as object, so any kind of value set can be stored here and callers must cast it.
        /// </summary>
        public object InputValues { get; set; }
        public bool PromptOnSave { get; set; }
        public bool PromptOnPrint { get; set; }
        public bool ShowReasonForChange { get; set; }
        public int PreviousItemLimit { get; set; }
        public int NextItemLimit { get; set; }

        /// <summary>
        /// Argument order differs from property order: values maps to InputValues, and
        /// showReasonForChange comes last, after the two limits.
        /// </summary>
        public ReportPrompt(String name, String title, String description, Boolean rememberLast, String inputTitle, ReportPromptType type, object values, bool promptOnSave, bool promptOnPrint, int previousItemLimit, int nextItemLimit, bool showReasonForChange)
        {
            Name = name;
            Title = title;
            Description = description;
            RememberLast = rememberLast;
            InputTitle = inputTitle;
            Type = type;
            InputValues = values;
            PromptOnSave = promptOnSave;
            PromptOnPrint = promptOnPrint;
            PreviousItemLimit = previousItemLimit;
            NextItemLimit = nextItemLimit;
            ShowReasonForChange = showReasonForChange;
        }
    }
}
