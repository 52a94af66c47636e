namespace BatchProcess.Jobs
{
    /// <summary>
    /// Defines the different operations for a replace file template job
    /// </summary>
    public enum ReplaceTemplateOperation
    {
        /// <summary>
        /// Sets the template on the drawing
        /// </summary>
        Set,

        /// <summary>
        /// Reloads the referenced template if the current template path points to a valid existing template file
        /// </summary>
        Reload,

        /// <summary>
        /// Replaces the drawing template using the given template path
        /// </summary>
        Replace
    }
}
