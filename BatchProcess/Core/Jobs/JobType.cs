namespace BatchProcess.Core.Jobs
{
    /// <summary>
    /// Defines the different types of jobs
    /// </summary>
    public enum JobType
    {
        /// <summary>
        /// None is the default value, 0, so a JobType that was never set reads as None. Inserting
        /// or reordering members shifts the numbers of every member after it.
        /// </summary>
        None,

        /// <summary>
        /// Defines a print job
        /// </summary>
        PrintJobs,

        /// <summary>
        /// Defines a properties job
        /// </summary>
        CustomPropertyJobs,

        /// <summary>
        /// Defines a save As job
        /// </summary>
        SaveModelJobs,

        /// <summary>
        /// Defines a save As job
        /// </summary>
        SaveDrawingJobs,

        /// <summary>
        /// Defines a file import job
        /// </summary>
        ImportFileJobs,

        /// <summary>
        /// Defines a file info job
        /// </summary>
        FileInfoJobs,

        /// <summary>
        /// Defines a replace template job
        /// </summary>
        ReplaceTemplateJobs,

        /// <summary>
        /// Defines a macro job
        /// </summary>
        MacroJobs,

        /// <summary>
        /// Defines a download job
        /// </summary>
        DownloadJobs
    }
}
