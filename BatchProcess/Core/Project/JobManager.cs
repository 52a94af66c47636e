/*
 * Keeps a WinForms TreeView of job items in step with a JobStore and with a list of the job IDs
 * currently shown. Each node's Tag holds its JobItem. Three special nodes, [Open], [Save] and
 * [Close], are built in the constructor and re-added whenever the store is cleared, and new jobs
 * are inserted ahead of [Save] or [Close]. Load and Save share one LoadSaveForm dialog and move
 * the store through the IDataStoreManager. Load rebuilds the tree from the loaded store's item
 * order, and Save writes the tree's current node order back into the store. The ID list blocks
 * duplicate adds and is reset whenever the tree is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BatchProcess;
using BatchProcess.Core;
using BatchProcess.Core.DataStore;
using BatchProcess.Jobs;

namespace BatchProcess.Core.Project
{
    /// <summary>
    /// Manages the Job treeview
    /// </summary>
    class JobManager
    {
        private readonly IDataStoreManager mDataStoreManager;
        private readonly BPTaskpane mTaskPane;
        private readonly TreeView mJobTree;
        private readonly LoadSaveForm mLoadSaveForm;

        /// <summary>
        /// The special nodes are not readonly because InsertSavedJobItems rebinds them to nodes
        /// built from a loaded store. Later Index lookups in Add and SaveFileChanged then use the
        /// nodes actually in the tree.
        /// </summary>
        private TreeNode closeNode = new TreeNode("[Close]");
        private TreeNode openNode = new TreeNode("[Open]");
        private TreeNode saveNode = new TreeNode("[Save]");

        /// <summary>
        /// Current store. A successful Load replaces it wholesale, and Save fills it from the tree
        /// before handing it to the data store manager.
        /// </summary>
        private JobStore mJobStore = new JobStore();
        /// <summary>
        /// JobIDs of the items now in the tree. Add checks it to reject a job whose ID is already
        /// present, and RemoveSelected takes the ID out again.
        /// </summary>
        private readonly List<Guid> mAddedJobItems = new List<Guid>();

        public JobManager(BPTaskpane taskPane, TreeView jobTreeView, IDataStoreManager storeManager)
        {
            // One dialog instance serves both Load and Save. Each of them reconfigures its
            // captions, combo style and read-only state before showing it.
            mLoadSaveForm = new LoadSaveForm();
            mTaskPane = taskPane;
            mJobTree = jobTreeView;
            mDataStoreManager = storeManager;

            mJobStore = new JobStore();

            openNode.ImageKey = openNode.SelectedImageKey = "Open";
            // Each special node carries a JobItem built from a fixed GUID string, so every
            // top-level Tag can be cast to JobItem, as JobItemsInOrder does.
            openNode.Tag = CreateSpecialJobItem("9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A");

            saveNode.ImageKey = saveNode.SelectedImageKey = "Save";
            saveNode.Tag = CreateSpecialJobItem("B5C92369-64E7-4187-9F00-DEB0B0118ACA");

            closeNode.ImageKey = closeNode.SelectedImageKey = "Close";
            closeNode.Tag = CreateSpecialJobItem("84B6E110-0969-4989-80C2-0F91C2384E86");
        }

        /// <summary>
        /// Subscribed only while the Save dialog is set up and shown. The button reads Overwrite
        /// when the typed name matches an existing store, otherwise Save.
        /// </summary>
        void mLoadSaveForm_SaveTextChanged()
        {
            mLoadSaveForm.bSave.Text = mLoadSaveForm.CurrentNameExists ? LocalizedResources.Overwrite : LocalizedResources.Save;
        }

        public string JobStoreName { get { return mJobStore.JobStoreName; } }
        public string JobStoreDescription { get { return mJobStore.JobStoreDescription; } }

        /// <summary>
        /// Returns every top-level node's Tag in display order, special nodes included. Save stores
        /// this array, so the positions of [Open], [Save] and [Close] are persisted along with the
        /// jobs.
        /// </summary>
        public JobItem[] JobItemsInOrder
        {
            get
            {
                List<JobItem> jobArray = new List<JobItem>();
                for (int i = 0; i < mJobTree.Nodes.Count; i++)
                    jobArray.Add((JobItem)mJobTree.Nodes[i].Tag);
                return jobArray.ToArray();
            }
        }
        /// <summary>
        /// Returns the selectedItem JobItem. Can be null
        /// </summary>
        public JobItem SelectedItem { get { return mJobTree.SelectedNode == null ? null : (JobItem)mJobTree.SelectedNode.Tag; } }

        /// <summary>
        /// Adds or removes the save node in the job tree
        /// </summary>
        /// <param name="saveFile"></param>
        public void SaveFileChanged(bool saveFile)
        {
            // Inserting at closeNode.Index places [Save] directly in front of [Close].
            if (saveFile)
                mJobTree.Nodes.Insert(closeNode.Index, saveNode);
            else
                mJobTree.Nodes.Remove(saveNode);
        }

        /// <summary>
        /// Clears the currently selected job store
        /// </summary>
        public void NewStore()
        {
            ClearStore();
        }
        /// <summary>
        /// Loads a job store selected by the user and sets up accordingly
        /// </summary>
        public void Load()
        {
            mLoadSaveForm.Text = LocalizedResources.LoadJobStore;
            mLoadSaveForm.lTitle.Text = LocalizedResources.LoadJobStore;
            mLoadSaveForm.bSave.Text = LocalizedResources.Load;
            mLoadSaveForm.lTitleDescription.Text = LocalizedResources.LoadJobStoreDescription;
            // DropDownList restricts the choice to stored names, and the description is read-only
            // because loading only displays it.
            mLoadSaveForm.cbNamesList.DropDownStyle = ComboBoxStyle.DropDownList;
            mLoadSaveForm.tbDescription.ReadOnly = true;
            
            // Load the file names and descriptions
            var storeNames = mDataStoreManager.GetJobStoreNamesAndDescriptions();
            // With no stored job stores the dialog is not shown at all; only the message appears.
            if (storeNames.Count == 0)
            {
                MessageBox.Show(string.Format(LocalizedResources.MsgJobStoreLoadNoJobs), LocalizedResources.Load, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            mLoadSaveForm.SetNamesDropDownItems(storeNames);
			// Preselects the first store so a name is already chosen when the dialog opens.
			mLoadSaveForm.cbNamesList.SelectedIndex = 0;
				
            if (mLoadSaveForm.ShowDialog() == DialogResult.OK)
            {
	            // Load the file
	            string selectedName = mLoadSaveForm.SelectedName;
				// The name comes from the manager's own list, so it is expected to map to an ID.
				// Value throws if the lookup returns null.
				Guid jobID = mDataStoreManager.JobStoreIdFromName(selectedName).Value;

	            JobStore jobStore = mDataStoreManager.LoadJobStore(jobID);
	
	            // A failed load shows a message and leaves the tree and the job store as they were.
	            if (jobStore == null)
	            {
		            MessageBox.Show(string.Format(LocalizedResources.MsgJobStoreLoadFailed, selectedName), LocalizedResources.MsgLoadFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
	            }
                else
                {
                    mJobStore = jobStore;
		            // Replaces the whole tree, special nodes included, with the order held in the
		            // loaded store.
		            InsertSavedJobItems(mJobStore.JobItemsInOrder);

                    // Tells the task pane whether the loaded order contains a special item whose
                    // Type equals "Save" (ignoring case), so its save-file setting matches the
                    // loaded tree.
                    mTaskPane.UpdateJobSaveFileState(mJobStore.JobItemsInOrder.Any(n => n.IsSpecial && string.Equals("Save", n.Type, StringComparison.InvariantCultureIgnoreCase)));
                }
            }
        }

        /// <summary>
        /// Saves the job store.
        /// </summary>
        public void Save()
        {
            mLoadSaveForm.Text = LocalizedResources.SaveJobStore;
            mLoadSaveForm.lTitle.Text = LocalizedResources.SaveJobStore;
            mLoadSaveForm.lTitleDescription.Text = LocalizedResources.SaveJobStoreDescription;
            mLoadSaveForm.bSave.Text = LocalizedResources.Save;
            // DropDown lets the user type a new store name, and the description becomes editable
            // for saving.
            mLoadSaveForm.cbNamesList.DropDownStyle = ComboBoxStyle.DropDown;
            mLoadSaveForm.tbDescription.ReadOnly = false;
            mLoadSaveForm.SetNamesDropDownItems(mDataStoreManager.GetJobStoreNamesAndDescriptions());
            // The handler is detached again after the dialog closes, so repeated Save calls do not
            // stack handlers.
            mLoadSaveForm.NameTextChanged += mLoadSaveForm_SaveTextChanged;

            mLoadSaveForm.SelectedName = mJobStore.JobStoreName;

            // Sets the button caption once for the preset name before the dialog is shown.
            mLoadSaveForm_SaveTextChanged();

            if (mLoadSaveForm.ShowDialog() == DialogResult.OK)
            {
                // A different name, compared ignoring case, gets a fresh JobStoreID, so it is
                // saved as a separate store. Keeping the same name keeps the existing ID.
                if (!string.Equals(mJobStore.JobStoreName,mLoadSaveForm.SelectedName,StringComparison.InvariantCultureIgnoreCase))
                    mJobStore.JobStoreID = Guid.NewGuid();

                mJobStore.JobStoreName = mLoadSaveForm.SelectedName;
                mJobStore.JobStoreDescription = mLoadSaveForm.DescriptionText;
                // Captures the tree's current node order, special nodes included, at the moment of
                // saving.
                mJobStore.JobItemsInOrder = JobItemsInOrder;
                mDataStoreManager.SaveJobStore(mJobStore);
            }
            mLoadSaveForm.NameTextChanged -= mLoadSaveForm_SaveTextChanged;
        }
        /// <summary>
        /// Clears all items from the job store
        /// </summary>
        public void ClearStore()
        {
            // Resets the store, rebuilds the tree with all three special nodes (including [Save]),
            // and forgets every added job ID.
            mJobStore.Clear();

            ClearTree(false);

            mAddedJobItems.Clear();
        }
        /// <summary>
        /// Clears the treeview of job items
        /// </summary>
        /// <param name="clearSpecial"></param>
        private void ClearTree(bool clearSpecial)
        {
            mJobTree.Nodes.Clear();

            // With clearSpecial true the tree is left empty. InsertSavedJobItems relies on this
            // because the saved list supplies its own special nodes.
            if (!clearSpecial)
            {
                mJobTree.Nodes.Add(openNode);
                mJobTree.Nodes.Add(saveNode);
                mJobTree.Nodes.Add(closeNode);
            }
        }
        /// <summary>
        /// Adds a job item to the job store
        /// </summary>
        /// <param name="item"></param>
        public void Add(JobItem item)
        {
            // A job whose ID is already in the tree is ignored without any message.
            if (mAddedJobItems.Contains(item.JobID))
                return;

            mAddedJobItems.Add(item.JobID);

            TreeNode node = new TreeNode(item.DisplayName) {Tag = item};
            // The image key is the text of the item's Type, so the tree's image list needs an
            // entry named after each type.
            node.SelectedImageKey = node.ImageKey = item.Type.ToString();
            // New jobs go in ahead of the [Save] node, or of [Close] when files are not saved.
            mJobTree.Nodes.Insert(mJobTree.Nodes.Contains(saveNode) ? saveNode.Index : closeNode.Index, node);
        }
        /// <summary>
        /// Removes the selected node from the tree view
        /// </summary>
        public void RemoveSelected()
        {
            // Requires a selected node. Dropping its ID first lets the same job be added again
            // later.
            mAddedJobItems.Remove(((JobItem)mJobTree.SelectedNode.Tag).JobID);
            mJobTree.Nodes.Remove(mJobTree.SelectedNode);
        }
        /// <summary>
        /// Inserts job items into the tree view in order
        /// </summary>
        /// <param name="items"></param>
        public void InsertSavedJobItems(JobItem[] items)
        {
            // Special nodes are not re-added here because the saved item list contains them in
            // their saved positions.
            ClearTree(true);
            mAddedJobItems.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                JobItem jobItem = items[i];
                // Special items' IDs are recorded too, so they cannot be added a second time
                // through Add.
                mAddedJobItems.Add(jobItem.JobID);
                TreeNode node = new TreeNode(jobItem.DisplayName) {Tag = jobItem};
                node.SelectedImageKey = node.ImageKey = jobItem.Type.ToString();
                if (jobItem.IsSpecial)
                {
                    // Rebinds the special-node fields to the new nodes, matched by Name ignoring
                    // case. If the saved list lacks one of them, the field keeps its previous
                    // node, which is no longer in the tree.
                    if (string.Equals(jobItem.Name, "Save", StringComparison.InvariantCultureIgnoreCase))
                        saveNode = node;
                    else if (string.Equals(jobItem.Name, "Close", StringComparison.InvariantCultureIgnoreCase))
                        closeNode = node;
                    else if (string.Equals(jobItem.Name, "Open", StringComparison.InvariantCultureIgnoreCase))
                        openNode = node;
                }
                mJobTree.Nodes.Add(node);
            }
        }

        /// <summary>
        /// True when the string matches one of the three fixed special-job GUID strings, ignoring
        /// case.
        /// </summary>
        internal static bool IsSpecialJobItem(string jobID)
        {
            return string.Equals(jobID, "84B6E110-0969-4989-80C2-0F91C2384E86", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(jobID, "9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(jobID, "B5C92369-64E7-4187-9F00-DEB0B0118ACA", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Maps each of the three fixed GUID strings, compared ignoring case, to a special JobItem
        /// whose JobID is that same GUID.
        /// </summary>
        internal static JobItem CreateSpecialJobItem(string guid)
        {
            if(string.Equals(guid, "9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A",StringComparison.InvariantCultureIgnoreCase))
                return new JobItem(new Guid("9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A"), ESpecialJob.Open.ToString(), "Open", "", true);
			else if(string.Equals(guid, "B5C92369-64E7-4187-9F00-DEB0B0118ACA",StringComparison.InvariantCultureIgnoreCase))
                return new JobItem(new Guid("B5C92369-64E7-4187-9F00-DEB0B0118ACA"), ESpecialJob.Save.ToString(), "Save", "", true);
            else if(string.Equals(guid, "84B6E110-0969-4989-80C2-0F91C2384E86",StringComparison.InvariantCultureIgnoreCase))
                return new JobItem(new Guid("84B6E110-0969-4989-80C2-0F91C2384E86"), ESpecialJob.Close.ToString(), "Close", "", true);

            // Any other string yields null, so the caller must not assume a JobItem comes back.
            return null;
        }
    }
}
