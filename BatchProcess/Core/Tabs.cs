namespace BatchProcess.Core
{
    /// <summary>
    /// The BatchProcess tabs
    /// </summary>
    enum EBPTab
    {
        /// <summary>
        /// The BatchProcess project tab
        /// </summary>
        Project,

        /// <summary>
        /// The BatchProcess job tab
        /// </summary>
        Job,

        /// <summary>
        /// The BatchProcess review tab
        /// </summary>
        Review 
    };

    /// <summary>
    /// The different types of special jobs
    /// </summary>
    enum ESpecialJob
    {
        /// <summary>
        /// Open a model
        /// </summary>
        Open,

        /// <summary>
        /// Save the current model
        /// </summary>
        Save,

        /// <summary>
        /// Close the current model
        /// </summary>
        Close
    };
}
