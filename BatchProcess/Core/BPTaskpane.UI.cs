using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;

using BatchProcess.Core.Jobs;
using BatchProcess.Jobs;
using BatchProcess.Support;
using BatchProcess.Core;
using BatchProcess.Core.Support;
using BatchProcess.Core.PDM;

using BatchProcess.CustomControls;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace BatchProcess.Core
{
    // UI:
    // General (shared logic behind the UI sections of the taskpane)

    public partial class BPTaskpane : System.Windows.Forms.UserControl, IBatchProcessTaskpane
    {
        private void SynchronizeUI()
        {
            try
            {
                switch (CurrentTab)
                {
                    case EBPTab.Project:

                        if (IsAutoReferenceListMode && CurrentTab == EBPTab.Project)
                        {
                            FillProjectListWithReferences();
                        }
                        break;

                    case EBPTab.Job:
                        break;

                    case EBPTab.Review:
                        break;
                }
                // Statusbar.
                statusProject.Text = string.Format(LocalizedResources.ProjectStatusBar, ProjectManager.ProjectName);
                statusProject.ToolTipText = ProjectManager.ProjectDescription;
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void SynchronizeProjectListSensitiveUI()
        {
            //Set to false
            toolOpenFile.Enabled = toolOpenDrawing.Enabled = toolOpenFolder.Enabled = toolPreview.Enabled = toolPrint.Enabled = toolDeleteFromList.Enabled = toolAddRef.Enabled = toolAddDrawings.Enabled = toolPDMCheckout.Enabled = false;
            toolPDMCheckin.Enabled = bQuickToolsAssemblyReporter.Enabled = false;
            bQuickRunMacro.Enabled = false;

            //If nothing selected then exit straight away
            if (ProjectManager.SelectedProjectItem == null)
                return;

            //There is a project selected
            toolDeleteFromList.Enabled = true;

            var selectedItems = ProjectManager.SelectedProjectItems;
            // Only the first selected item decides the open, preview, drawing and folder buttons;
            // the rest of the selection only counts towards printing and vault actions.
            var selectedItem = selectedItems[0];

            // True if only one item selected.
            bool oneItem = (selectedItems.Count == 1);

            // Is there a model file for this item?
            bool preview = File.Exists(selectedItem.Path);

            // Is there a drawing file for this item?
            bool drawingExists = File.Exists(selectedItem.Path.Substring(0, selectedItem.Path.Length - 3) + "drw");

            // At least one of these need to be true to print.
            bool print = preview;

            // Printing is enabled if any selected item exists on disk, not just the first one. The
            // loop stops changing anything once print is true.
            foreach (var item in selectedItems)
            {
                if (!print)
                {
                    if (File.Exists(item.Path))
                        print = true;
                }
            }

            // User can only use PDM actions if user is logged in
            bool isPDMOkay = mVault.Vault != null && mVault.Vault.IsLoggedIn;

            // User can only use PDM actions if all files selected are PDM files
            if (isPDMOkay)
            {
                // Check-in and check-out stay enabled only when every selected item is a vault
                // file; one local file in the selection disables both.
                foreach (var item in selectedItems)
                {
                    if (!item.IsPDM)
                    {
                        isPDMOkay = false;
                        break;
                    }
                }
            }

            if (oneItem)
            {
                // Look to see if SolidWorks is open.
                if (SolidWorksInstance != null)
                {
                    // We need a file (either local file or PDM file).
                    if (preview || selectedItem.IsPDM)
                        toolOpenFile.Enabled = true;

                    // We need a local path to the model.
                    if (preview)
                    {
                        toolPreview.Enabled = true;

                        if (selectedItem.ModelType == ProjectFileType.swDocASSEMBLY)
                            bQuickToolsAssemblyReporter.Enabled = true;
                    }

                    // A non-short-circuit '&' is used, so both sides are evaluated; with two bools
                    // the result matches '&&'. The drawing button is only offered when the
                    // selected item is not itself a drawing and a matching drawing file exists.
                    if (!(selectedItem.ModelType == ProjectFileType.swDocDRAWING) & drawingExists)
                        toolOpenDrawing.Enabled = true;
                }

                // The folder button only needs the directory, so it can be enabled even when the
                // model file itself is missing.
                if (System.IO.Directory.Exists(selectedItem.Directory))
                    toolOpenFolder.Enabled = true;

                toolDeleteFromList.Enabled = true;
            }

            // Check-in and check-out are set for any selection size, unlike the single-item
            // buttons above.
            toolPDMCheckin.Enabled = toolPDMCheckout.Enabled = isPDMOkay;

            if (print)
            {
                //If SolidWorks is open...
                if (SolidWorksInstance != null)
                {
                    // Macro, print and add-reference buttons need a running SolidWorks session in
                    // addition to at least one file on disk.
                    bQuickRunMacro.Enabled = true;
                    toolPrint.Enabled = true;
                    toolAddRef.Enabled = true;
                    toolAddDrawings.Enabled = true;
                }

                toolDeleteFromList.Enabled = true;
            }
        }
        #region SolidWorks

        /// <summary>
        /// Opens the given path model in SolidWorks.
        /// </summary>
        /// <param name="componentPath">Path to the model to open.</param>
        /// <param name="quickView">If true, open the model in quick view mode for speed.</param>
        public bool OpenDocumentInSolidWorks(string componentPath
            , bool quickView)
        {
            // Do not open it if it does not exist.
            if (!System.IO.File.Exists(componentPath))
                return false;

            // Reset it.
            LastFileWasAlreadyOpen = false;

            //Create some variables
            int retVal = 0;
            int warnings = 0;
            ModelDoc2 swComp = null;

            // Check if the desired document is already open.
            EnumDocuments2 swDocs = SolidWorksInstance.EnumDocuments2();

            if (swDocs != null)
            {
                ModelDoc2 swModelDoc = null;
                int fetched = 0;

                swDocs.Reset();

                // Walks the open documents one at a time until Next returns no document. Each
                // document is released as soon as it has been checked, so no COM reference is kept
                // past this loop.
                do
                {
                    swModelDoc = null;
                    swDocs.Next(1, out swModelDoc, ref fetched);

                    if (swModelDoc != null)
                    {
                        if (swModelDoc.Visible)
                        {
                            if (String.Equals(swModelDoc.GetPathName(), componentPath, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // An already open, visible copy of the same path (compared
                                // case-insensitively) is only brought to front here; the open call
                                // further down still runs.
                                SolidWorksInstance.IActivateDoc3(System.IO.Path.GetFileName(componentPath), false, ref retVal);
                                ComObjects.Release(swModelDoc);
                                break;
                            }
                        }

                        // Documents that do not match, and hidden ones, are released here as well,
                        // so every fetched document is released exactly once.
                        ComObjects.Release(swModelDoc);
                    }
                }
                while (swModelDoc != null);

                ComObjects.Release(swDocs);
            }

            // If document we want to open is already open, exit.
            if (CurrentModel != null && string.Equals(mSWModelPath, componentPath, StringComparison.InvariantCultureIgnoreCase))
            {
                LastFileWasAlreadyOpen = true;
                return true;
            }

            // Set the working directory to the model we are currently editing,
            // this is so that when we open another model that only looks
            // it up by name in the working directory, that it looks in
            // the same working directory as this model.

            // NOTE: We do not set the working directory anywhere else,
            //       so that it is reset back to this (the previously selected directory)
            //       so that if they import a model again, it will have the same working
            //       directory as the prior root model.

            SolidWorksInstance.SetCurrentWorkingDirectory(System.IO.Path.GetDirectoryName(componentPath));

            //All good, open the model in SolidWorks
            if (mIntegration.SolidWorksVersionMajor >= 16)
            {
                DocumentSpecification spec = SolidWorksInstance.GetOpenDocSpec(componentPath);

                spec.LightWeight = false;
                spec.UseLightWeightDefault = false;
                spec.ViewOnly = quickView;

                swComp = (ModelDoc2)SolidWorksInstance.OpenDoc7(spec);
            }
            else
            {
                swOpenDocOptions_e openOption = swOpenDocOptions_e.swOpenDocOptions_Silent | swOpenDocOptions_e.swOpenDocOptions_AutoMissingConfig | swOpenDocOptions_e.swOpenDocOptions_OverrideDefaultLoadLightweight;

                if (quickView)
                    openOption = openOption | swOpenDocOptions_e.swOpenDocOptions_ViewOnly;

                // The document type is worked out from the file extension because OpenDoc6 needs
                // it passed explicitly.
                swComp = (ModelDoc2)SolidWorksInstance.OpenDoc6(componentPath, (int)SolidWorksHelpers.GetSolidWorksTypeFromPath(componentPath), (int)openOption, "", ref retVal, ref warnings);
            }

            // Activates the document by file name only, without its folder. If two open documents
            // share a file name, the first match may be activated.
            SolidWorksInstance.IActivateDoc3(System.IO.Path.GetFileName(componentPath), false, ref retVal);

            // A null result still counts as success when the activation reported no error, which
            // covers documents that were already open.
            return swComp != null || (retVal == 0);
        }

        public void CloseDocument()
        {
            CloseDocument(false);
        }

        /// <summary>
        /// With closeIfWasOpen false, a document the user already had open before
        /// OpenDocumentInSolidWorks is left open. Any failure while closing is swallowed.
        /// </summary>
        public void CloseDocument(bool closeIfWasOpen)
        {
            try
            {
                if (closeIfWasOpen || LastFileWasAlreadyOpen == false)
                {
                    SolidWorksInstance.CloseDoc(mSWModelPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false instead of throwing when there is no current model or the save call fails.
        /// </summary>
        public bool SaveDocument()
        {
            try
            {
                int errors = 0;
                int warnings = 0;

                return CurrentModel.Save3((int)swSaveAsOptions_e.swSaveAsOptions_Silent, ref errors, ref warnings);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// FeatureByName can return null while the model is being reloaded, so the selection is
        /// skipped in that case; the window is redrawn either way.
        /// </summary>
        private void SelectSolidWorksView(string viewName)
        {
            //The call to select could be null if we are closing and
            //reloading the model from disk in another thread.
            //mSWModel may have a reference but the call will return null.

            //Select it by name
            Feature feat = mSWDrawing.FeatureByName(viewName);

            //Select if it is not null.
            if (feat != null)
            {
                feat.Select2(false, 0);
            }

            CurrentModel.WindowRedraw();
        }
        #endregion

        /// <summary>
        /// The handler is detached while the box is set from code, so loading a state does not
        /// write it back to the job store as if the user had changed it.
        /// </summary>
        public void UpdateJobSaveFileState(bool saveChecked)
        {
            cbSaveFilesBeforeClose.CheckedChanged -= (new EventHandler(this.CbSaveFilesBeforeClose_CheckedChanged));
            cbSaveFilesBeforeClose.Checked = saveChecked;
            cbSaveFilesBeforeClose.CheckedChanged += new EventHandler(this.CbSaveFilesBeforeClose_CheckedChanged);
        }

        /// <summary>
        /// Brings up the error Dialog with the generic BatchProcess.Core as the source
        /// </summary>
        public void OnException(Exception ex)
        {
            OnException("BatchProcess.Core", ex);
        }

        /// <summary>
        /// Brings up the error dialog with the given source specific to a plugin
        /// </summary>
        public void OnException(string source, Exception ex)
        {
            // The report is saved to disk before the dialog opens, because the dialog is given the
            // file path rather than the report object.
            string xmlPath = BatchProcess.Core.Support.ExceptionHandling.GetExceptionReportPath(source, ex);

            BatchProcess.Core.Support.ExceptionReport report = new Support.ExceptionReport(ex);

            report.AddCustomEntry("Application Name", this.Name);
            report.AddCustomEntry("Application Version", this.ProductVersion);

            // OpenSubKey returns null when the key is absent; in that case the report is passed a
            // null key.
            report.IncludeRegistryKey("BP HKLM", Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\BelnoTra\BatchProcess2"), null);
            report.IncludeRegistryKey("BP HKCU", Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\BelnoTra\BatchProcess2"), null);

            // Creates the report folder first, because Save would fail if the folder did not exist
            // yet.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(xmlPath));

            report.Save(xmlPath);

            // Open the exception dialog (so the user can prepare the email
            // and send)
            BatchProcess.Core.Support.ExceptionHandlerDialog dialog = new Support.ExceptionHandlerDialog(xmlPath);
            dialog.ShowDialog();
        }

        #region COM/Interop
        /// <summary>
        /// Plain references are dropped first and the COM wrappers are released afterwards;
        /// CurrentModel is released last and fully, with FinalReleaseComObject, so no runtime
        /// wrapper count keeps the document alive.
        /// </summary>
        private void ReleaseHandles()
        {
            CurrentAssembly = null;

            mSWPart = null;
            mSWDrawing = null;

            if (CurrentModelExtension != null)
            {
                ComObjects.Release(CurrentModelExtension);
                CurrentModelExtension = null;
            }

            if (mSWModelComponent != null)
            {
                ComObjects.Release(mSWModelComponent);
                mSWModelComponent = null;
            }

            if (mSWModelActiveConfig != null)
            {
                ComObjects.Release(mSWModelActiveConfig);
                mSWModelActiveConfig = null;
            }

            if (mSWSelectionManager != null)
            {
                ComObjects.Release(mSWSelectionManager);
                mSWSelectionManager = null;
            }

            if (CurrentModel != null)
            {
                ComObjects.FinalRelease(CurrentModel);
                CurrentModel = null;
            }
        }

        /// <summary>
        /// Suppressing the context menu message here stops a Windows context menu from appearing
        /// over the taskpane.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == Constants.WM_CONTEXTMENU)
                {
                    // Ignore the context menu message.
                    m.Result = IntPtr.Zero;
                    return;
                }
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }
        #endregion


        private void BProjectNew_Click(object sender, EventArgs e)
        {
            try
            {
                this.NewProject();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BProjectOpen_Click(object sender, EventArgs e)
        {
            try
            {
                this.OpenProject();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BProjectSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveProject();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BSettings_Click(object sender, EventArgs e)
        {
            try
            {
                this.SettingsOpen();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void CbReferenceMode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.ReferenceModeChanged();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BImportFile_Click(object sender, EventArgs e)
        {
            try
            {
                this.ImportFile();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BImportExternalFormats_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu is shown one pixel up and left of the cursor, so the cursor lands
                // inside the menu.
                ExternalFilesContextMenuStrip.Show(new Point(MousePosition.X - 1, MousePosition.Y - 1));
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void FileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ImportExternalFile();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void FolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ImportExternalFolder();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BImportPDM_Click(object sender, EventArgs e)
        {
            try
            {
                this.ImportPDM();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BImportFolder_Click(object sender, EventArgs e)
        {
            try
            {
                this.ImportFolder();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BImportModel_Click(object sender, EventArgs e)
        {
            try
            {
                this.ImportModel();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BImportRecent_Click(object sender, EventArgs e)
        {
            try
            {
                this.ImportRecent();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BQuickCustomProperties_Click(object sender, EventArgs e)
        {
            try
            {
                this.QuickCustomProperties();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BQuickRunMacro_Click(object sender, EventArgs e)
        {
            try
            {
                this.QuickMacro();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BQuickToolsAssemblyReporter_Click(object sender, EventArgs e)
        {
            try
            {
                AssemblyReport();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BQuickFileReferencer_Click(object sender, EventArgs e)
        {
            try
            {
                this.QuickFileReferencer();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BCreateJob_Click(object sender, EventArgs e)
        {
            try
            {
                SelectTab(EBPTab.Job);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void DgvProjectList_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (SolidWorksInstance == null)
                    return;

                // Pending messages are pumped before the selection is read.
                Application.DoEvents();

                var projectStoreFile = ProjectManager.SelectedProjectItem;

                //Should not happen but will now its there
                if (projectStoreFile == null)
                    return;

                //If this is a PDM file then check it out first.
                if (projectStoreFile.IsPDM
                    && !PDMHelpers.IsCheckedOutBy(mVault.FileFromID(projectStoreFile.PDMFileID).EPDMFile, mVault.User))
                {
                    if (System.Windows.Forms.MessageBox.Show(LocalizedResources.PDMCheckoutFileForOpen, LocalizedResources.PDMVault,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        string localPath = mVault.Checkout(projectStoreFile, true);

                        // An empty or null path means the checkout did not produce a local copy,
                        // so the row colour is left unchanged.
                        if (localPath != null && localPath != string.Empty)
                            ProjectManager.ChangeItemColor(projectStoreFile, ProjectStoreHelper.PDM_CHECKOUT_COLOR);
                    }
                }

                // Open the item in SolidWorks
                if (projectStoreFile.Path != null && File.Exists(projectStoreFile.Path))
                    OpenDocumentInSolidWorks(projectStoreFile.Path, false);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void SelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectList.SelectAll();
        }

        private void SelectDrawingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in ProjectManager.ProjectFiles)
                ProjectManager.ProjectFileRow(item).Selected = (item.ModelType == ProjectFileType.swDocDRAWING);
        }

        private void SelectPartsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in ProjectManager.ProjectFiles)
                ProjectManager.ProjectFileRow(item).Selected = (item.ModelType == ProjectFileType.swDocPART);
        }

        private void SelectAssembliesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in ProjectManager.ProjectFiles)
                ProjectManager.ProjectFileRow(item).Selected = (item.ModelType == ProjectFileType.swDocASSEMBLY);
        }

        private void DeleteSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolDeleteFromList_Click(null, null);
        }

        private void ProjectListContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            selectAllToolStripMenuItem.Enabled = selectPartsToolStripMenuItem.Enabled = selectDrawingsToolStripMenuItem.Enabled = selectAssembliesToolStripMenuItem.Enabled = deleteSelectedToolStripMenuItem.Enabled = (ProjectManager.ProjectFiles.Length > 0);
        }

        private void ProjectList_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                SynchronizeProjectListSensitiveUI();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                DgvProjectList_DoubleClick(null, null);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolOpenDrawing_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the grid's first selected row, not ProjectManager's selection, and opens
                // its drawing path. OpenDocumentInSolidWorks returns false if the drawing does not
                // exist.
                OpenDocumentInSolidWorks(((ProjectStoreFile)ProjectList.SelectedRows[0].Tag).DrawingPath, false);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // explorer "/select," highlights the file itself; if the file is gone, the
                // containing directory is opened instead.
                if (System.IO.File.Exists(ProjectManager.SelectedProjectItem.Path))
                    System.Diagnostics.Process.Start("explorer", "/select," + ProjectManager.SelectedProjectItem.Path);
                else
                    System.Diagnostics.Process.Start("explorer", "/e," + ProjectManager.SelectedProjectItem.Directory);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolPreview_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                var projectItem = ProjectManager.SelectedProjectItem;

                if (projectItem == null)
                    return;

                string projectItemPath = projectItem.Path;

                // Get PDM preview image or regular preview image. The PreviewImage
                // is cached anyway, so no slow down here if it already exists).
                if (ProjectManager.TryGetPreviewImage(projectItem))
                {
                    previewPictureBox.Image = projectItem.PreviewImage;
                    previewPictureBox.Visible = true;
                    previewPictureBox.BringToFront();
                }
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolPreview_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Remove preview image.
                previewPictureBox.Image = null;
                previewPictureBox.Visible = false;
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolDeleteFromList_Click(object sender, EventArgs e)
        {
            try
            {
                // Deleting rows by hand leaves automatic reference mode, so the list is not
                // refilled from the open model.
                if (IsAutoReferenceListMode)
                    cbReferenceMode.Checked = false;

                // 1. Stop listening to selection changes.
                ProjectList.SelectionChanged -= ProjectList_SelectionChanged;

                // 2. Remove project items.
                ProjectManager.RemoveSelected();

                // 3. Prepare event listening again.
                ProjectList.SelectionChanged += ProjectList_SelectionChanged;

                // 4. Manually force selection changes to take place.
                ProjectList_SelectionChanged(null, null);

                // 5. Update UI sensitive to project list selections.
                SynchronizeProjectListSensitiveUI();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Get the default printer name for user to use for later
                string defaultPrinterName = null;

                // If no default printer can be read, the name stays null and it is passed on to
                // PrintOut2 as null.
                try
                {
                    var printerSettings = new System.Drawing.Printing.PrinterSettings();
                    defaultPrinterName = printerSettings.PrinterName;
                }
                catch
                {
                }

                // Print all files
                foreach (ProjectStoreFile item in ProjectManager.SelectedProjectItems)
                {
                    //Record the current model (if any) so that we can set it back again once we are done, this stops SolidWorks randomly
                    //changing the window for the user without them intending for it to change.
                    ModelDoc2 windowModel = CurrentModel;

                    // If item is PDM, check it out.
                    if (item.IsPDM && mVault.Vault != null)
                        mVault.Checkout(item, false);

                    // Check if model open
                    if (!OpenDocumentInSolidWorks(item.Path, false))
                        continue;

                    //Make sure the file is using the correct outputimage settings

                    //Backup the current UsePageSetup option so we can put it back when done
                    int currentUsePageSetupstatus = CurrentModelExtension.UsePageSetup;

                    // The page setup mode is switched here and restored once the model or drawing
                    // has been printed.
                    CurrentModelExtension.UsePageSetup = (int)swPageSetupInUse_e.swPageSetupInUse_DrawingSheet;

                    //Make sure the sheet is scaled to fit the page
                    var pageSetup = (PageSetup)CurrentModel.PageSetup;
                    pageSetup.ScaleToFit = true;

                    //If it is a drawing then print the entire drawing no
                    //matter (as API does not support page range)
                    if (mSWDrawing == null)
                    {
                        // Print the default view.
                        int[] pageRange = new int[] { 1, 1 };

                        CurrentModelExtension.PrintOut2(pageRange, 1, false, defaultPrinterName, string.Empty);
                    }
                    else
                    {
                        //Print thd entire drawing no
                        //matter (as API does not support page range)
                        int[] pageRange = new int[] { 1, mSWDrawing.GetSheetCount() };

                        CurrentModelExtension.PrintOut2(pageRange, 1, false, defaultPrinterName, "");
                    }

                    //Set everything back to how it was before
                    CurrentModelExtension.UsePageSetup = currentUsePageSetupstatus;

                    //Close the current model as long as it wasnt
                    //open already before we print (i.e. we dont close one
                    //of the users models)
                    if (CurrentModel != windowModel)
                        CloseDocument();
                }
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolAddDrawings_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddSelectedModelReferences(false, true);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolAddRef_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddSelectedModelReferences(true, false);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolPDMCheckout_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ProjectStoreFile item in ProjectManager.SelectedProjectItems)
                {
                    // A null path means the checkout failed. That item gets no colour change and
                    // no message, and the loop moves on to the next item.
                    string path = mVault.Checkout(item, true);

                    if (path != null)
                    {
                        // Change it green color.
                        ProjectManager.ChangeItemColor(item, ProjectStoreHelper.PDM_CHECKOUT_COLOR);

                        MessageBox.Show(string.Format(LocalizedResources.PDMCheckoutSuccessful, item.Path, path), LocalizedResources.PDMVault, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Enable/disable things i.e. checkin/checkout buttons.
                    SynchronizeProjectListSensitiveUI();
                }
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void ToolPDMCheckin_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ProjectStoreFile item in ProjectManager.SelectedProjectItems)
                {
                    // Each successful check-in shows its own message box, so a selection of N
                    // files shows N dialogs.
                    if (mVault.Checkin(item, true))
                    {
                        // Change it green color.
                        ProjectManager.ChangeItemColor(item, ProjectStoreHelper.PDM_CHECKIN_COLOR);

                        MessageBox.Show(string.Format(LocalizedResources.PDMCheckinSuccessful, item.Path), LocalizedResources.PDMVault, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                // Enable/disable things i.e. checkin/checkout buttons.
                SynchronizeProjectListSensitiveUI();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BSpecifyProject_Click(object sender, EventArgs e)
        {
            try
            {
                SelectTab(EBPTab.Project);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }


        private void BJobNew_Click(object sender, EventArgs e)
        {
            try
            {
                this.NewJobStore();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobOpen_Click(object sender, EventArgs e)
        {
            try
            {
                this.OpenJobStore();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveJobStore();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobListAdd_Click(object sender, EventArgs e)
        {
            try
            {
                this.JobListAdd();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobListEdit_Click(object sender, EventArgs e)
        {
            try
            {
                this.JobListEdit();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobListRemove_Click(object sender, EventArgs e)
        {
            try
            {
                this.JobListRemove();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void TvJobList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // If nothing is selected.
                if (tvJobList.SelectedNode == null)
                {
                    bJobListRemove.Enabled = bJobListEdit.Enabled = bJobMoveUp.Enabled = bJobMoveDown.Enabled = false;
                    return;
                }

                // If this is a special node then don't allow editing/deleting.
                bool isSpecial = ((JobItem)tvJobList.SelectedNode.Tag).IsSpecial;
                // Moving is blocked at the ends, using the node's index among its siblings
                // compared with the number of top-level nodes. With 5 nodes, index 0 cannot move
                // up and index 4 cannot move down.
                var index = tvJobList.SelectedNode.Index;

                bJobMoveUp.Enabled = !isSpecial && (index > 0);
                bJobMoveDown.Enabled = !isSpecial && (index < (tvJobList.Nodes.Count - 1));
                bJobListRemove.Enabled = !isSpecial;
                bJobListEdit.Enabled = !isSpecial;
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.JobListMoveUp();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BJobMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.JobListMoveDown();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void BRunJob_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Create some calling information paramters for reporting back to the original sender
                string strMachineName = System.Environment.MachineName;

                //Run the job on this machine
                object[] jobArray = StoreManager.GetSpecificJobs(mJobStoreManager.JobItemsInOrder);

                // Jobs are collected in the job store's order and queued for this machine name.
                // The last argument is passed as true.
                Guid operationGuid = mAgentService.Proxy.QueueNewJobToServer(strMachineName
                    , new RunJobDetails(strMachineName, ProjectManager.RawProjectFiles
                        , jobArray
                        , new QuickJobOptions(cbOpenFilesQuickView.Checked, cbPDMCheckin.Checked, false))
                    , true);

                // If the localServer is not the server we are connecting with, let user know job was successfully sent to server.
                if (!string.Equals(SettingsStore.WCF_ServerName, strMachineName, StringComparison.InvariantCultureIgnoreCase)
                    && !string.Equals(SettingsStore.WCF_ServerName, "localhost"))
                {
                    MessageBox.Show(string.Format(LocalizedResources.JobSentToServer, SettingsStore.WCF_ServerName), LocalizedResources.ServerJob, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    BSpecifyProject_Click(null, null);
                }
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void CbSaveFilesBeforeClose_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                mJobStoreManager.SaveFileChanged(cbSaveFilesBeforeClose.Checked);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        //Prompts user to save the project if there is unsaved work
        private bool ProjectBeforeClose()
        {
            //If there are no files in the project no point asking
            //the user to save
            if (ProjectManager.ProjectFiles.Length == 0)
                return true;

            //Prompt user to save
            var result = MessageBox.Show(string.Format(LocalizedResources.MsgSaveBeforeClose, "Project"), LocalizedResources.Save
                , MessageBoxButtons.YesNoCancel
                , MessageBoxIcon.Question);

            //Cancel operation, do not close
            if (result == DialogResult.Cancel)
                return false;

            //Save project
            if (result == DialogResult.Yes)
                SaveProject();

            //Yes and done..
            return true;
        }

        private void NewProject()
        {
            //If save unsuccessful then exit
            if (ProjectBeforeClose() == false)
                return;

            //Reset the project
            ResetProject();

            //Synchronize the UI
            SynchronizeUI();
        }

        private void OpenProject()
        {
            // If save unsuccessful then exit
            if (ProjectBeforeClose() == false)
                return;

            // Load project.
            ProjectManager.Load();

            // Manually force update.
            ProjectList_SelectionChanged(null, null);

            // Synchronize the UI
            SynchronizeUI();
        }

        private void SaveProject()
        {
            // An empty project is never saved; the user gets a message instead.
            if (ProjectManager.ProjectFiles.Length == 0)
            {
                MessageBox.Show(LocalizedResources.MsgProjectSaveNoFiles, LocalizedResources.Save, MessageBoxButtons.OK
                                , MessageBoxIcon.Information);
            }
            else
            {
                //Save project
                ProjectManager.Save();

                SynchronizeUI();
            }
        }

        // Clears all files from the project and reloads the SolidWorks handles.
        private void ResetProject()
        {
            ProjectManager.ClearStore();

            //Get rid of any current model
            this.ReloadSolidWorksHandles();
        }

        private void ReferenceModeChanged()
        {
            SynchronizeUI();
        }

        // Fill project list with currently opened SolidWorks model's references (if any model is open).
        private void FillProjectListWithReferences()
        {
            // Clearing and refilling the list would fire a selection event for every change, so
            // the handler is detached until the list is rebuilt. It is reattached on both return
            // paths, and when reading the references throws.
            ProjectList.SelectionChanged -= ProjectList_SelectionChanged;

            ProjectManager.ClearStore();

            if (!HasModelOpen)
            {
                ProjectList.SelectionChanged += ProjectList_SelectionChanged;
                return;
            }

            try
            {
                AddModelReferencesToProjectList(CurrentModel);
            }
            finally
            {
                ProjectList.SelectionChanged += ProjectList_SelectionChanged;
            }

            SynchronizeProjectListSensitiveUI();
        }

        private void AddModelReferencesToProjectList(ModelDoc2 model)
        {
            if (model == null)
                return;

            // Get list of all referenced documents
            // (Including external and read only referenced files).
            string[] references = model.GetDependencies2(true, true, false);

            // Add the model

            //Has to be added first to make sure it is listed at the top of the list
            ProjectManager.Add(new ProjectStoreFile(model.GetPathName()));

            for (int i = 1; i < references.Length; i += 2)
            {
                ProjectManager.Add(new ProjectStoreFile(references[i]));
            }
        }
    }
}
