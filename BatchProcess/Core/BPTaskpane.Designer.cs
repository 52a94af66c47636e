using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Messir.Windows.Forms;

namespace BatchProcess.Core
{
    public partial class BPTaskpane : UserControl, IBatchProcessTaskpane
    {
        #region InitializeComponent

        /// <summary>
        /// Builds the designer layout. Job tree node image keys must match imageListJobList key
        /// names; warning rows 0–5 auto-size, row 6 fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BPTaskpane));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("[Open]");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Print");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Custom Property Rules");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Save Model As");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Save Drawing As");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Replace Template");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Run Macro");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("[Save]");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("[Close]");
            this.ProjectList = new System.Windows.Forms.DataGridView();
            this.dgcImg = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgcName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProjectListContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.selectDrawingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAssembliesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cbReferenceMode = new System.Windows.Forms.CheckBox();
            this.lQuickTasks = new System.Windows.Forms.Label();
            this.lImportLabel = new System.Windows.Forms.Label();
            this.lCreateJob = new System.Windows.Forms.Label();
            this.tabStripProjectList = new Messir.Windows.Forms.TabStrip();
            this.toolOpenFile = new System.Windows.Forms.ToolStripButton();
            this.toolOpenDrawing = new System.Windows.Forms.ToolStripButton();
            this.toolOpenFolder = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolPreview = new System.Windows.Forms.ToolStripButton();
            this.toolDeleteFromList = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolAddRef = new System.Windows.Forms.ToolStripButton();
            this.toolAddDrawings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolPDMCheckout = new System.Windows.Forms.ToolStripButton();
            this.toolPDMCheckin = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.previewPictureBox = new System.Windows.Forms.PictureBox();
            this.panelProject = new System.Windows.Forms.Panel();
            this.bQuickFileReferencer = new BatchProcess.CustomControls.GlassButton();
            this.bQuickCustomProperties = new BatchProcess.CustomControls.GlassButton();
            this.bQuickToolsAssemblyReporter = new BatchProcess.CustomControls.GlassButton();
            this.bImportExternalFormats = new BatchProcess.CustomControls.GlassButton();
            this.bQuickRunMacro = new BatchProcess.CustomControls.GlassButton();
            this.bImportPDM = new BatchProcess.CustomControls.GlassButton();
            this.bImportRecent = new BatchProcess.CustomControls.GlassButton();
            this.bImportModel = new BatchProcess.CustomControls.GlassButton();
            this.bSettings = new BatchProcess.CustomControls.GlassButton();
            this.bImportFolder = new BatchProcess.CustomControls.GlassButton();
            this.bCreateJob = new BatchProcess.CustomControls.GlassButton();
            this.bImportFile = new BatchProcess.CustomControls.GlassButton();
            this.bProjectNew = new BatchProcess.CustomControls.GlassButton();
            this.bProjectOpen = new BatchProcess.CustomControls.GlassButton();
            this.bProjectTitle = new BatchProcess.CustomControls.GlassButton();
            this.bImportDocumentsTitle = new BatchProcess.CustomControls.GlassButton();
            this.bProjectSave = new BatchProcess.CustomControls.GlassButton();
            this.bQuickTasksTitle = new BatchProcess.CustomControls.GlassButton();
            this.panelJob = new System.Windows.Forms.Panel();
            this.bJobListEdit = new BatchProcess.CustomControls.GlassButton();
            this.cbOpenFilesQuickView = new System.Windows.Forms.CheckBox();
            this.cbPDMCheckin = new System.Windows.Forms.CheckBox();
            this.bJobMoveDown = new BatchProcess.CustomControls.GlassButton();
            this.bJobMoveUp = new BatchProcess.CustomControls.GlassButton();
            this.bSettings2 = new BatchProcess.CustomControls.GlassButton();
            this.cbSaveFilesBeforeClose = new System.Windows.Forms.CheckBox();
            this.cbJobOptionZoomToFit = new System.Windows.Forms.CheckBox();
            this.bSpecifyProject = new BatchProcess.CustomControls.GlassButton();
            this.bRunJob = new BatchProcess.CustomControls.GlassButton();
            this.bJobListRemove = new BatchProcess.CustomControls.GlassButton();
            this.bJobListAdd = new BatchProcess.CustomControls.GlassButton();
            this.bJobNew = new BatchProcess.CustomControls.GlassButton();
            this.bJobOpen = new BatchProcess.CustomControls.GlassButton();
            this.bJobTitle = new BatchProcess.CustomControls.GlassButton();
            this.bJobSave = new BatchProcess.CustomControls.GlassButton();
            this.glassButton1 = new BatchProcess.CustomControls.GlassButton();
            this.bJobListTitle = new BatchProcess.CustomControls.GlassButton();
            this.tvJobList = new System.Windows.Forms.TreeView();
            this.imageListJobList = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusProject = new System.Windows.Forms.ToolStripStatusLabel();
            this.versionNumberToolstripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.LicensePanel = new System.Windows.Forms.Panel();
            this.FreeTrialButton = new BatchProcess.CustomControls.GlassButton();
            this.TrialExpiredLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.glassButton3 = new BatchProcess.CustomControls.GlassButton();
            this.label1 = new System.Windows.Forms.Label();
            this.ActivateLicenseButton = new BatchProcess.CustomControls.GlassButton();
            this.CustomerIDText = new System.Windows.Forms.TextBox();
            this.TrialDaysLabel = new System.Windows.Forms.Label();
            this.TrialDaysLeftLabel = new System.Windows.Forms.Label();
            this.TrialPanel = new System.Windows.Forms.Panel();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.MasterLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SolidWorksUnavailableWarning = new System.Windows.Forms.Label();
            this.ControllerRemoteNotAllowedLabel = new System.Windows.Forms.Label();
            this.NoServerWarning = new System.Windows.Forms.Label();
            this.UnableToStartControllerLabel = new System.Windows.Forms.Label();
            this.ControllerCommunicationFaultLabel = new System.Windows.Forms.Label();
            this.SubPanel = new System.Windows.Forms.Panel();
            this.NoControllerInstalledLabel = new System.Windows.Forms.Label();
            this.ExternalFilesContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectList)).BeginInit();
            this.ProjectListContextMenu.SuspendLayout();
            this.tabStripProjectList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
            this.panelProject.SuspendLayout();
            this.panelJob.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.LicensePanel.SuspendLayout();
            this.TrialPanel.SuspendLayout();
            this.MainPanel.SuspendLayout();
            this.MasterLayoutPanel.SuspendLayout();
            this.SubPanel.SuspendLayout();
            this.ExternalFilesContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProjectList
            // 
            this.ProjectList.AllowUserToAddRows = false;
            this.ProjectList.AllowUserToDeleteRows = false;
            this.ProjectList.AllowUserToResizeColumns = false;
            this.ProjectList.AllowUserToResizeRows = false;
            this.ProjectList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProjectList.BackgroundColor = System.Drawing.Color.White;
            this.ProjectList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.ProjectList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ProjectList.ColumnHeadersVisible = false;
            this.ProjectList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgcImg,
            this.dgcName});
            this.ProjectList.ContextMenuStrip = this.ProjectListContextMenu;
            this.ProjectList.Location = new System.Drawing.Point(4, 123);
            this.ProjectList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ProjectList.Name = "ProjectList";
            this.ProjectList.RowHeadersVisible = false;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.ProjectList.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.ProjectList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ProjectList.Size = new System.Drawing.Size(572, 231);
            this.ProjectList.TabIndex = 0;
            this.ProjectList.SelectionChanged += new System.EventHandler(this.ProjectList_SelectionChanged);
            // 
            // dgcImg
            // 
            this.dgcImg.MinimumWidth = 25;
            this.dgcImg.Name = "dgcImg";
            this.dgcImg.ReadOnly = true;
            this.dgcImg.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgcImg.Width = 25;
            // 
            // dgcName
            // 
            this.dgcName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgcName.HeaderText = "Name";
            this.dgcName.MinimumWidth = 100;
            this.dgcName.Name = "dgcName";
            this.dgcName.ReadOnly = true;
            this.dgcName.ToolTipText = "Filename of document";
            // 
            // ProjectListContextMenu
            // 
            this.ProjectListContextMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ProjectListContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.selectDrawingsToolStripMenuItem,
            this.selectPartsToolStripMenuItem,
            this.selectAssembliesToolStripMenuItem,
            this.toolStripMenuItem2,
            this.deleteSelectedToolStripMenuItem});
            this.ProjectListContextMenu.Name = "ProjectListContextMenu";
            this.ProjectListContextMenu.Size = new System.Drawing.Size(225, 166);
            this.ProjectListContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ProjectListContextMenu_Opening);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(224, 30);
            this.selectAllToolStripMenuItem.Text = "&Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.SelectAllToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(221, 6);
            // 
            // selectDrawingsToolStripMenuItem
            // 
            this.selectDrawingsToolStripMenuItem.Name = "selectDrawingsToolStripMenuItem";
            this.selectDrawingsToolStripMenuItem.Size = new System.Drawing.Size(224, 30);
            this.selectDrawingsToolStripMenuItem.Text = "Select &Drawings";
            this.selectDrawingsToolStripMenuItem.Click += new System.EventHandler(this.SelectDrawingsToolStripMenuItem_Click);
            // 
            // selectPartsToolStripMenuItem
            // 
            this.selectPartsToolStripMenuItem.Name = "selectPartsToolStripMenuItem";
            this.selectPartsToolStripMenuItem.Size = new System.Drawing.Size(224, 30);
            this.selectPartsToolStripMenuItem.Text = "Select &Parts";
            this.selectPartsToolStripMenuItem.Click += new System.EventHandler(this.SelectPartsToolStripMenuItem_Click);
            // 
            // selectAssembliesToolStripMenuItem
            // 
            this.selectAssembliesToolStripMenuItem.Name = "selectAssembliesToolStripMenuItem";
            this.selectAssembliesToolStripMenuItem.Size = new System.Drawing.Size(224, 30);
            this.selectAssembliesToolStripMenuItem.Text = "Select &Assemblies";
            this.selectAssembliesToolStripMenuItem.Click += new System.EventHandler(this.SelectAssembliesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(221, 6);
            // 
            // deleteSelectedToolStripMenuItem
            // 
            this.deleteSelectedToolStripMenuItem.Name = "deleteSelectedToolStripMenuItem";
            this.deleteSelectedToolStripMenuItem.Size = new System.Drawing.Size(224, 30);
            this.deleteSelectedToolStripMenuItem.Text = "&Delete Selected";
            this.deleteSelectedToolStripMenuItem.Click += new System.EventHandler(this.DeleteSelectedToolStripMenuItem_Click);
            // 
            // cbReferenceMode
            // 
            this.cbReferenceMode.AutoSize = true;
            this.cbReferenceMode.BackColor = System.Drawing.Color.Transparent;
            this.cbReferenceMode.Checked = true;
            this.cbReferenceMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbReferenceMode.ForeColor = System.Drawing.Color.White;
            this.cbReferenceMode.Location = new System.Drawing.Point(9, 51);
            this.cbReferenceMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbReferenceMode.Name = "cbReferenceMode";
            this.cbReferenceMode.Size = new System.Drawing.Size(186, 24);
            this.cbReferenceMode.TabIndex = 4;
            this.cbReferenceMode.Text = "Auto-reference mode";
            this.cbReferenceMode.UseVisualStyleBackColor = false;
            this.cbReferenceMode.CheckedChanged += new System.EventHandler(this.CbReferenceMode_CheckedChanged);
            // 
            // lQuickTasks
            // 
            this.lQuickTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lQuickTasks.BackColor = System.Drawing.Color.Cornsilk;
            this.lQuickTasks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lQuickTasks.Location = new System.Drawing.Point(8, 640);
            this.lQuickTasks.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lQuickTasks.Name = "lQuickTasks";
            this.lQuickTasks.Size = new System.Drawing.Size(570, 48);
            this.lQuickTasks.TabIndex = 16;
            this.lQuickTasks.Text = "Quick tasks are performed on the selected items in real-time. ";
            this.lQuickTasks.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lImportLabel
            // 
            this.lImportLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lImportLabel.BackColor = System.Drawing.Color.Cornsilk;
            this.lImportLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lImportLabel.Location = new System.Drawing.Point(0, 478);
            this.lImportLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lImportLabel.Name = "lImportLabel";
            this.lImportLabel.Size = new System.Drawing.Size(570, 80);
            this.lImportLabel.TabIndex = 11;
            this.lImportLabel.Text = "As well as working with a single SolidWorks file and it\'s references, you can cre" +
                "ate a list of project files by importing SolidWorks files using the above button" +
                "s.";
            this.lImportLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lCreateJob
            // 
            this.lCreateJob.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lCreateJob.BackColor = System.Drawing.Color.Transparent;
            this.lCreateJob.ForeColor = System.Drawing.Color.White;
            this.lCreateJob.Location = new System.Drawing.Point(6, 694);
            this.lCreateJob.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lCreateJob.Name = "lCreateJob";
            this.lCreateJob.Size = new System.Drawing.Size(386, 71);
            this.lCreateJob.TabIndex = 17;
            this.lCreateJob.Text = "Once you have your list of files, you can create a new job or run a saved job on " +
                "them.";
            this.lCreateJob.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tabStripProjectList
            // 
            this.tabStripProjectList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabStripProjectList.AutoSize = false;
            this.tabStripProjectList.BackColor = System.Drawing.Color.Cornsilk;
            this.tabStripProjectList.Dock = System.Windows.Forms.DockStyle.None;
            this.tabStripProjectList.FlipButtons = false;
            this.tabStripProjectList.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tabStripProjectList.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tabStripProjectList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolOpenFile,
            this.toolOpenDrawing,
            this.toolOpenFolder,
            this.toolStripSeparator1,
            this.toolPreview,
            this.toolDeleteFromList,
            this.toolStripSeparator,
            this.toolPrint,
            this.toolStripSeparator2,
            this.toolAddRef,
            this.toolAddDrawings,
            this.toolStripSeparator3,
            this.toolPDMCheckout,
            this.toolPDMCheckin,
            this.toolStripSeparator4});
            this.tabStripProjectList.Location = new System.Drawing.Point(4, 82);
            this.tabStripProjectList.Name = "tabStripProjectList";
            this.tabStripProjectList.RenderStyle = System.Windows.Forms.ToolStripRenderMode.System;
            this.tabStripProjectList.SelectedTab = null;
            this.tabStripProjectList.Size = new System.Drawing.Size(578, 38);
            this.tabStripProjectList.TabIndex = 0;
            this.tabStripProjectList.Text = "tabStrip1";
            this.tabStripProjectList.UseVisualStyles = false;
            // 
            // toolOpenFile
            // 
            this.toolOpenFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolOpenFile.Image = global::BatchProcess.Core.LocalizedResources.openfile;
            this.toolOpenFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolOpenFile.Name = "toolOpenFile";
            this.toolOpenFile.Size = new System.Drawing.Size(28, 35);
            this.toolOpenFile.Text = "&Open File";
            this.toolOpenFile.Click += new System.EventHandler(this.ToolOpenFile_Click);
            // 
            // toolOpenDrawing
            // 
            this.toolOpenDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolOpenDrawing.Image = global::BatchProcess.Core.LocalizedResources.drawing;
            this.toolOpenDrawing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolOpenDrawing.Name = "toolOpenDrawing";
            this.toolOpenDrawing.Size = new System.Drawing.Size(28, 35);
            this.toolOpenDrawing.Text = "Open &Drawing";
            this.toolOpenDrawing.Click += new System.EventHandler(this.ToolOpenDrawing_Click);
            // 
            // toolOpenFolder
            // 
            this.toolOpenFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolOpenFolder.Image = global::BatchProcess.Core.LocalizedResources.folder;
            this.toolOpenFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolOpenFolder.Name = "toolOpenFolder";
            this.toolOpenFolder.Size = new System.Drawing.Size(28, 35);
            this.toolOpenFolder.Text = "Open &Folder";
            this.toolOpenFolder.Click += new System.EventHandler(this.ToolOpenFolder_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
            // 
            // toolPreview
            // 
            this.toolPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolPreview.Image = global::BatchProcess.Core.LocalizedResources.preview;
            this.toolPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolPreview.Name = "toolPreview";
            this.toolPreview.Size = new System.Drawing.Size(28, 35);
            this.toolPreview.Text = "Pre&view Image";
            this.toolPreview.MouseEnter += new System.EventHandler(this.ToolPreview_MouseEnter);
            this.toolPreview.MouseLeave += new System.EventHandler(this.ToolPreview_MouseLeave);
            // 
            // toolDeleteFromList
            // 
            this.toolDeleteFromList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolDeleteFromList.Image = global::BatchProcess.Core.LocalizedResources.delete;
            this.toolDeleteFromList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolDeleteFromList.Name = "toolDeleteFromList";
            this.toolDeleteFromList.Size = new System.Drawing.Size(28, 35);
            this.toolDeleteFromList.Text = "&Delete";
            this.toolDeleteFromList.ToolTipText = "Delete item from list";
            this.toolDeleteFromList.Click += new System.EventHandler(this.ToolDeleteFromList_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 38);
            // 
            // toolPrint
            // 
            this.toolPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolPrint.Image")));
            this.toolPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolPrint.Name = "toolPrint";
            this.toolPrint.Size = new System.Drawing.Size(28, 35);
            this.toolPrint.Text = "&Print";
            this.toolPrint.Click += new System.EventHandler(this.ToolPrint_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
            // 
            // toolAddRef
            // 
            this.toolAddRef.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolAddRef.Image = global::BatchProcess.Core.LocalizedResources.feature;
            this.toolAddRef.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolAddRef.Name = "toolAddRef";
            this.toolAddRef.Size = new System.Drawing.Size(28, 35);
            this.toolAddRef.Text = "Add File References";
            this.toolAddRef.Click += new System.EventHandler(this.ToolAddRef_Click);
            // 
            // toolAddDrawings
            // 
            this.toolAddDrawings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolAddDrawings.Image = global::BatchProcess.Core.LocalizedResources.drawinglink;
            this.toolAddDrawings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolAddDrawings.Name = "toolAddDrawings";
            this.toolAddDrawings.Size = new System.Drawing.Size(28, 35);
            this.toolAddDrawings.Text = "Add File Drawing References";
            this.toolAddDrawings.Click += new System.EventHandler(this.ToolAddDrawings_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 38);
            // 
            // toolPDMCheckout
            // 
            this.toolPDMCheckout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolPDMCheckout.Image = global::BatchProcess.Core.LocalizedResources.checkoutsmall;
            this.toolPDMCheckout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolPDMCheckout.Name = "toolPDMCheckout";
            this.toolPDMCheckout.Size = new System.Drawing.Size(28, 35);
            this.toolPDMCheckout.Text = "Check-out PDM file";
            this.toolPDMCheckout.Click += new System.EventHandler(this.ToolPDMCheckout_Click);
            // 
            // toolPDMCheckin
            // 
            this.toolPDMCheckin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolPDMCheckin.Image = global::BatchProcess.Core.LocalizedResources.checkinsmall;
            this.toolPDMCheckin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolPDMCheckin.Name = "toolPDMCheckin";
            this.toolPDMCheckin.Size = new System.Drawing.Size(28, 35);
            this.toolPDMCheckin.Text = "Check-in PDM File";
            this.toolPDMCheckin.Click += new System.EventHandler(this.ToolPDMCheckin_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 38);
            // 
            // previewPictureBox
            // 
            this.previewPictureBox.BackColor = System.Drawing.Color.White;
            this.previewPictureBox.Location = new System.Drawing.Point(6, 125);
            this.previewPictureBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.previewPictureBox.Name = "previewPictureBox";
            this.previewPictureBox.Size = new System.Drawing.Size(528, 231);
            this.previewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.previewPictureBox.TabIndex = 20;
            this.previewPictureBox.TabStop = false;
            this.previewPictureBox.Visible = false;
            // 
            // panelProject
            // 
            this.panelProject.BackColor = System.Drawing.Color.Transparent;
            this.panelProject.Controls.Add(this.previewPictureBox);
            this.panelProject.Controls.Add(this.tabStripProjectList);
            this.panelProject.Controls.Add(this.ProjectList);
            this.panelProject.Controls.Add(this.bQuickFileReferencer);
            this.panelProject.Controls.Add(this.bQuickCustomProperties);
            this.panelProject.Controls.Add(this.bQuickToolsAssemblyReporter);
            this.panelProject.Controls.Add(this.bImportExternalFormats);
            this.panelProject.Controls.Add(this.bQuickRunMacro);
            this.panelProject.Controls.Add(this.bImportPDM);
            this.panelProject.Controls.Add(this.bImportRecent);
            this.panelProject.Controls.Add(this.bImportModel);
            this.panelProject.Controls.Add(this.bSettings);
            this.panelProject.Controls.Add(this.bImportFolder);
            this.panelProject.Controls.Add(this.bCreateJob);
            this.panelProject.Controls.Add(this.lImportLabel);
            this.panelProject.Controls.Add(this.cbReferenceMode);
            this.panelProject.Controls.Add(this.bImportFile);
            this.panelProject.Controls.Add(this.lQuickTasks);
            this.panelProject.Controls.Add(this.bProjectNew);
            this.panelProject.Controls.Add(this.bProjectOpen);
            this.panelProject.Controls.Add(this.bProjectTitle);
            this.panelProject.Controls.Add(this.bImportDocumentsTitle);
            this.panelProject.Controls.Add(this.lCreateJob);
            this.panelProject.Controls.Add(this.bProjectSave);
            this.panelProject.Controls.Add(this.bQuickTasksTitle);
            this.panelProject.Location = new System.Drawing.Point(4, 5);
            this.panelProject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelProject.Name = "panelProject";
            this.panelProject.Padding = new System.Windows.Forms.Padding(0, 0, 0, 38);
            this.panelProject.Size = new System.Drawing.Size(584, 817);
            this.panelProject.TabIndex = 0;
            this.panelProject.Visible = false;
            // 
            // bQuickFileReferencer
            // 
            this.bQuickFileReferencer.AlternativeForm = true;
            this.bQuickFileReferencer.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bQuickFileReferencer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bQuickFileReferencer.BackColor = System.Drawing.Color.Magenta;
            this.bQuickFileReferencer.Enabled = false;
            this.bQuickFileReferencer.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bQuickFileReferencer.Location = new System.Drawing.Point(435, 598);
            this.bQuickFileReferencer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bQuickFileReferencer.Name = "bQuickFileReferencer";
            this.bQuickFileReferencer.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bQuickFileReferencer.Size = new System.Drawing.Size(147, 37);
            this.bQuickFileReferencer.TabIndex = 15;
            this.bQuickFileReferencer.Text = "File Referencer";
            this.bQuickFileReferencer.Visible = false;
            this.bQuickFileReferencer.Click += new System.EventHandler(this.BQuickFileReferencer_Click);
            // 
            // bQuickCustomProperties
            // 
            this.bQuickCustomProperties.AlternativeForm = true;
            this.bQuickCustomProperties.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bQuickCustomProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bQuickCustomProperties.BackColor = System.Drawing.SystemColors.ControlText;
            this.bQuickCustomProperties.Enabled = false;
            this.bQuickCustomProperties.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bQuickCustomProperties.Location = new System.Drawing.Point(267, 598);
            this.bQuickCustomProperties.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bQuickCustomProperties.Name = "bQuickCustomProperties";
            this.bQuickCustomProperties.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bQuickCustomProperties.Size = new System.Drawing.Size(194, 37);
            this.bQuickCustomProperties.TabIndex = 13;
            this.bQuickCustomProperties.Text = "Custom Properties";
            this.bQuickCustomProperties.Visible = false;
            this.bQuickCustomProperties.Click += new System.EventHandler(this.BQuickCustomProperties_Click);
            // 
            // bQuickToolsAssemblyReporter
            // 
            this.bQuickToolsAssemblyReporter.AlternativeForm = true;
            this.bQuickToolsAssemblyReporter.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bQuickToolsAssemblyReporter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bQuickToolsAssemblyReporter.BackColor = System.Drawing.SystemColors.ControlText;
            this.bQuickToolsAssemblyReporter.Enabled = false;
            this.bQuickToolsAssemblyReporter.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bQuickToolsAssemblyReporter.Location = new System.Drawing.Point(92, 598);
            this.bQuickToolsAssemblyReporter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bQuickToolsAssemblyReporter.Name = "bQuickToolsAssemblyReporter";
            this.bQuickToolsAssemblyReporter.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bQuickToolsAssemblyReporter.Size = new System.Drawing.Size(194, 37);
            this.bQuickToolsAssemblyReporter.TabIndex = 22;
            this.bQuickToolsAssemblyReporter.Text = "Assembly Reporter";
            this.bQuickToolsAssemblyReporter.Click += new System.EventHandler(this.BQuickToolsAssemblyReporter_Click);
            // 
            // bImportExternalFormats
            // 
            this.bImportExternalFormats.AlternativeForm = true;
            this.bImportExternalFormats.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportExternalFormats.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bImportExternalFormats.BackColor = System.Drawing.Color.Chartreuse;
            this.bImportExternalFormats.ForeColor = System.Drawing.Color.Black;
            this.bImportExternalFormats.Image = global::BatchProcess.Core.LocalizedResources.ImportFileJobs;
            this.bImportExternalFormats.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bImportExternalFormats.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportExternalFormats.Location = new System.Drawing.Point(-16, 437);
            this.bImportExternalFormats.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportExternalFormats.Name = "bImportExternalFormats";
            this.bImportExternalFormats.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportExternalFormats.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.bImportExternalFormats.Size = new System.Drawing.Size(279, 37);
            this.bImportExternalFormats.TabIndex = 21;
            this.bImportExternalFormats.Text = "ProE / DXF / DWG etc...";
            this.bImportExternalFormats.Click += new System.EventHandler(this.BImportExternalFormats_Click);
            // 
            // bQuickRunMacro
            // 
            this.bQuickRunMacro.AlternativeForm = true;
            this.bQuickRunMacro.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bQuickRunMacro.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bQuickRunMacro.BackColor = System.Drawing.Color.LimeGreen;
            this.bQuickRunMacro.Enabled = false;
            this.bQuickRunMacro.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bQuickRunMacro.Location = new System.Drawing.Point(-15, 598);
            this.bQuickRunMacro.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bQuickRunMacro.Name = "bQuickRunMacro";
            this.bQuickRunMacro.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bQuickRunMacro.Size = new System.Drawing.Size(134, 37);
            this.bQuickRunMacro.TabIndex = 14;
            this.bQuickRunMacro.Text = "Run Macro";
            this.bQuickRunMacro.Click += new System.EventHandler(this.BQuickRunMacro_Click);
            // 
            // bImportPDM
            // 
            this.bImportPDM.AlternativeForm = true;
            this.bImportPDM.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportPDM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bImportPDM.BackColor = System.Drawing.Color.Blue;
            this.bImportPDM.CornerRadius = 11;
            this.bImportPDM.Enabled = false;
            this.bImportPDM.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportPDM.Location = new System.Drawing.Point(434, 397);
            this.bImportPDM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportPDM.Name = "bImportPDM";
            this.bImportPDM.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportPDM.Size = new System.Drawing.Size(82, 37);
            this.bImportPDM.TabIndex = 20;
            this.bImportPDM.Text = "PDM";
            this.bImportPDM.Click += new System.EventHandler(this.BImportPDM_Click);
            // 
            // bImportRecent
            // 
            this.bImportRecent.AlternativeForm = true;
            this.bImportRecent.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportRecent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bImportRecent.BackColor = System.Drawing.Color.Red;
            this.bImportRecent.CornerRadius = 11;
            this.bImportRecent.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportRecent.Location = new System.Drawing.Point(288, 397);
            this.bImportRecent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportRecent.Name = "bImportRecent";
            this.bImportRecent.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportRecent.Size = new System.Drawing.Size(160, 37);
            this.bImportRecent.TabIndex = 10;
            this.bImportRecent.Text = "Recently Opened";
            this.bImportRecent.Click += new System.EventHandler(this.BImportRecent_Click);
            // 
            // bImportModel
            // 
            this.bImportModel.AlternativeForm = true;
            this.bImportModel.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportModel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bImportModel.BackColor = System.Drawing.Color.Gray;
            this.bImportModel.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportModel.Location = new System.Drawing.Point(158, 397);
            this.bImportModel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportModel.Name = "bImportModel";
            this.bImportModel.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportModel.Size = new System.Drawing.Size(146, 37);
            this.bImportModel.TabIndex = 9;
            this.bImportModel.Text = "Current Model";
            this.bImportModel.Click += new System.EventHandler(this.BImportModel_Click);
            // 
            // bSettings
            // 
            this.bSettings.AlternativeForm = true;
            this.bSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSettings.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.bSettings.Enabled = false;
            this.bSettings.Image = global::BatchProcess.Core.LocalizedResources.settings;
            this.bSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bSettings.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bSettings.Location = new System.Drawing.Point(436, 6);
            this.bSettings.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bSettings.Name = "bSettings";
            this.bSettings.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bSettings.Padding = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.bSettings.Size = new System.Drawing.Size(180, 72);
            this.bSettings.TabIndex = 5;
            this.bSettings.Text = "      Settings";
            this.bSettings.Click += new System.EventHandler(this.BSettings_Click);
            // 
            // bImportFolder
            // 
            this.bImportFolder.AlternativeForm = true;
            this.bImportFolder.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bImportFolder.Image = global::BatchProcess.Core.LocalizedResources.folder;
            this.bImportFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bImportFolder.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportFolder.Location = new System.Drawing.Point(66, 397);
            this.bImportFolder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportFolder.Name = "bImportFolder";
            this.bImportFolder.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportFolder.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.bImportFolder.ShineColor = System.Drawing.Color.Bisque;
            this.bImportFolder.Size = new System.Drawing.Size(130, 37);
            this.bImportFolder.TabIndex = 8;
            this.bImportFolder.Text = "Folder";
            this.bImportFolder.Click += new System.EventHandler(this.BImportFolder_Click);
            // 
            // bCreateJob
            // 
            this.bCreateJob.AlternativeForm = true;
            this.bCreateJob.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bCreateJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCreateJob.BackColor = System.Drawing.Color.Chartreuse;
            this.bCreateJob.ForeColor = System.Drawing.Color.Black;
            this.bCreateJob.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bCreateJob.Location = new System.Drawing.Point(400, 714);
            this.bCreateJob.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bCreateJob.Name = "bCreateJob";
            this.bCreateJob.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bCreateJob.Size = new System.Drawing.Size(176, 51);
            this.bCreateJob.TabIndex = 18;
            this.bCreateJob.Text = "Create Job";
            this.bCreateJob.Click += new System.EventHandler(this.BCreateJob_Click);
            // 
            // bImportFile
            // 
            this.bImportFile.AlternativeForm = true;
            this.bImportFile.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bImportFile.Image = global::BatchProcess.Core.LocalizedResources.part;
            this.bImportFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bImportFile.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportFile.Location = new System.Drawing.Point(-16, 397);
            this.bImportFile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportFile.Name = "bImportFile";
            this.bImportFile.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportFile.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.bImportFile.Size = new System.Drawing.Size(112, 37);
            this.bImportFile.TabIndex = 7;
            this.bImportFile.Text = "File";
            this.bImportFile.Click += new System.EventHandler(this.BImportFile_Click);
            // 
            // bProjectNew
            // 
            this.bProjectNew.AlternativeForm = true;
            this.bProjectNew.BackColor = System.Drawing.SystemColors.ControlText;
            this.bProjectNew.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bProjectNew.Location = new System.Drawing.Point(86, 5);
            this.bProjectNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bProjectNew.Name = "bProjectNew";
            this.bProjectNew.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bProjectNew.Size = new System.Drawing.Size(99, 37);
            this.bProjectNew.TabIndex = 1;
            this.bProjectNew.Text = "New...";
            this.bProjectNew.Click += new System.EventHandler(this.BProjectNew_Click);
            // 
            // bProjectOpen
            // 
            this.bProjectOpen.AlternativeForm = true;
            this.bProjectOpen.BackColor = System.Drawing.Color.LimeGreen;
            this.bProjectOpen.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bProjectOpen.Location = new System.Drawing.Point(164, 5);
            this.bProjectOpen.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bProjectOpen.Name = "bProjectOpen";
            this.bProjectOpen.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bProjectOpen.Size = new System.Drawing.Size(99, 37);
            this.bProjectOpen.TabIndex = 2;
            this.bProjectOpen.Text = "Load";
            this.bProjectOpen.Click += new System.EventHandler(this.BProjectOpen_Click);
            // 
            // bProjectTitle
            // 
            this.bProjectTitle.AlternativeForm = true;
            this.bProjectTitle.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bProjectTitle.BackColor = System.Drawing.Color.White;
            this.bProjectTitle.Enabled = false;
            this.bProjectTitle.ForeColor = System.Drawing.Color.Black;
            this.bProjectTitle.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bProjectTitle.Location = new System.Drawing.Point(-16, 5);
            this.bProjectTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bProjectTitle.Name = "bProjectTitle";
            this.bProjectTitle.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bProjectTitle.Size = new System.Drawing.Size(254, 37);
            this.bProjectTitle.TabIndex = 0;
            this.bProjectTitle.Text = "     Project:";
            this.bProjectTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bImportDocumentsTitle
            // 
            this.bImportDocumentsTitle.AlternativeForm = true;
            this.bImportDocumentsTitle.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bImportDocumentsTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bImportDocumentsTitle.BackColor = System.Drawing.Color.White;
            this.bImportDocumentsTitle.Enabled = false;
            this.bImportDocumentsTitle.ForeColor = System.Drawing.Color.Black;
            this.bImportDocumentsTitle.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bImportDocumentsTitle.Location = new System.Drawing.Point(-16, 363);
            this.bImportDocumentsTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bImportDocumentsTitle.Name = "bImportDocumentsTitle";
            this.bImportDocumentsTitle.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bImportDocumentsTitle.Size = new System.Drawing.Size(810, 46);
            this.bImportDocumentsTitle.TabIndex = 19;
            this.bImportDocumentsTitle.Text = "         Import Documents into Project List";
            this.bImportDocumentsTitle.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // bProjectSave
            // 
            this.bProjectSave.AlternativeForm = true;
            this.bProjectSave.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bProjectSave.BackColor = System.Drawing.Color.MediumBlue;
            this.bProjectSave.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bProjectSave.Location = new System.Drawing.Point(246, 5);
            this.bProjectSave.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bProjectSave.Name = "bProjectSave";
            this.bProjectSave.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bProjectSave.Size = new System.Drawing.Size(114, 37);
            this.bProjectSave.TabIndex = 3;
            this.bProjectSave.Text = "Save";
            this.bProjectSave.Click += new System.EventHandler(this.BProjectSave_Click);
            // 
            // bQuickTasksTitle
            // 
            this.bQuickTasksTitle.AlternativeForm = true;
            this.bQuickTasksTitle.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bQuickTasksTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bQuickTasksTitle.BackColor = System.Drawing.Color.White;
            this.bQuickTasksTitle.Enabled = false;
            this.bQuickTasksTitle.ForeColor = System.Drawing.Color.Black;
            this.bQuickTasksTitle.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bQuickTasksTitle.Location = new System.Drawing.Point(-16, 565);
            this.bQuickTasksTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bQuickTasksTitle.Name = "bQuickTasksTitle";
            this.bQuickTasksTitle.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bQuickTasksTitle.Size = new System.Drawing.Size(810, 46);
            this.bQuickTasksTitle.TabIndex = 12;
            this.bQuickTasksTitle.Text = "          Quick Tasks";
            this.bQuickTasksTitle.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // panelJob
            // 
            this.panelJob.BackColor = System.Drawing.Color.Transparent;
            this.panelJob.Controls.Add(this.bJobListEdit);
            this.panelJob.Controls.Add(this.cbOpenFilesQuickView);
            this.panelJob.Controls.Add(this.cbPDMCheckin);
            this.panelJob.Controls.Add(this.bJobMoveDown);
            this.panelJob.Controls.Add(this.bJobMoveUp);
            this.panelJob.Controls.Add(this.bSettings2);
            this.panelJob.Controls.Add(this.cbSaveFilesBeforeClose);
            this.panelJob.Controls.Add(this.cbJobOptionZoomToFit);
            this.panelJob.Controls.Add(this.bSpecifyProject);
            this.panelJob.Controls.Add(this.bRunJob);
            this.panelJob.Controls.Add(this.bJobListRemove);
            this.panelJob.Controls.Add(this.bJobListAdd);
            this.panelJob.Controls.Add(this.bJobNew);
            this.panelJob.Controls.Add(this.bJobOpen);
            this.panelJob.Controls.Add(this.bJobTitle);
            this.panelJob.Controls.Add(this.bJobSave);
            this.panelJob.Controls.Add(this.glassButton1);
            this.panelJob.Controls.Add(this.bJobListTitle);
            this.panelJob.Controls.Add(this.tvJobList);
            this.panelJob.Location = new System.Drawing.Point(626, 5);
            this.panelJob.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelJob.Name = "panelJob";
            this.panelJob.Padding = new System.Windows.Forms.Padding(0, 0, 0, 38);
            this.panelJob.Size = new System.Drawing.Size(508, 765);
            this.panelJob.TabIndex = 1;
            this.panelJob.Visible = false;
            // 
            // bJobListEdit
            // 
            this.bJobListEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bJobListEdit.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.bJobListEdit.Enabled = false;
            this.bJobListEdit.ForeColor = System.Drawing.Color.Black;
            this.bJobListEdit.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobListEdit.Location = new System.Drawing.Point(376, 200);
            this.bJobListEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobListEdit.Name = "bJobListEdit";
            this.bJobListEdit.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobListEdit.Size = new System.Drawing.Size(128, 51);
            this.bJobListEdit.TabIndex = 18;
            this.bJobListEdit.Text = "Edit Job";
            this.bJobListEdit.Click += new System.EventHandler(this.BJobListEdit_Click);
            // 
            // cbOpenFilesQuickView
            // 
            this.cbOpenFilesQuickView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbOpenFilesQuickView.AutoSize = true;
            this.cbOpenFilesQuickView.BackColor = System.Drawing.Color.Transparent;
            this.cbOpenFilesQuickView.ForeColor = System.Drawing.Color.White;
            this.cbOpenFilesQuickView.Location = new System.Drawing.Point(4, 530);
            this.cbOpenFilesQuickView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbOpenFilesQuickView.Name = "cbOpenFilesQuickView";
            this.cbOpenFilesQuickView.Size = new System.Drawing.Size(253, 24);
            this.cbOpenFilesQuickView.TabIndex = 17;
            this.cbOpenFilesQuickView.Text = "Open Files in Quick View mode";
            this.cbOpenFilesQuickView.UseVisualStyleBackColor = false;
            // 
            // cbPDMCheckin
            // 
            this.cbPDMCheckin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbPDMCheckin.AutoSize = true;
            this.cbPDMCheckin.BackColor = System.Drawing.Color.Transparent;
            this.cbPDMCheckin.Checked = true;
            this.cbPDMCheckin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPDMCheckin.Enabled = false;
            this.cbPDMCheckin.ForeColor = System.Drawing.Color.White;
            this.cbPDMCheckin.Location = new System.Drawing.Point(8, 601);
            this.cbPDMCheckin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbPDMCheckin.Name = "cbPDMCheckin";
            this.cbPDMCheckin.Size = new System.Drawing.Size(244, 24);
            this.cbPDMCheckin.TabIndex = 16;
            this.cbPDMCheckin.Text = "Check-in once finished (PDM)";
            this.cbPDMCheckin.UseVisualStyleBackColor = false;
            // 
            // bJobMoveDown
            // 
            this.bJobMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bJobMoveDown.BackColor = System.Drawing.SystemColors.Control;
            this.bJobMoveDown.Enabled = false;
            this.bJobMoveDown.ForeColor = System.Drawing.Color.Black;
            this.bJobMoveDown.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobMoveDown.Location = new System.Drawing.Point(376, 395);
            this.bJobMoveDown.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobMoveDown.Name = "bJobMoveDown";
            this.bJobMoveDown.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobMoveDown.Size = new System.Drawing.Size(128, 51);
            this.bJobMoveDown.TabIndex = 10;
            this.bJobMoveDown.Text = "Move Down";
            this.bJobMoveDown.Click += new System.EventHandler(this.BJobMoveDown_Click);
            // 
            // bJobMoveUp
            // 
            this.bJobMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bJobMoveUp.BackColor = System.Drawing.SystemColors.Control;
            this.bJobMoveUp.Enabled = false;
            this.bJobMoveUp.ForeColor = System.Drawing.Color.Black;
            this.bJobMoveUp.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobMoveUp.Location = new System.Drawing.Point(376, 335);
            this.bJobMoveUp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobMoveUp.Name = "bJobMoveUp";
            this.bJobMoveUp.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobMoveUp.Size = new System.Drawing.Size(128, 51);
            this.bJobMoveUp.TabIndex = 9;
            this.bJobMoveUp.Text = "Move Up";
            this.bJobMoveUp.Click += new System.EventHandler(this.BJobMoveUp_Click);
            // 
            // bSettings2
            // 
            this.bSettings2.AlternativeForm = true;
            this.bSettings2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSettings2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.bSettings2.Enabled = false;
            this.bSettings2.Image = global::BatchProcess.Core.LocalizedResources.settings;
            this.bSettings2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bSettings2.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bSettings2.Location = new System.Drawing.Point(362, 6);
            this.bSettings2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bSettings2.Name = "bSettings2";
            this.bSettings2.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bSettings2.Padding = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.bSettings2.Size = new System.Drawing.Size(180, 72);
            this.bSettings2.TabIndex = 4;
            this.bSettings2.Text = "      Settings";
            this.bSettings2.Click += new System.EventHandler(this.BSettings_Click);
            // 
            // cbSaveFilesBeforeClose
            // 
            this.cbSaveFilesBeforeClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbSaveFilesBeforeClose.AutoSize = true;
            this.cbSaveFilesBeforeClose.BackColor = System.Drawing.Color.Transparent;
            this.cbSaveFilesBeforeClose.Checked = true;
            this.cbSaveFilesBeforeClose.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSaveFilesBeforeClose.ForeColor = System.Drawing.Color.White;
            this.cbSaveFilesBeforeClose.Location = new System.Drawing.Point(8, 565);
            this.cbSaveFilesBeforeClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbSaveFilesBeforeClose.Name = "cbSaveFilesBeforeClose";
            this.cbSaveFilesBeforeClose.Size = new System.Drawing.Size(204, 24);
            this.cbSaveFilesBeforeClose.TabIndex = 13;
            this.cbSaveFilesBeforeClose.Text = "Save Files Before Close";
            this.cbSaveFilesBeforeClose.UseVisualStyleBackColor = false;
            this.cbSaveFilesBeforeClose.CheckedChanged += new System.EventHandler(this.CbSaveFilesBeforeClose_CheckedChanged);
            // 
            // cbJobOptionZoomToFit
            // 
            this.cbJobOptionZoomToFit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbJobOptionZoomToFit.AutoSize = true;
            this.cbJobOptionZoomToFit.BackColor = System.Drawing.Color.Transparent;
            this.cbJobOptionZoomToFit.Checked = true;
            this.cbJobOptionZoomToFit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbJobOptionZoomToFit.Enabled = false;
            this.cbJobOptionZoomToFit.ForeColor = System.Drawing.Color.White;
            this.cbJobOptionZoomToFit.Location = new System.Drawing.Point(273, 530);
            this.cbJobOptionZoomToFit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbJobOptionZoomToFit.Name = "cbJobOptionZoomToFit";
            this.cbJobOptionZoomToFit.Size = new System.Drawing.Size(168, 24);
            this.cbJobOptionZoomToFit.TabIndex = 12;
            this.cbJobOptionZoomToFit.Text = "Zoom-to-fit Models";
            this.cbJobOptionZoomToFit.UseVisualStyleBackColor = false;
            this.cbJobOptionZoomToFit.Visible = false;
            // 
            // bSpecifyProject
            // 
            this.bSpecifyProject.AlternativeForm = true;
            this.bSpecifyProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bSpecifyProject.BackColor = System.Drawing.SystemColors.Control;
            this.bSpecifyProject.ForeColor = System.Drawing.Color.Black;
            this.bSpecifyProject.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bSpecifyProject.Location = new System.Drawing.Point(18, 662);
            this.bSpecifyProject.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bSpecifyProject.Name = "bSpecifyProject";
            this.bSpecifyProject.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bSpecifyProject.Size = new System.Drawing.Size(183, 51);
            this.bSpecifyProject.TabIndex = 15;
            this.bSpecifyProject.Text = "Specify Project";
            this.bSpecifyProject.Click += new System.EventHandler(this.BSpecifyProject_Click);
            // 
            // bRunJob
            // 
            this.bRunJob.AlternativeForm = true;
            this.bRunJob.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bRunJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bRunJob.BackColor = System.Drawing.Color.Chartreuse;
            this.bRunJob.Enabled = false;
            this.bRunJob.ForeColor = System.Drawing.Color.Black;
            this.bRunJob.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bRunJob.Location = new System.Drawing.Point(390, 662);
            this.bRunJob.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bRunJob.Name = "bRunJob";
            this.bRunJob.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bRunJob.Size = new System.Drawing.Size(110, 51);
            this.bRunJob.TabIndex = 14;
            this.bRunJob.Text = "Run";
            this.bRunJob.Click += new System.EventHandler(this.BRunJob_Click);
            // 
            // bJobListRemove
            // 
            this.bJobListRemove.AlternativeForm = true;
            this.bJobListRemove.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bJobListRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bJobListRemove.BackColor = System.Drawing.Color.Red;
            this.bJobListRemove.Enabled = false;
            this.bJobListRemove.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobListRemove.Location = new System.Drawing.Point(376, 260);
            this.bJobListRemove.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobListRemove.Name = "bJobListRemove";
            this.bJobListRemove.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobListRemove.Size = new System.Drawing.Size(128, 51);
            this.bJobListRemove.TabIndex = 8;
            this.bJobListRemove.Text = "Remove Job";
            this.bJobListRemove.Click += new System.EventHandler(this.BJobListRemove_Click);
            // 
            // bJobListAdd
            // 
            this.bJobListAdd.AlternativeForm = true;
            this.bJobListAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bJobListAdd.BackColor = System.Drawing.Color.Chartreuse;
            this.bJobListAdd.ForeColor = System.Drawing.Color.Black;
            this.bJobListAdd.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobListAdd.Location = new System.Drawing.Point(376, 140);
            this.bJobListAdd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobListAdd.Name = "bJobListAdd";
            this.bJobListAdd.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobListAdd.Size = new System.Drawing.Size(128, 51);
            this.bJobListAdd.TabIndex = 7;
            this.bJobListAdd.Text = "Add Job";
            this.bJobListAdd.Click += new System.EventHandler(this.BJobListAdd_Click);
            // 
            // bJobNew
            // 
            this.bJobNew.AlternativeForm = true;
            this.bJobNew.BackColor = System.Drawing.SystemColors.ControlText;
            this.bJobNew.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobNew.Location = new System.Drawing.Point(86, 5);
            this.bJobNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobNew.Name = "bJobNew";
            this.bJobNew.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobNew.Size = new System.Drawing.Size(99, 37);
            this.bJobNew.TabIndex = 1;
            this.bJobNew.Text = "New...";
            this.bJobNew.Click += new System.EventHandler(this.BJobNew_Click);
            // 
            // bJobOpen
            // 
            this.bJobOpen.AlternativeForm = true;
            this.bJobOpen.BackColor = System.Drawing.Color.LimeGreen;
            this.bJobOpen.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobOpen.Location = new System.Drawing.Point(164, 5);
            this.bJobOpen.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobOpen.Name = "bJobOpen";
            this.bJobOpen.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobOpen.Size = new System.Drawing.Size(99, 37);
            this.bJobOpen.TabIndex = 2;
            this.bJobOpen.Text = "Load";
            this.bJobOpen.Click += new System.EventHandler(this.BJobOpen_Click);
            // 
            // bJobTitle
            // 
            this.bJobTitle.AlternativeForm = true;
            this.bJobTitle.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bJobTitle.BackColor = System.Drawing.Color.White;
            this.bJobTitle.Enabled = false;
            this.bJobTitle.ForeColor = System.Drawing.Color.Black;
            this.bJobTitle.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobTitle.Location = new System.Drawing.Point(-16, 5);
            this.bJobTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobTitle.Name = "bJobTitle";
            this.bJobTitle.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobTitle.Size = new System.Drawing.Size(254, 37);
            this.bJobTitle.TabIndex = 0;
            this.bJobTitle.Text = "     Job:";
            this.bJobTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bJobSave
            // 
            this.bJobSave.AlternativeForm = true;
            this.bJobSave.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bJobSave.BackColor = System.Drawing.Color.MediumBlue;
            this.bJobSave.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobSave.Location = new System.Drawing.Point(246, 5);
            this.bJobSave.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobSave.Name = "bJobSave";
            this.bJobSave.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobSave.Size = new System.Drawing.Size(114, 37);
            this.bJobSave.TabIndex = 3;
            this.bJobSave.Text = "Save";
            this.bJobSave.Click += new System.EventHandler(this.BJobSave_Click);
            // 
            // glassButton1
            // 
            this.glassButton1.AlternativeForm = true;
            this.glassButton1.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.glassButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glassButton1.BackColor = System.Drawing.Color.White;
            this.glassButton1.Enabled = false;
            this.glassButton1.ForeColor = System.Drawing.Color.Black;
            this.glassButton1.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.glassButton1.Location = new System.Drawing.Point(-28, 472);
            this.glassButton1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.glassButton1.Name = "glassButton1";
            this.glassButton1.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.glassButton1.Size = new System.Drawing.Size(572, 46);
            this.glassButton1.TabIndex = 11;
            this.glassButton1.Text = "         Quick Options";
            this.glassButton1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // bJobListTitle
            // 
            this.bJobListTitle.AlternativeForm = true;
            this.bJobListTitle.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bJobListTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bJobListTitle.BackColor = System.Drawing.Color.White;
            this.bJobListTitle.Enabled = false;
            this.bJobListTitle.ForeColor = System.Drawing.Color.Black;
            this.bJobListTitle.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bJobListTitle.Location = new System.Drawing.Point(-24, 85);
            this.bJobListTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bJobListTitle.Name = "bJobListTitle";
            this.bJobListTitle.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.bJobListTitle.Size = new System.Drawing.Size(572, 46);
            this.bJobListTitle.TabIndex = 5;
            this.bJobListTitle.Text = "         Create a list of jobs to perform on the project list";
            this.bJobListTitle.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // tvJobList
            // 
            this.tvJobList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvJobList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvJobList.FullRowSelect = true;
            this.tvJobList.HideSelection = false;
            this.tvJobList.ImageIndex = 0;
            this.tvJobList.ImageList = this.imageListJobList;
            this.tvJobList.Location = new System.Drawing.Point(18, 129);
            this.tvJobList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tvJobList.Name = "tvJobList";
            treeNode1.ImageKey = "Open";
            treeNode1.Name = "Node2";
            treeNode1.SelectedImageKey = "Open";
            treeNode1.Text = "[Open]";
            treeNode2.ImageKey = "PrintJobs";
            treeNode2.Name = "Node0";
            treeNode2.SelectedImageKey = "PrintJobs";
            treeNode2.Text = "Print";
            treeNode3.ImageKey = "CustomPropertyJobs";
            treeNode3.Name = "Node1";
            treeNode3.SelectedImageKey = "CustomPropertyJobs";
            treeNode3.Text = "Custom Property Rules";
            treeNode4.ImageKey = "SaveModelJobs";
            treeNode4.Name = "Node2";
            treeNode4.SelectedImageKey = "SaveModelJobs";
            treeNode4.Text = "Save Model As";
            treeNode5.ImageKey = "SaveDrawingJobs";
            treeNode5.Name = "Node0";
            treeNode5.SelectedImageKey = "SaveDrawingJobs";
            treeNode5.Text = "Save Drawing As";
            treeNode6.ImageKey = "ReplaceTemplateJobs";
            treeNode6.Name = "Node4";
            treeNode6.SelectedImageKey = "ReplaceTemplateJobs";
            treeNode6.Text = "Replace Template";
            treeNode7.ImageKey = "MacroJobs";
            treeNode7.Name = "Node3";
            treeNode7.SelectedImageKey = "MacroJobs";
            treeNode7.Text = "Run Macro";
            treeNode8.ImageKey = "Save";
            treeNode8.Name = "Node3";
            treeNode8.SelectedImageKey = "Save";
            treeNode8.Text = "[Save]";
            treeNode9.ImageKey = "Close";
            treeNode9.Name = "Node1";
            treeNode9.SelectedImageKey = "Close";
            treeNode9.Text = "[Close]";
            this.tvJobList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9});
            this.tvJobList.SelectedImageIndex = 0;
            this.tvJobList.Size = new System.Drawing.Size(348, 311);
            this.tvJobList.TabIndex = 6;
            this.tvJobList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvJobList_AfterSelect);
            // 
            // imageListJobList
            // 
            this.imageListJobList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListJobList.ImageStream")));
            this.imageListJobList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListJobList.Images.SetKeyName(0, "PrintJobs");
            this.imageListJobList.Images.SetKeyName(1, "CustomPropertyJobs");
            this.imageListJobList.Images.SetKeyName(2, "SaveModelJobs");
            this.imageListJobList.Images.SetKeyName(3, "SaveDrawingJobs");
            this.imageListJobList.Images.SetKeyName(4, "ReplaceTemplateJobs");
            this.imageListJobList.Images.SetKeyName(5, "MacroJobs");
            this.imageListJobList.Images.SetKeyName(6, "Save");
            this.imageListJobList.Images.SetKeyName(7, "Open");
            this.imageListJobList.Images.SetKeyName(8, "Close");
            this.imageListJobList.Images.SetKeyName(9, "ImportFileJobs");
            this.imageListJobList.Images.SetKeyName(10, "FileInfoJobs");
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.GhostWhite;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusProject,
            this.versionNumberToolstripLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 1172);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(2, 0, 21, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1839, 30);
            this.statusStrip1.TabIndex = 42;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusProject
            // 
            this.statusProject.Name = "statusProject";
            this.statusProject.Size = new System.Drawing.Size(75, 25);
            this.statusProject.Text = "Project: ";
            // 
            // versionNumberToolstripLabel
            // 
            this.versionNumberToolstripLabel.Name = "versionNumberToolstripLabel";
            this.versionNumberToolstripLabel.Size = new System.Drawing.Size(1741, 25);
            this.versionNumberToolstripLabel.Spring = true;
            this.versionNumberToolstripLabel.Text = "...";
            this.versionNumberToolstripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LicensePanel
            // 
            this.LicensePanel.BackColor = System.Drawing.Color.Transparent;
            this.LicensePanel.Controls.Add(this.FreeTrialButton);
            this.LicensePanel.Controls.Add(this.TrialExpiredLabel);
            this.LicensePanel.Controls.Add(this.label2);
            this.LicensePanel.Controls.Add(this.glassButton3);
            this.LicensePanel.Controls.Add(this.label1);
            this.LicensePanel.Controls.Add(this.ActivateLicenseButton);
            this.LicensePanel.Controls.Add(this.CustomerIDText);
            this.LicensePanel.Location = new System.Drawing.Point(1174, 5);
            this.LicensePanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.LicensePanel.Name = "LicensePanel";
            this.LicensePanel.Size = new System.Drawing.Size(494, 363);
            this.LicensePanel.TabIndex = 43;
            this.LicensePanel.Visible = false;
            // 
            // FreeTrialButton
            // 
            this.FreeTrialButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FreeTrialButton.BackColor = System.Drawing.Color.Aqua;
            this.FreeTrialButton.ForeColor = System.Drawing.Color.Black;
            this.FreeTrialButton.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.FreeTrialButton.Location = new System.Drawing.Point(132, 269);
            this.FreeTrialButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.FreeTrialButton.Name = "FreeTrialButton";
            this.FreeTrialButton.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.FreeTrialButton.Size = new System.Drawing.Size(357, 51);
            this.FreeTrialButton.TabIndex = 21;
            this.FreeTrialButton.Text = "Start FREE 50 Day Trial!";
            this.FreeTrialButton.Click += new System.EventHandler(this.FreeTrialButton_Click);
            // 
            // TrialExpiredLabel
            // 
            this.TrialExpiredLabel.ForeColor = System.Drawing.Color.Gold;
            this.TrialExpiredLabel.Location = new System.Drawing.Point(128, 174);
            this.TrialExpiredLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.TrialExpiredLabel.Name = "TrialExpiredLabel";
            this.TrialExpiredLabel.Size = new System.Drawing.Size(243, 35);
            this.TrialExpiredLabel.TabIndex = 20;
            this.TrialExpiredLabel.Text = "Trial has expired";
            this.TrialExpiredLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TrialExpiredLabel.Visible = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 211);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 35);
            this.label2.TabIndex = 19;
            this.label2.Text = "Customer ID";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // glassButton3
            // 
            this.glassButton3.AlternativeForm = true;
            this.glassButton3.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.glassButton3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glassButton3.BackColor = System.Drawing.Color.White;
            this.glassButton3.Enabled = false;
            this.glassButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.glassButton3.ForeColor = System.Drawing.Color.Black;
            this.glassButton3.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.glassButton3.Location = new System.Drawing.Point(-32, 17);
            this.glassButton3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.glassButton3.Name = "glassButton3";
            this.glassButton3.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.glassButton3.Size = new System.Drawing.Size(603, 54);
            this.glassButton3.TabIndex = 18;
            this.glassButton3.Text = "         BatchProcess 2 - Activation";
            this.glassButton3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Cornsilk;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(4, 82);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(484, 79);
            this.label1.TabIndex = 17;
            this.label1.Text = "BatchProcess requires activation before it can be used.\r\nEnter customer activation" +
                " code:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ActivateLicenseButton
            // 
            this.ActivateLicenseButton.AlternativeForm = true;
            this.ActivateLicenseButton.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.ActivateLicenseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ActivateLicenseButton.BackColor = System.Drawing.Color.Chartreuse;
            this.ActivateLicenseButton.ForeColor = System.Drawing.Color.Black;
            this.ActivateLicenseButton.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.ActivateLicenseButton.Location = new System.Drawing.Point(380, 203);
            this.ActivateLicenseButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ActivateLicenseButton.Name = "ActivateLicenseButton";
            this.ActivateLicenseButton.OuterBorderColor = System.Drawing.SystemColors.Highlight;
            this.ActivateLicenseButton.Size = new System.Drawing.Size(110, 51);
            this.ActivateLicenseButton.TabIndex = 15;
            this.ActivateLicenseButton.Text = "Activate";
            this.ActivateLicenseButton.Click += new System.EventHandler(this.ActivateLicenseButton_Click);
            // 
            // CustomerIDText
            // 
            this.CustomerIDText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CustomerIDText.Location = new System.Drawing.Point(132, 214);
            this.CustomerIDText.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CustomerIDText.Name = "CustomerIDText";
            this.CustomerIDText.Size = new System.Drawing.Size(260, 26);
            this.CustomerIDText.TabIndex = 16;
            // 
            // TrialDaysLabel
            // 
            this.TrialDaysLabel.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.TrialDaysLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TrialDaysLabel.Font = new System.Drawing.Font("Arial", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrialDaysLabel.Location = new System.Drawing.Point(0, 0);
            this.TrialDaysLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.TrialDaysLabel.Name = "TrialDaysLabel";
            this.TrialDaysLabel.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TrialDaysLabel.Size = new System.Drawing.Size(226, 36);
            this.TrialDaysLabel.TabIndex = 20;
            this.TrialDaysLabel.Text = "Trial";
            // 
            // TrialDaysLeftLabel
            // 
            this.TrialDaysLeftLabel.AutoSize = true;
            this.TrialDaysLeftLabel.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.TrialDaysLeftLabel.ForeColor = System.Drawing.Color.Red;
            this.TrialDaysLeftLabel.Location = new System.Drawing.Point(56, 8);
            this.TrialDaysLeftLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.TrialDaysLeftLabel.Name = "TrialDaysLeftLabel";
            this.TrialDaysLeftLabel.Size = new System.Drawing.Size(137, 20);
            this.TrialDaysLeftLabel.TabIndex = 44;
            this.TrialDaysLeftLabel.Text = "50 days remaining";
            // 
            // TrialPanel
            // 
            this.TrialPanel.BackColor = System.Drawing.Color.Transparent;
            this.TrialPanel.Controls.Add(this.TrialDaysLeftLabel);
            this.TrialPanel.Controls.Add(this.TrialDaysLabel);
            this.TrialPanel.Location = new System.Drawing.Point(210, 46);
            this.TrialPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TrialPanel.Name = "TrialPanel";
            this.TrialPanel.Size = new System.Drawing.Size(225, 37);
            this.TrialPanel.TabIndex = 45;
            this.TrialPanel.Visible = false;
            // 
            // MainPanel
            // 
            this.MainPanel.BackColor = System.Drawing.Color.Transparent;
            this.MainPanel.Controls.Add(this.MasterLayoutPanel);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(1839, 1172);
            this.MainPanel.TabIndex = 22;
            // 
            // MasterLayoutPanel
            // 
            this.MasterLayoutPanel.ColumnCount = 1;
            this.MasterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterLayoutPanel.Controls.Add(this.SolidWorksUnavailableWarning, 0, 0);
            this.MasterLayoutPanel.Controls.Add(this.ControllerRemoteNotAllowedLabel, 0, 1);
            this.MasterLayoutPanel.Controls.Add(this.NoServerWarning, 0, 2);
            this.MasterLayoutPanel.Controls.Add(this.UnableToStartControllerLabel, 0, 3);
            this.MasterLayoutPanel.Controls.Add(this.ControllerCommunicationFaultLabel, 0, 5);
            this.MasterLayoutPanel.Controls.Add(this.SubPanel, 0, 6);
            this.MasterLayoutPanel.Controls.Add(this.NoControllerInstalledLabel, 0, 4);
            this.MasterLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MasterLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.MasterLayoutPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MasterLayoutPanel.Name = "MasterLayoutPanel";
            this.MasterLayoutPanel.RowCount = 7;
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterLayoutPanel.Size = new System.Drawing.Size(1839, 1172);
            this.MasterLayoutPanel.TabIndex = 23;
            // 
            // SolidWorksUnavailableWarning
            // 
            this.SolidWorksUnavailableWarning.AutoSize = true;
            this.SolidWorksUnavailableWarning.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SolidWorksUnavailableWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SolidWorksUnavailableWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SolidWorksUnavailableWarning.ForeColor = System.Drawing.Color.Black;
            this.SolidWorksUnavailableWarning.Location = new System.Drawing.Point(0, 0);
            this.SolidWorksUnavailableWarning.Margin = new System.Windows.Forms.Padding(0);
            this.SolidWorksUnavailableWarning.Name = "SolidWorksUnavailableWarning";
            this.SolidWorksUnavailableWarning.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.SolidWorksUnavailableWarning.Size = new System.Drawing.Size(1839, 40);
            this.SolidWorksUnavailableWarning.TabIndex = 28;
            this.SolidWorksUnavailableWarning.Text = "The current BatchProcess Controller does not have access to SolidWorks. Change the" +
                " Server to send Jobs to another machine.";
            this.SolidWorksUnavailableWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.SolidWorksUnavailableWarning.Visible = false;
            // 
            // ControllerRemoteNotAllowedLabel
            // 
            this.ControllerRemoteNotAllowedLabel.AutoSize = true;
            this.ControllerRemoteNotAllowedLabel.BackColor = System.Drawing.Color.Red;
            this.ControllerRemoteNotAllowedLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ControllerRemoteNotAllowedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControllerRemoteNotAllowedLabel.ForeColor = System.Drawing.Color.White;
            this.ControllerRemoteNotAllowedLabel.Location = new System.Drawing.Point(0, 40);
            this.ControllerRemoteNotAllowedLabel.Margin = new System.Windows.Forms.Padding(0);
            this.ControllerRemoteNotAllowedLabel.Name = "ControllerRemoteNotAllowedLabel";
            this.ControllerRemoteNotAllowedLabel.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.ControllerRemoteNotAllowedLabel.Size = new System.Drawing.Size(1839, 40);
            this.ControllerRemoteNotAllowedLabel.TabIndex = 27;
            this.ControllerRemoteNotAllowedLabel.Text = "The BatchProcess Controller is active but does not allow remote connections from " +
                "this machine.";
            this.ControllerRemoteNotAllowedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ControllerRemoteNotAllowedLabel.Visible = false;
            // 
            // NoServerWarning
            // 
            this.NoServerWarning.AutoSize = true;
            this.NoServerWarning.BackColor = System.Drawing.Color.Red;
            this.NoServerWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.NoServerWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoServerWarning.ForeColor = System.Drawing.Color.White;
            this.NoServerWarning.Location = new System.Drawing.Point(0, 80);
            this.NoServerWarning.Margin = new System.Windows.Forms.Padding(0);
            this.NoServerWarning.Name = "NoServerWarning";
            this.NoServerWarning.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.NoServerWarning.Size = new System.Drawing.Size(1839, 40);
            this.NoServerWarning.TabIndex = 26;
            this.NoServerWarning.Text = "Unable to establish a connection to the BatchProcess Server. Please check your se" +
                "ttings in the Server tab of the Settings form and make sure the server is running" +
                ".";
            this.NoServerWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.NoServerWarning.Visible = false;
            // 
            // UnableToStartControllerLabel
            // 
            this.UnableToStartControllerLabel.AutoSize = true;
            this.UnableToStartControllerLabel.BackColor = System.Drawing.Color.Red;
            this.UnableToStartControllerLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.UnableToStartControllerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UnableToStartControllerLabel.ForeColor = System.Drawing.Color.White;
            this.UnableToStartControllerLabel.Location = new System.Drawing.Point(0, 120);
            this.UnableToStartControllerLabel.Margin = new System.Windows.Forms.Padding(0);
            this.UnableToStartControllerLabel.Name = "UnableToStartControllerLabel";
            this.UnableToStartControllerLabel.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.UnableToStartControllerLabel.Size = new System.Drawing.Size(1839, 40);
            this.UnableToStartControllerLabel.TabIndex = 25;
            this.UnableToStartControllerLabel.Text = "Found a local BatchProcess Controller but it has failed to start. Please check th" +
                "at BatchProcess is correctly installed.";
            this.UnableToStartControllerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.UnableToStartControllerLabel.Visible = false;
            // 
            // ControllerCommunicationFaultLabel
            // 
            this.ControllerCommunicationFaultLabel.AutoSize = true;
            this.ControllerCommunicationFaultLabel.BackColor = System.Drawing.Color.Red;
            this.ControllerCommunicationFaultLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ControllerCommunicationFaultLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControllerCommunicationFaultLabel.ForeColor = System.Drawing.Color.White;
            this.ControllerCommunicationFaultLabel.Location = new System.Drawing.Point(0, 200);
            this.ControllerCommunicationFaultLabel.Margin = new System.Windows.Forms.Padding(0);
            this.ControllerCommunicationFaultLabel.Name = "ControllerCommunicationFaultLabel";
            this.ControllerCommunicationFaultLabel.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.ControllerCommunicationFaultLabel.Size = new System.Drawing.Size(1839, 40);
            this.ControllerCommunicationFaultLabel.TabIndex = 23;
            this.ControllerCommunicationFaultLabel.Text = "BatchProcess cannot communicate with the local BatchProcess Controller. Please ma" +
                "nually close and restart the Controller (located in the system tray and BatchProc" +
                "ess start menu).";
            this.ControllerCommunicationFaultLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ControllerCommunicationFaultLabel.Visible = false;
            // 
            // SubPanel
            // 
            this.SubPanel.Controls.Add(this.TrialPanel);
            this.SubPanel.Controls.Add(this.LicensePanel);
            this.SubPanel.Controls.Add(this.panelJob);
            this.SubPanel.Controls.Add(this.panelProject);
            this.SubPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SubPanel.Location = new System.Drawing.Point(0, 240);
            this.SubPanel.Margin = new System.Windows.Forms.Padding(0);
            this.SubPanel.Name = "SubPanel";
            this.SubPanel.Size = new System.Drawing.Size(1839, 932);
            this.SubPanel.TabIndex = 24;
            // 
            // NoControllerInstalledLabel
            // 
            this.NoControllerInstalledLabel.AutoSize = true;
            this.NoControllerInstalledLabel.BackColor = System.Drawing.Color.Red;
            this.NoControllerInstalledLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.NoControllerInstalledLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoControllerInstalledLabel.ForeColor = System.Drawing.Color.White;
            this.NoControllerInstalledLabel.Location = new System.Drawing.Point(0, 160);
            this.NoControllerInstalledLabel.Margin = new System.Windows.Forms.Padding(0);
            this.NoControllerInstalledLabel.Name = "NoControllerInstalledLabel";
            this.NoControllerInstalledLabel.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.NoControllerInstalledLabel.Size = new System.Drawing.Size(1839, 40);
            this.NoControllerInstalledLabel.TabIndex = 22;
            this.NoControllerInstalledLabel.Text = "Unable to find a local BatchProcess Controller. Please check that BatchProcess is" +
                " correctly installed.";
            this.NoControllerInstalledLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.NoControllerInstalledLabel.Visible = false;
            // 
            // ExternalFilesContextMenuStrip
            // 
            this.ExternalFilesContextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ExternalFilesContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.folderToolStripMenuItem});
            this.ExternalFilesContextMenuStrip.Name = "ExternalFilesContextMenuStrip";
            this.ExternalFilesContextMenuStrip.Size = new System.Drawing.Size(135, 64);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(134, 30);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.FileToolStripMenuItem_Click);
            // 
            // folderToolStripMenuItem
            // 
            this.folderToolStripMenuItem.Name = "folderToolStripMenuItem";
            this.folderToolStripMenuItem.Size = new System.Drawing.Size(134, 30);
            this.folderToolStripMenuItem.Text = "F&older";
            this.folderToolStripMenuItem.Click += new System.EventHandler(this.FolderToolStripMenuItem_Click);
            // 
            // BPTaskpane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.statusStrip1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "BPTaskpane";
            this.Size = new System.Drawing.Size(1839, 1202);
            this.Load += new System.EventHandler(this.BPTaskpane_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ProjectList)).EndInit();
            this.ProjectListContextMenu.ResumeLayout(false);
            this.tabStripProjectList.ResumeLayout(false);
            this.tabStripProjectList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
            this.panelProject.ResumeLayout(false);
            this.panelProject.PerformLayout();
            this.panelJob.ResumeLayout(false);
            this.panelJob.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.LicensePanel.ResumeLayout(false);
            this.LicensePanel.PerformLayout();
            this.TrialPanel.ResumeLayout(false);
            this.TrialPanel.PerformLayout();
            this.MainPanel.ResumeLayout(false);
            this.MasterLayoutPanel.ResumeLayout(false);
            this.MasterLayoutPanel.PerformLayout();
            this.SubPanel.ResumeLayout(false);
            this.ExternalFilesContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
