/*
 * Shared display settings for project files: a PDM path tag, background colours for checked-in and
 * checked-out documents, and five file-type icons. ImageFromModelType maps a model type to an icon
 * by its position in Icons.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BatchProcess.Core
{
    class ProjectStoreHelper
    {
        public ProjectStoreHelper()
        {
        }

        public const string PDM_PATH_TAG = @":PDM:";

        //SolidWorks Document Checked In: light blue background
        public static Color PDM_CHECKIN_COLOR = Color.LightBlue;

        //SolidWorks Document Checked Out: light green background
        public static Color PDM_CHECKOUT_COLOR = Color.LightGreen;

        /// <summary>
        /// Order matters: drawing, part, assembly, external file, then unknown at index 4. Both
        /// ImageFromModelType and ProjectStoreFile.Path use index 4 as the fallback.
        /// </summary>
        public static List<Image> Icons= new List<Image> { LocalizedResources.drawing, LocalizedResources.part, LocalizedResources.assembly, LocalizedResources.ExternalFile, LocalizedResources.unknown };

        public static Image ImageFromModelType(ProjectFileType modelType)
        {
            switch (modelType)
            {
                case ProjectFileType.swDocDRAWING:
                    return Icons[0];
                case ProjectFileType.swDocPART:
                    return Icons[1];
                case ProjectFileType.swDocASSEMBLY:
                    return Icons[2];
                case ProjectFileType.swDocExternalFile:
                    return Icons[3];
                default:
                    return Icons[4];
            }
        }
    }
}
