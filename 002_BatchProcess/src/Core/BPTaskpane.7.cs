using System;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Core
{
    public partial class BPTaskpane
    {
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
