using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace BatchProcess.Core
{
    /// <summary>
    /// Common Constant values used throughout the program
    /// </summary>
    public static class Constants
    {
        #region Constants

        /// <summary>
        /// Return value in a messagebox to signify an OK button was pressed
        /// </summary>
        public const int OK = 0;

        /// <summary>
        /// Windows Message ContextMenu ID
        /// </summary>
        public const int WM_CONTEXTMENU = 0x7B;

        /// <summary>
        /// The BatchProcess Add-In's ClassID value
        /// </summary>
        public const string SWBATCHPROCESSAPP_CLASS_ID = "9ECAC6E4-A4C6-4F20-B7AE-4347BEF466D1";

        /// <summary>
        /// The BatchProcess Add-In's ProgID value
        /// </summary>
        public const string SWBATCHPROCESSAPP_PROG_ID = "BelnoTra.BatchProcess.2";
        
        /// <summary>
        /// Task Pane ClassID. This ID is used in the .reg file (GUID without braces).
        /// </summary>
        public const string SWBATCHPROCESSTASKPANE_CLASS_ID = "CC82D634-1BB7-47d3-BAD2-295F9D407A01";

        /// <summary>
        /// The BatchProcess TaskPane ProgID value
        /// </summary>
        public const string SWBATCHPROCESSTASKPANE_PROG_ID = "BelnoTra.BatchProcess.2.Taskpane";

        /// <summary>
        /// The BatchProcess ImageControl ClassID value
        /// </summary>
        public const string IMAGECONTROL_CLASS_ID = "88519176-E12A-4594-9577-162960013C3A";

        /// <summary>
        /// The BatchProcess ImageControl ProgID value
        /// </summary>
        public const string IMAGECONTROL_PROG_ID = "BelnoTra.BatchProcess.2.ImageControl";

        /// <summary>
        /// Taskpane Title 
        /// </summary>
        public const string SWBATCHPROCESSTASKPANE_TITLE = "BatchProcess";

        /// <summary>
        /// Open Job Item Special Case
        /// </summary>
        public const string JOBITEM_SPECIAL_OPEN = "9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A";

        /// <summary>
        /// Close Job Item Special Case
        /// </summary>
        public const string JOBITEM_SPECIAL_CLOSE = "84B6E110-0969-4989-80C2-0F91C2384E86";

        /// <summary>
        /// Save Job Item Special Case
        /// </summary>
        public const string JOBITEM_SPECIAL_SAVE = "B5C92369-64E7-4187-9F00-DEB0B0118ACA";

        /// <summary>
        /// The registry string where we will store BatchProcess keys
        /// </summary>
        public const string SWBATCHPROCESS_REGISTRYKEY = "Software\\BatchProcess\\";

        #endregion
    }
}
