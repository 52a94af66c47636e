using BatchProcess.Jobs;
using BatchProcess.Core.PDM;
using BatchProcess.Core.Project;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BatchProcess.Support;
using static BatchProcess.Core.Settings.SettingsSchema;
using BatchProcess.Support.Windows;
using EdmLib;

namespace BatchProcess.Core
{

    partial class BPTaskpane
    {

        private void AddSelectedModelReferences(bool models, bool drawings)
        {

            // Disable when we batch-import
            ProjectList.SelectionChanged -= ProjectList_SelectionChanged;
            // Switched off before adding, so references pulled in below land in a plain project
            // list.
            AutoReferenceListMode = false;

            foreach (var item in ProjectManager.SelectedProjectItems)
            {

                // Swaps the last three characters for "drw", so "part.sldprt" becomes
                // "part.slddrw". A path shorter than three characters makes Substring throw.
                var drwFilepath = item.Path.Substring(0, item.Path.Length - 3) + "drw";

                // Add the drawing always as we read this for free from the external references read by Task-pane
                if (System.IO.File.Exists(drwFilepath))
                    ProjectManager.Add(new ProjectStoreFile(drwFilepath));

                // Opening each model is the slow part; with models false only the drawing next to
                // each selected item is checked.
                if (models)
                {

                    // Paths that no longer exist on disk are skipped without a message; only a
                    // failed open is reported.
                    if (System.IO.File.Exists(item.Path))
                    {

                        // Try to open
                        if (DocumentManager.OpenDoc(item.Path, readOnly: true))
                        {

                            // Get model's external references
                            var externalReferences = DocumentManager.GetExternalReferences();

                            // A model without references can return null, so the loop is guarded.
                            if (externalReferences != null)
                                for (int i = 0; i < externalReferences.Length; i++)
                                    ProjectManager.Add(new ProjectStoreFile(externalReferences[i]));

                            // Close
                            DocumentManager.CloseDoc(false);
                        }
                        else
                            MessageBox.Show(string.Format(LocalizedResources.DMFailedToOpenFile, item.Path),
                                LocalizedResources.DocumentManagerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            // Enable back
            ProjectList.SelectionChanged += ProjectList_SelectionChanged;
        }

        /// <summary>
        /// Builds an assembly report
        /// </summary>
        private void AssemblyReport()
        {

            // Get file name
            var modelFilename = ProjectManager.SelectedProjectItem.Path;

            // Any failure while reading the structure or building the report is shown to the user
            // as a warning and is not raised further.
            try
            {
                // The structure is disposed once the report dialog closes, so the reporter must
                // not keep it past ShowDialog.
                using (var assemblyStructure = new Reports.AssemblyStructure(this, modelFilename, false))
                {
                    // Every folder in the "ReporterTemplates" location list is passed, and the
                    // reporter lists templates from them.
                    var reporter = new Reports.AssemblyReporter(this, assemblyStructure, SettingsStore.Locations["ReporterTemplates"].ToArray(), false);
                    reporter.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown; the stack trace is lost.
                MessageBox.Show(ex.Message, LocalizedResources.AssemblyReporter, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Opens the PDM Import form
        /// </summary>
        private void ImportPDM()
        {
            // The form is shown again each time and is not recreated, so it keeps its state
            // between imports.
            mPDMImportForm.ShowDialog(this);
        }

        /// <summary>
        /// Imports a list of PDM files
        /// </summary>
        /// <param name="filesToImport"></param>
        internal void ImportPDMFiles(List<IEdmFile5> filesToImport)
        {

            // Any manual import turns reference mode off, which stops the list from being rebuilt
            // from the open model's references.
            if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

            // For each item
            foreach (var file in filesToImport)
            {
                // Check if its check out by us or not
                var isCheckedOutLocallyByUs = PDMHelpers.IsCheckedOutBy(file, mVault.User);

                // Add to grid
                ProjectManager.Add(new ProjectStoreFile(
                    true,
                    isCheckedOutLocallyByUs,
                    file.ID,
                    isCheckedOutLocallyByUs ? PDMFileInformation.GetSafeLockPath(file) : file.Name));
            }

            // Refreshes controls that depend on whether the project list is empty.
            SynchronizeProjectListSensitiveUI();

            // Shown even when the list passed in was empty.
            MessageBox.Show(LocalizedResources.VaultFilesImported, LocalizedResources.PDMVault, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Imports Files
        /// </summary>
        private void ImportFile()
        {

            // Create the file dialog
            var fileDialog = new SolidWorksFileOpenDialog(allowPart: true, allowAsm: true, allowDrawing: true, filename: null);

            // The dialog has no owner, so it is not tied to the task pane window.
            if (fileDialog.ShowDialog(null) == DialogResult.OK)
            {

                if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

                // Add each item
                foreach (var file in fileDialog.Filenames)
                    ProjectManager.Add(new ProjectStoreFile(file));
            }

            // Runs even on cancel, which makes no difference to the list.
            SynchronizeProjectListSensitiveUI();
        }

        /// <summary>
        /// Imports a folder's files
        /// </summary>
        private void ImportFolder()
        {

            // Create the folder dialog
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

            if (folderDialog.ShowDialog() == DialogResult.OK)
            {

                // Add files
                AddFiles(folderDialog.SelectedPath);
            }
        }

        /// <summary>
        /// includeExternal widens both the extensions searched and the file types accepted by
        /// IsValidProjectFileType.
        /// </summary>
        private void AddFiles(string path, bool includeExternal = false)
        {
            if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

            // Add Files
            List<string> list = new List<string>(LoadDirectoryFiles(path, SOLIDWORKS_EXTENSIONS));
            // LoadDirectoryFiles asks its sub-folder question again, so the user may be asked
            // twice.
            if (includeExternal)
                list.AddRange(LoadDirectoryFiles(path, EXTERNAL_EXTENSIONS));

            // A file found twice, for example under two matching extensions, is passed to Add
            // twice.
            foreach (string filename in list)
            {
                // A file that cannot be read, such as one locked or removed after listing, is
                // skipped and not reported.
                try
                {
                    // Only include non-hidden files
                    if ((File.GetAttributes(filename) & FileAttributes.Hidden) == FileAttributes.Hidden)
                        continue;


                    // Extension matching alone is not enough; this check has the final say on
                    // whether a file is added.
                    if (SolidWorksHelpers.IsValidProjectFileType(filename, includeExternal))
                        ProjectManager.Add(new ProjectStoreFile(filename));
                }
                catch (Exception)
                {

                }
            }

            // Refreshes the UI once after the batch, not once per file.
            SynchronizeProjectListSensitiveUI();
        }

        /// <summary>
        /// Imports Files
        /// </summary>
        private void ImportExternalFile()
        {
            // Create the file dialog
            var fileDialog = new ExternalFileOpenDialog("Import External File", null, "External File|*" + string.Join(";*", EXTERNAL_EXTENSIONS));

            // Unlike the other imports, these files go to Add with two extra true flags.
            if (fileDialog.ShowDialog(null) == DialogResult.OK)
            {
                if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

                // Add each item
                foreach (var file in fileDialog.Filenames)
                    ProjectManager.Add(new ProjectStoreFile(file), true, true);
            }

            SynchronizeProjectListSensitiveUI();
        }

        /// <summary>
        /// Imports a folder's files
        /// </summary>
        private void ImportExternalFolder()
        {
            // Create the folder dialog
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

                // Unlike AddFiles, this searches external extensions only.
                string[] filenames = LoadDirectoryFiles(folderDialog.SelectedPath, EXTERNAL_EXTENSIONS);

                // Add Files
                foreach (string filename in filenames)
                {
                    try
                    {
                        // Only include non-hidden files
                        if ((File.GetAttributes(filename) & FileAttributes.Hidden) == FileAttributes.Hidden)
                            continue;


                        // true here allows external file types.
                        if (SolidWorksHelpers.IsValidProjectFileType(filename, true))
                            ProjectManager.Add(new ProjectStoreFile(filename));
                    }
                    catch (Exception)
                    {

                    }
                }

            }

            SynchronizeProjectListSensitiveUI();
        }

        /// <summary>
        /// The user is only asked about sub-folders when the folder has any; otherwise only the top
        /// folder is read.
        /// </summary>
        private string[] LoadDirectoryFiles(string folder, string[] extensions)
        {

            bool searchSub = false;
            // Throws if the folder cannot be listed; this happens before any per-folder error
            // handling.
            if (Directory.GetDirectories(folder).Length != 0)
                searchSub = MessageBox.Show("Search sub-directories?", "Directory Search", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

            List<string> list = new List<string>();

            if (!searchSub)
                ProcessFolder(folder, ref list, extensions);
            else
                ProcessFolders(folder, ref list, extensions);


            // Order follows extension first, then folder, as ProcessFolder fills the list.
            return list.ToArray();

        }

        /// <summary>
        /// Recurses depth first. A folder that fails is skipped along with everything under it.
        /// </summary>
        private void ProcessFolders(string parentFolder, ref List<string> list, string[] extensions)
        {
            ProcessFolder(parentFolder, ref list, extensions);

            foreach (string folder in Directory.GetDirectories(parentFolder))
            {
                try
                {
                    ProcessFolders(folder, ref list, extensions);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Every extension in turn is a separate pass over the folder; if one pass fails, the ones
        /// after it are not run for this folder.
        /// </summary>
        private void ProcessFolder(string folder, ref List<string> list, string[] extensions)
        {
            try
            {
                foreach (var item in extensions)
                    foreach (string file in Directory.GetFiles(folder, "*" + item))
                        list.Add(file);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Imports the active SolidWorks document
        /// </summary>
        private void ImportModel()
        {
            // Nothing is added when no document is active or it has never been saved and so has no
            // path.
            if (CurrentModel == null || mSWModelPath == string.Empty) return;

            if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

            ProjectManager.Add(new ProjectStoreFile(mSWModelPath));
            // Selects the row so the imported model is visible straight away.
            ProjectManager.SelectInGrid(mSWModelPath);

            SynchronizeProjectListSensitiveUI();
        }

        /// <summary>
        /// Imports a recently opened document
        /// </summary>
        private void ImportRecent()
        {

            // The result is cast straight to string[]; null or an empty list leaves the project
            // list unchanged.
            var files = (string[])SolidWorksInstance.GetRecentFiles();

            if (files != null && files.Length > 0)
            {

                if (IsAutoReferenceListMode) cbReferenceMode.Checked = false;

                // The recent-files array is stepped by two, so only entries at even positions (0,
                // 2, 4, ...) are added as project files.
                for (int i = 0; i < files.Length; i += 2)
                    ProjectManager.Add(new ProjectStoreFile(files[i]));
            }

            SynchronizeProjectListSensitiveUI();
        }

        /// <summary>
        /// Opens the settings form and synchronizes the tasks pane accordingly
        /// </summary>
        private void SettingsOpen()
        {
            // If we changed the settings successfully
            if (mSettingsForm.ShowDialog(this) == DialogResult.OK)
            {
                // If the agent is connected, pass it the new server name
                if (mAgentService != null && mAgentService.State == ClientState.Connected)
                    mAgentService.Proxy.SetServer(SettingsStore.WCF_ServerName);

                // Log in to the vault the settings now name, as at start
                PDMSetup();
            }

        }

        /// <summary>
        /// Starts a quick macro task
        /// </summary>
        private void QuickMacro()
        {
            // Reset the items first
            mMacroContextMenu.Items.Clear();

            // Get all macro items
            var items = StoreManager.GetAllMacroJobItems();

            // If there are none, do nothing
            if (items == null || items.Length == 0) return;

            // For each item add a menu item
            foreach (var item in items)
            {
                // The Tag set on the next line is what the Click handler reads back, so each menu
                // item carries its own macro job.
                var menuItem = mMacroContextMenu.Items.Add(item.Name);

                // Set the tool tip text
                menuItem.Tag = Tag = item;
                // This also sets the pane's own Tag to the item, so after the loop it holds the
                // last macro listed.
                menuItem.ToolTipText = item.Description;

                // If its clicked
                menuItem.Click += (sender, e) =>
                {
                    // Get the job item
                    var macroItem = (sender as ToolStripItem).Tag as RunMacroItem;

                    // Ask if to save files or not
                    var result = MessageBox.Show(LocalizedResources.SaveModelsAfterQuickMacro, LocalizedResources.QuickTools, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    // If cancel, do nothing
                    if (result == DialogResult.Cancel) return;

                    // Should we save files after ?
                    bool saveAfter = result == DialogResult.Yes;

                    // Get all the selected items
                    foreach (var projectItem in ProjectManager.SelectedProjectItems)

                        // If its the correct model type
                        if (macroItem.ActsOn(projectItem.ModelType))

                            // If it opens in SolidWorks
                            if (OpenDocumentInSolidWorks(projectItem.Path, quickView: false))
                            {
                                // Run the macro
                                SolidWorksInstance.RunMacro(macroItem.Location, macroItem.MethodName, macroItem.ProcedureName);

                                // Save if required
                                if (saveAfter) SaveDocument();

                                // Close the document
                                CloseDocument();
                            }

                    // All done
                    SolidWorksInstance.SendMsgToUser2(LocalizedResources.QuickTaskDone, (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);
                };
            }

            // Show the menu
            mMacroContextMenu.Show(new Point(
                Control.MousePosition.X - 1,
                Control.MousePosition.Y - 1));
        }

        /// <summary>
        /// Ensures the user saves the job store if they have to.
        /// Returns false if the user cancelled, otherwise true
        /// </summary>
        /// <returns></returns>
        private bool JobStoreBeforeClose()
        {

            // If there are no job items return
            if (mJobStoreManager.JobItemsInOrder.Length == 0) return true;

            // Ask the user if they would like to save the store
            var result = MessageBox.Show(string.Format(LocalizedResources.MsgSaveBeforeClose, "Job Store"), LocalizedResources.Save, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            // If he/she cancelled return
            if (result == DialogResult.Cancel) return false;

            // Save or not, still continue
            if (result == DialogResult.Yes)
                SaveJobStore();

            // Returns true for both Yes and No; only Cancel stops the caller.
            return true;
        }

        /// <summary>
        /// Starts a new job store
        /// </summary>
        private void NewJobStore()
        {
            // Ensure the user saves if they have to
            if (JobStoreBeforeClose())
            {
                // Clears only after the save prompt, so unsaved jobs are never dropped without
                // asking.
                ResetJobStore();
                SynchronizeUI();
            }
        }

        /// <summary>
        /// Opens an existing job store
        /// </summary>
        private void OpenJobStore()
        {
            // Ensure the user saves if they have to
            if (JobStoreBeforeClose())
                mJobStoreManager.Load();

            // Runs even if the user cancelled, which only refreshes the UI.
            SynchronizeUI();
        }

        /// <summary>
        /// Saves a job store
        /// </summary>
        private void SaveJobStore()
        {
            // If there are no job items, tell the user
            if (mJobStoreManager.JobItemsInOrder.Length == 0)
                MessageBox.Show(LocalizedResources.MsgJobStoreSaveNoFiles,
                    LocalizedResources.Save, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                // Saving an empty store is refused above, so a saved store always holds at least
                // one job.
                mJobStoreManager.Save();
                SynchronizeUI();
            }
        }

        /// <summary>
        /// Resets the job store
        /// </summary>
        private void ResetJobStore()
        {
            mJobStoreManager.ClearStore();
        }

        /// <summary>
        /// Adds a Job item
        /// </summary>
        private void JobListAdd()
        {
            // Clears the last job from the shared form so that Add starts empty.
            mJobSelectorForm.ResetForm();

            // Only a confirmed dialog adds a job.
            if (mJobSelectorForm.ShowDialog(this) == DialogResult.OK)
                mJobStoreManager.Add(mJobSelectorForm.CurrentJob);
        }

        /// <summary>
        /// Edits the job
        /// </summary>
        private void JobListEdit()
        {
            // The selected job is loaded into the form; whether edits are kept does not depend on
            // the dialog result.
            mJobSelectorForm.ResetForm(mJobStoreManager.SelectedItem);
            mJobSelectorForm.ShowDialog(this);
        }

        /// <summary>
        /// Removes the current node
        /// </summary>
        private void JobListRemove()
        {
            // UI refresh is left to the store manager.
            mJobStoreManager.RemoveSelected();
        }

        /// <summary>
        /// Moves the current node up
        /// </summary>
        private void JobListMoveUp()
        {
            // Assumes a node is selected; with none selected, Index throws.
            var current = tvJobList.SelectedNode;
            // On the first node this is -1 and the Insert below throws, so callers must only allow
            // moving up from index 1 or more.
            var newIndex = current.Index - 1;

            // Remove and re-insert
            tvJobList.Nodes.Remove(current);
            // Index was read before Remove; after removal the node below takes the old index, so
            // inserting at old index + 1 puts the node one place lower. On the last node that
            // index is past the end and Insert throws.
            tvJobList.Nodes.Insert(newIndex, current);

            // Ensure it remains selected
            tvJobList.SelectedNode = current;
        }

        /// <summary>
        /// Moves the current node down
        /// </summary>
        private void JobListMoveDown()
        {
            var current = tvJobList.SelectedNode;
            var newIndex = current.Index + 1;

            // Remove and re-insert
            tvJobList.Nodes.Remove(current);
            tvJobList.Nodes.Insert(newIndex, current);

            // Ensure it remains selected
            tvJobList.SelectedNode = current;
        }

    }

}
