namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Types of prompts
    /// </summary>
    public enum ReportPromptType
    {
        /// <summary>
        /// Defines a string input field
        /// </summary>
        ComboBoxInput
    }
}
