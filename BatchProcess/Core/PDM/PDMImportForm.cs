/*
 * Shows the vault as a checkable tree and, on Import, passes the vault files of the checked nodes
 * to the task pane, then closes with OK. The task pane's vault object rebuilds the tree each time
 * the form is shown or Refresh is clicked. Image keys registered in the constructor let the tree's
 * nodes pick their icons by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BatchProcess.Core.PDM
{
    /// <summary>
    /// Browses the logged-in vault and hands the checked files to the task pane's project list.
    /// </summary>
    internal partial class PDMImportForm : Form
    {
        private readonly BPTaskpane mTaskpane;

        public PDMImportForm(BPTaskpane taskpane)
        {
            InitializeComponent();
            mTaskpane = taskpane;

            // Keys as PDMVaultInformation gives them to the tree nodes.
            imageList.Images.Add("PDM", LocalizedResources.PDM);
            imageList.Images.Add("Folder", LocalizedResources.folder);
            imageList.Images.Add("SLDPRT", LocalizedResources.part);
            imageList.Images.Add("SLDASM", LocalizedResources.assembly);
            imageList.Images.Add("SLDDRW", LocalizedResources.drawing);
        }

        private void PDMImportForm_Shown(object sender, EventArgs e)
        {
            RefreshVault();
        }

        private void BRefresh_Click(object sender, EventArgs e)
        {
            RefreshVault();
        }

        private void RefreshVault()
        {
            // Clearing first drops the previous listing. BeginUpdate and EndUpdate hold back
            // repainting until the tree has been filled and expanded.
            tvVault.BeginUpdate();
            tvVault.Nodes.Clear();
            mTaskpane.PDMVault.Refresh(tvVault);
            tvVault.ExpandAll();
            tvVault.EndUpdate();
        }

        private void BImport_Click(object sender, EventArgs e)
        {
            // Folders and files missing from this computer are not imported.
            var files = (from node in CheckedNodes(tvVault.Nodes)
                         let tag = (PDMTag)node.Tag
                         where tag.Type == PDMTagType.File
                         select tag.FileInfo.EPDMFile).ToList();

            mTaskpane.ImportPDMFiles(files);
            // Setting DialogResult closes the form when it is shown as a dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Walks the tree depth first, parents before children, and also descends under unchecked
        /// nodes. A checked file inside an unchecked folder is therefore still returned.
        /// </summary>
        private static IEnumerable<TreeNode> CheckedNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                    yield return node;
                foreach (var child in CheckedNodes(node.Nodes))
                    yield return child;
            }
        }
    }
}
