namespace BatchProcess.Core.Run
{
    /// <summary>
    /// The different types of verbose levels
    /// </summary>
    public enum VerboseLevel
    {
        /// <summary>
        /// Defines an Information level verbose message
        /// </summary>
        Information,

        /// <summary>
        /// Defines an Warning level verbose message
        /// </summary>
        Warning,

        /// <summary>
        /// Defines an Error level verbose message
        /// </summary>
        Error
    }
}
