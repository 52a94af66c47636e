/*
 * Adds an icon and a preview image, both marked as data members, to a RawProjectFile. The icon can
 * only change through the Path setter, which stores the path in the base class first and then
 * picks the icon from the model type.
 */
using System.Runtime.Serialization;
using System.Drawing;

namespace BatchProcess.Core
{
    [DataContract]
    public class ProjectStoreFile : RawProjectFile
    {
        /// <summary>
        /// Stays null until the overriding Path setter has run.
        /// </summary>
        Image mIcon;

        [DataMember]
        public Image Icon
        {
            get { return mIcon; }

            private set { mIcon = value; }
        }

        /// <summary>
        /// Has no logic of its own; it is set from outside and never derived from the path.
        /// </summary>
        [DataMember]
        public Image PreviewImage
        {
            get;
            set;
        }

        [DataMember]
        public override string Path
        {
            get { return base.Path; }
            // The icon is picked from mModelType after base.Path has run, so it follows the type
            // as it stands at that point. An external file gets Icons[3] and any other type
            // Icons[4], as ProjectStoreHelper.ImageFromModelType maps them.
            set
            {
                base.Path = value;

                // Keep these indexes in step with the order of ProjectStoreHelper.Icons.
                switch (mModelType)
                {
                    case ProjectFileType.swDocDRAWING:
                        mIcon = ProjectStoreHelper.Icons[0];
                        break;
                    case ProjectFileType.swDocPART:
                        mIcon = ProjectStoreHelper.Icons[1];
                        break;
                    case ProjectFileType.swDocASSEMBLY:
                        mIcon = ProjectStoreHelper.Icons[2];
                        break;
                    case ProjectFileType.swDocExternalFile:
                        mIcon = ProjectStoreHelper.Icons[3];
                        break;
                    default:
                        mIcon = ProjectStoreHelper.Icons[4];
                        break;
                }
            }
        }
        /// <summary>
        /// A bare path is treated as a non-PDM file that is not checked out, with PDM file ID 0.
        /// </summary>
        public ProjectStoreFile(string path)
            : this(false, false, 0, path)
        {
        }

        public ProjectStoreFile(bool isPDM, bool isCheckedOut, int pdmFileID, string path)
            : base(isPDM, isCheckedOut, pdmFileID, path)
        {
        }


    }
}
