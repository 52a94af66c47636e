using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BatchProcess.Core.Settings;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Core
{
    public partial class BPTaskpane
    {
        #region Folders & Formats

        /// <summary>
        /// The folder the embedded report templates, styles and assets are extracted to
        /// </summary>
        internal static readonly string EXTERNAL_REPORT_TEMPLATE_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BatchProcess", "Reports");

        /// <summary>
        /// The temporary folder external files are staged in while they are imported
        /// </summary>
        internal static readonly string TEMP_EXTERNAL_FILE_FOLDER = Path.Combine(Path.GetTempPath(), "BatchProcess", "ExternalFiles");

        /// <summary>
        /// The native SOLIDWORKS extensions (with the leading dot)
        /// </summary>
        internal static readonly string[] SOLIDWORKS_EXTENSIONS = SettingsSchema.SOLIDWORKS_EXTENSIONS;

        /// <summary>
        /// Pattern matching the extension of an external (non SOLIDWORKS) format
        /// </summary>
        internal static readonly string EXTERNAL_FORMATS = "^(" + string.Join("|", SettingsSchema.EXTERNAL_EXTENSIONS.Select(Regex.Escape)) + ")$";

        #endregion

        #region SolidWorks Event Setup

        /// <summary>
        /// The document whose events are attached (ReleaseHandles does not detach them)
        /// </summary>
        private ModelDoc2 mEventModel;

        /// <summary>
        /// Attaches the SolidWorks application events and picks up the active document
        /// </summary>
        private void SetupEventHandlers()
        {
            if (SolidWorksInstance == null)
                return;

            SolidWorksInstance.FileOpenPreNotify += MSolidWorks_FileOpenPreNotify;
            SolidWorksInstance.FileOpenPostNotify += MSolidWorks_FileOpenPostNotify;
            SolidWorksInstance.ActiveModelDocChangeNotify += MSolidWorks_ActiveModelDocChangeNotify;

            ReloadSolidWorksHandles();
        }

        /// <summary>
        /// Moves the document events from the previous document to the current one
        /// </summary>
        private void SetupModelEventHandlers()
        {
            AttachModelEventHandlers(mEventModel, false);
            mEventModel = CurrentModel;
            AttachModelEventHandlers(mEventModel, true);
        }

        private void AttachModelEventHandlers(ModelDoc2 model, bool attach)
        {
            if (model is AssemblyDoc assembly)
            {
                if (attach)
                {
                    assembly.ActiveConfigChangePostNotify += MSWAssembly_ActiveConfigChangePostNotify;
                    assembly.DestroyNotify += MSWAssembly_DestroyNotify;
                    assembly.FileSavePostNotify += MSWAssembly_FileSavePostNotify;
                }
                else
                {
                    assembly.ActiveConfigChangePostNotify -= MSWAssembly_ActiveConfigChangePostNotify;
                    assembly.DestroyNotify -= MSWAssembly_DestroyNotify;
                    assembly.FileSavePostNotify -= MSWAssembly_FileSavePostNotify;
                }
            }
            else if (model is PartDoc part)
            {
                if (attach)
                {
                    part.DestroyNotify += MSWPart_DestroyNotify;
                    part.FileSavePostNotify += MSWPart_FileSavePostNotify;
                }
                else
                {
                    part.DestroyNotify -= MSWPart_DestroyNotify;
                    part.FileSavePostNotify -= MSWPart_FileSavePostNotify;
                }
            }
            else if (model is DrawingDoc drawing)
            {
                if (attach)
                {
                    drawing.DestroyNotify += MSWDrawing_DestroyNotify;
                    drawing.FileSavePostNotify += MSWDrawing_FileSavePostNotify;
                }
                else
                {
                    drawing.DestroyNotify -= MSWDrawing_DestroyNotify;
                    drawing.FileSavePostNotify -= MSWDrawing_FileSavePostNotify;
                }
            }
        }

        #endregion

        #region Controller

        /// <summary>
        /// True if a controller answers on the local agent port (6001)
        /// </summary>
        private static bool IsControllerListening()
        {
            try
            {
                using (var client = new System.Net.Sockets.TcpClient())
                {
                    client.Connect("127.0.0.1", 6001);
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        #endregion

        #region Quick Tasks

        /// <summary>
        /// Opens the selected files in SolidWorks so their custom properties can be edited there
        /// </summary>
        private void QuickCustomProperties()
        {
            foreach (var projectItem in ProjectManager.SelectedProjectItems)
                OpenDocumentInSolidWorks(projectItem.Path, false);
        }

        /// <summary>
        /// Adds the files the selected files reference to the project list
        /// </summary>
        private void QuickFileReferencer()
        {
            AddSelectedModelReferences(true, true);
        }

        #endregion
    }
}
