namespace BatchProcess.Core.PDM
{
    /// <summary>
    /// Defines what type of PDM tree view tag we are using
    /// </summary>
    public enum PDMTagType
    {
        /// <summary>
        /// Defines a vault tab
        /// </summary>
        Vault,

        /// <summary>
        /// Defines a folder tab
        /// </summary>
        Folder,

        /// <summary>
        /// Defines a file tag
        /// </summary>
        File,

        /// <summary>
        /// Defines a file tag that is missing from the local computer (e.g. referenced file)
        /// </summary>
        MissingFile
    }

    /// <summary>
    /// Defines the different reference types for PDM references
    /// </summary>
    public enum PDMReferenceType
    {
        /// <summary>
        /// Child reference
        /// </summary>
        Child,

        /// <summary>
        /// PArent reference
        /// </summary>
        Parent
    }
}
