namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Types of prompts
    /// </summary>
    public enum ReportPromptType
    {
        /// <summary>
        /// Defines a prompt with no input control of its own
        /// </summary>
        Custom,

        /// <summary>
        /// Defines a combo box of display texts and values
        /// </summary>
        Select
    }
}
