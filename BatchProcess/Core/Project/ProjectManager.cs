/*
 * Keeps the project's file list and the on-screen grid in step. Every file that is shown has a
 * grid row whose Tag points back to the file, and mProjectItems maps the file to that row. Files
 * go into mProjectStore only when the caller asks for it. Save and Load reuse one load/save dialog
 * and pass the result to the data store manager. Load replaces the whole store and rebuilds the
 * grid from it.
 */
using BatchProcess.Core.DataStore;
using BatchProcess.Core.PDM;
using BatchProcess.Support;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BatchProcess.Core.Project
{
    internal class ProjectManager
    {
        #region Private Fields and Ctor

        /// <summary>
        /// A single dialog instance is reconfigured by Save and by Load before each time it is
        /// shown.
        /// </summary>
        private readonly LoadSaveForm mLoadSaveForm;
        private readonly IDataStoreManager mDataStoreManager;
        private readonly BPTaskpane mTaskPane;
        private readonly DataGridView mDataGrid;
        private readonly PDMVaultInformation mVault;
        /// <summary>
        /// Load swaps this for the loaded store, so never keep a reference to the old store.
        /// </summary>
        private ProjectStore mProjectStore = new ProjectStore();
        /// <summary>
        /// Lookups by path scan the keys with a case-insensitive comparison, so "A.SLDPRT" and
        /// "a.sldprt" match the same entry.
        /// </summary>
        private readonly Dictionary<ProjectStoreFile, DataGridViewRow> mProjectItems = new Dictionary<ProjectStoreFile, DataGridViewRow>();

        public ProjectManager(BPTaskpane taskPane, DataGridView dataGrid, IDataStoreManager storeManager, ref PDMVaultInformation vault)
        {
            mLoadSaveForm = new LoadSaveForm();
            mTaskPane = taskPane;
            mDataGrid = dataGrid;
            mDataStoreManager = storeManager;
            mVault = vault;
        }

        #endregion

        #region Properties

        public string ProjectName => mProjectStore.ProjectName;
        public string ProjectDescription => mProjectStore.ProjectDescription;
        public ProjectStoreFile SelectedProjectItem => mDataGrid.SelectedRows.Count == 0 ? null : (ProjectStoreFile)mDataGrid.SelectedRows[0].Tag;
        /// <summary>
        /// Gives null rather than an empty list when no row is selected, so callers must check for
        /// null.
        /// </summary>
        public List<ProjectStoreFile> SelectedProjectItems => mDataGrid.SelectedRows.Count == 0
            ? null : mDataGrid.SelectedRows.Cast<DataGridViewRow>().Select(row => (ProjectStoreFile)row.Tag).ToList();
        public ProjectStoreFile[] ProjectFiles => mProjectStore.ProjectFiles.ToArray<ProjectStoreFile>();
        /// <summary>
        /// Each file is turned into a new RawProjectFile holding only its PDM flags, PDM file ID
        /// and path.
        /// </summary>
        public RawProjectFile[] RawProjectFiles => mProjectStore.ProjectFiles.ConvertAll(p => new RawProjectFile
        (
            p.IsPDM,
            p.IsPDMCheckedOut,
            p.PDMFileID,
            p.Path
        )).ToArray();

        public DataGridViewRow ProjectFileRow(ProjectStoreFile file) => ProjectFileRow(file.Path);
        public DataGridViewRow ProjectFileRow(string path)
        {
            // FirstOrDefault on a dictionary returns a default pair whose Key is null when no path
            // matches, and that null gives the null result. When duplicates are allowed, the first
            // matching entry wins.
            ProjectStoreFile key = mProjectItems.FirstOrDefault(f => string.Equals(path, f.Key.Path, StringComparison.InvariantCultureIgnoreCase)).Key;

            return key == null ? null : mProjectItems[key];
        }

        #endregion

        /// <summary>
        /// Raised as the name is typed, so the button reads Overwrite whenever the name already
        /// exists.
        /// </summary>
        private void MLoadSaveForm_SaveTextChanged()
        {
            mLoadSaveForm.bSave.Text = mLoadSaveForm.CurrentNameExists ? LocalizedResources.Overwrite : LocalizedResources.Save;
        }

        public bool FileExists(ProjectStoreFile file) => FileExists(file.Path);
        public bool FileExists(string path)
        {
            return mProjectItems.Keys.Any(projectItem => string.Equals(projectItem.Path, path, StringComparison.InvariantCultureIgnoreCase));
        }

        public void ClearStore()
        {
            mDataGrid.Rows.Clear();
            mProjectStore.Clear();
            mProjectItems.Clear();
        }

        public void Add(ProjectStoreFile file)
        {
            Add(file, true, false);
        }

        public void Add(ProjectStoreFile file, bool addToStore, bool allowExternalFormats)
        {
            // If duplicates are turned off, a path already listed, in any letter case, is ignored.
            // A non-PDM file whose path is blank or only whitespace is also ignored.
            if (FileExists(file) && !mTaskPane.SettingsStore.General_AllowDuplicateEntries)
                return;
            if (!file.IsPDM && string.Equals(file.Path.Trim(), string.Empty))
                return;

            // Rows.Add returns the new row's index. The values fill the icon cell and then the
            // name cell, which gets the tooltip.
            DataGridViewRow row = mDataGrid.Rows[mDataGrid.Rows.Add(new object[] { file.Icon, file.Name })];
            
            if (file.IsPDM)
            {
                // When no vault is connected, a PDM file gets a salmon row and a warning tooltip.
                // Otherwise the row colour shows whether the file is checked out or checked in.
                if (mVault.Vault != null)
                {
                    row.Cells[1].ToolTipText = string.Format(LocalizedResources.PDMVaultFileTooltip, file.Path, file.PDMFileID);
                    row.DefaultCellStyle.BackColor = file.IsPDMCheckedOut ? ProjectStoreHelper.PDM_CHECKOUT_COLOR : ProjectStoreHelper.PDM_CHECKIN_COLOR;
                }
                else
                {
                    row.Cells[1].ToolTipText = LocalizedResources.PDMNoVaultDetected;
                    row.DefaultCellStyle.BackColor = Color.LightSalmon;
                }
            }
            else
            {
                row.Cells[1].ToolTipText = file.Path;
            }

            // The Tag is what lets SelectedProjectItem and SelectedProjectItems map selected rows
            // back to their files.
            row.Tag = file;
            mProjectItems.Add(file, row);
            // Load passes false here because its files already belong to the loaded store.
            if (addToStore)
                mProjectStore.ProjectFiles.Add(file);
        }

        public void Remove(ProjectStoreFile item)
        {
            // Files that are not tracked are silently ignored.
            if (mProjectItems.ContainsKey(item))
            {
                mDataGrid.Rows.Remove(mProjectItems[item]);
                mProjectItems.Remove(item);
                mProjectStore.ProjectFiles.Remove(item);
            }
        }

        public void RemoveSelected()
        {
            // The selection is copied to a list first, because removing rows changes
            // mDataGrid.SelectedRows while the loop runs.
            List<ProjectStoreFile> selectedItems = SelectedProjectItems;
            if (selectedItems == null)
                return;

            foreach (ProjectStoreFile item in selectedItems)
                Remove(item);
        }

        public bool TryGetPreviewImage(ProjectStoreFile projectListItem)
        {
            try
            {
                // The preview is fetched only once and then cached on the file. The method returns
                // true for a cached image too, and false if any exception occurs.
                if (projectListItem.PreviewImage == null)
                    projectListItem.PreviewImage = SolidWorksHelpers.GetImageFromSWImage((dynamic)mTaskPane.SolidWorksInstance.GetPreviewBitmap(projectListItem.Path, ""));
                return true;
            }
            catch
            {
                return false;
            }
        }
        internal void Save()
        {
            mLoadSaveForm.Text = LocalizedResources.SaveProject;
            mLoadSaveForm.lTitle.Text = LocalizedResources.SaveProject;
            mLoadSaveForm.lTitleDescription.Text = LocalizedResources.SaveProjectDescription;
            mLoadSaveForm.bSave.Text = LocalizedResources.Save;
            mLoadSaveForm.cbNamesList.DropDownStyle = ComboBoxStyle.DropDown;
            mLoadSaveForm.tbDescription.ReadOnly = false;

            mLoadSaveForm.SetNamesDropDownItems(mDataStoreManager.GetProjectNamesAndDescriptions());

            mLoadSaveForm.NameTextChanged += MLoadSaveForm_SaveTextChanged;

            mLoadSaveForm.SelectedName = mProjectStore.ProjectName;
            // Called once by hand so that the button is correct for the name filled in before the
            // dialog opens.
            MLoadSaveForm_SaveTextChanged();

            if (mLoadSaveForm.ShowDialog() == DialogResult.OK)
            {
                // Saving under a new name (compared without letter case) gives the project a new
                // ID, so the project stored under the old name is not overwritten. Changing only
                // the case, as in "Frame" to "frame", keeps the ID.
                if (!string.Equals(mProjectStore.ProjectName, mLoadSaveForm.SelectedName, StringComparison.InvariantCultureIgnoreCase))
                    mProjectStore.ProjectID = Guid.NewGuid();
                mProjectStore.ProjectName = mLoadSaveForm.SelectedName;
                mProjectStore.ProjectDescription = mLoadSaveForm.DescriptionText;
                mDataStoreManager.SaveProject(mProjectStore);
            }
            // Unsubscribing after every Save means repeated saves never stack up handlers on the
            // shared dialog.
            mLoadSaveForm.NameTextChanged -= MLoadSaveForm_SaveTextChanged;
        }

        internal void Load()
        {
            mLoadSaveForm.Text = LocalizedResources.LoadProject;
            mLoadSaveForm.lTitle.Text = LocalizedResources.LoadProject;
            mLoadSaveForm.bSave.Text = LocalizedResources.Load;
            mLoadSaveForm.lTitleDescription.Text = LocalizedResources.LoadProjectDescription;

            // A DropDownList allows picking only an existing name, and the description cannot be
            // edited while loading.
            mLoadSaveForm.cbNamesList.DropDownStyle = ComboBoxStyle.DropDownList;
            mLoadSaveForm.tbDescription.ReadOnly = true;

            var itemsList = mDataStoreManager.GetProjectNamesAndDescriptions();
            // When nothing has been saved yet, the user is told so and the dialog is never shown.
            if (itemsList.Count == 0)
            {
                MessageBox.Show(string.Format(LocalizedResources.MsgProjectLoadNoProjects), LocalizedResources.Load, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            mLoadSaveForm.SetNamesDropDownItems(itemsList);
            mLoadSaveForm.cbNamesList.SelectedIndex = 0;

            if (mLoadSaveForm.ShowDialog() == DialogResult.OK)
            {
                string selectedName = mLoadSaveForm.SelectedName;
                // Converts the chosen name back to the ID under which the project is stored.
                Guid selectedID = mDataStoreManager.ProjectIdFromName(selectedName).Value;

                ProjectStore loadedStore = mDataStoreManager.LoadProject(selectedID, true);
                // A failed load returns before anything is replaced, so the current project and
                // grid stay as they were.
                if (loadedStore == null)
                {
                    MessageBox.Show(string.Format(LocalizedResources.MsgProjectLoadFailed, selectedName), LocalizedResources.MsgLoadFailed, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                mProjectStore = loadedStore;

                mDataGrid.Rows.Clear();
                mProjectItems.Clear();
                // The grid and map are emptied before the rebuild. The store is not emptied,
                // because it is the newly loaded one.
                mTaskPane.AutoReferenceListMode = false;

                foreach (ProjectStoreFile file in mProjectStore.ProjectFiles)
                    Add(file, false, true);
            }
        }

        internal void SelectInGrid(string path)
        {
            DataGridViewRow row = ProjectFileRow(path);
            if (row == null)
                return;

            mDataGrid.ClearSelection();
            row.Selected = true;
            // Scrolls the grid so that the selected row is the first one shown.
            mDataGrid.FirstDisplayedScrollingRowIndex = row.Index;
        }

        internal void ChangeItemColor(ProjectStoreFile file, Color color)
        {
            // The file must be one that is tracked, or the dictionary indexer throws
            // KeyNotFoundException.
            mProjectItems[file].DefaultCellStyle.BackColor = color;
        }
    }
}
