namespace BatchProcess.Core.Jobs
{
    partial class JobSelectorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Local", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Online", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Print", "PrintJobs");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Custom Properties", "CustomPropertyJobs");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("File Info", "FileInfoJobs");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Save Model As", "SaveModelJobs");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Save Drawing As", "SaveDrawingJobs");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Import File", "ImportFileJobs");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Replace Template", "ReplaceTemplateJobs");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Macros", "MacroJobs");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Download Jobs", "DownloadJobs");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobSelectorForm));
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "Hello",
            "World"}, "Print");
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new UI.Glass.GlassPanel();
            this.lTitleDescription = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lTitle = new System.Windows.Forms.Label();
            this.JobTypeListView = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.bSelect = new BatchProcess.CustomControls.GlassButton();
            this.glassButton1 = new BatchProcess.CustomControls.GlassButton();
            this.JobHostPanel = new System.Windows.Forms.Panel();
            this.JobListView = new System.Windows.Forms.ListView();
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.bSaveJob = new BatchProcess.CustomControls.GlassButton();
            this.bCancel = new BatchProcess.CustomControls.GlassButton();
            this.bEditJob = new BatchProcess.CustomControls.GlassButton();
            this.bNewJob = new BatchProcess.CustomControls.GlassButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.JobHostPanel.SuspendLayout();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 204F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.JobTypeListView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.JobHostPanel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.ButtonPanel, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(904, 568);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 3);
            this.panel2.Controls.Add(this.lTitleDescription);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.lTitle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.GlassColor = System.Drawing.SystemColors.Window;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.MouseReflection = true;
            this.panel2.Name = "panel2";
            this.panel2.Opacity = 50;
            this.panel2.Radius = 5F;
            this.panel2.Size = new System.Drawing.Size(898, 59);
            this.panel2.TabIndex = 0;
            // 
            // lTitleDescription
            // 
            this.lTitleDescription.AutoSize = true;
            this.lTitleDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTitleDescription.Location = new System.Drawing.Point(10, 33);
            this.lTitleDescription.Name = "lTitleDescription";
            this.lTitleDescription.Size = new System.Drawing.Size(352, 13);
            this.lTitleDescription.TabIndex = 1;
            this.lTitleDescription.Text = "Manage all of the jobs in the Store, as well as download Live Online data.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::BatchProcess.Core.LocalizedResources.progress;
            this.pictureBox1.Location = new System.Drawing.Point(851, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTitle.ForeColor = System.Drawing.Color.Navy;
            this.lTitle.Location = new System.Drawing.Point(9, 9);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(142, 24);
            this.lTitle.TabIndex = 0;
            this.lTitle.Text = "Jobs Manager";
            // 
            // JobTypeListView
            // 
            this.JobTypeListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.JobTypeListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.JobTypeListView.Cursor = System.Windows.Forms.Cursors.Hand;
            this.JobTypeListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.JobTypeListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.JobTypeListView.FullRowSelect = true;
            listViewGroup1.Header = "Local";
            listViewGroup1.Name = "LocalGroup";
            listViewGroup2.Header = "Online";
            listViewGroup2.Name = "OnlineGroup";
            this.JobTypeListView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.JobTypeListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.JobTypeListView.HideSelection = false;
            listViewItem1.Group = listViewGroup1;
            listViewItem1.Tag = "PrintJobs";
            listViewItem2.Group = listViewGroup1;
            listViewItem2.Tag = "CustomPropertyJobs";
            listViewItem3.Group = listViewGroup1;
            listViewItem3.Tag = "FileInfoJobs";
            listViewItem4.Group = listViewGroup1;
            listViewItem4.Tag = "SaveModelJobs";
            listViewItem5.Group = listViewGroup1;
            listViewItem5.Tag = "SaveDrawingJobs";
            listViewItem6.Group = listViewGroup1;
            listViewItem6.Tag = "ImportFiles";
            listViewItem7.Group = listViewGroup1;
            listViewItem7.Tag = "ReplaceTemplateJobs";
            listViewItem8.Group = listViewGroup1;
            listViewItem8.Tag = "MacroJobs";
            listViewItem9.Group = listViewGroup2;
            listViewItem9.Tag = "DownloadJobs";
            this.JobTypeListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9});
            this.JobTypeListView.LargeImageList = this.imageList1;
            this.JobTypeListView.Location = new System.Drawing.Point(6, 68);
            this.JobTypeListView.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.JobTypeListView.MultiSelect = false;
            this.JobTypeListView.Name = "JobTypeListView";
            this.JobTypeListView.Size = new System.Drawing.Size(195, 452);
            this.JobTypeListView.SmallImageList = this.imageList1;
            this.JobTypeListView.TabIndex = 1;
            this.JobTypeListView.TileSize = new System.Drawing.Size(184, 50);
            this.JobTypeListView.UseCompatibleStateImageBehavior = false;
            this.JobTypeListView.View = System.Windows.Forms.View.SmallIcon;
            this.JobTypeListView.SelectedIndexChanged += new System.EventHandler(this.JobTypeListView_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "SaveDrawingJobs");
            this.imageList1.Images.SetKeyName(1, "SaveModelJobs");
            this.imageList1.Images.SetKeyName(2, "PrintJobs");
            this.imageList1.Images.SetKeyName(3, "ReplaceTemplateJobs");
            this.imageList1.Images.SetKeyName(4, "MacroJobs");
            this.imageList1.Images.SetKeyName(5, "DownloadJobs");
            this.imageList1.Images.SetKeyName(6, "CustomPropertyJobs");
            this.imageList1.Images.SetKeyName(7, "ImportFileJobs");
            this.imageList1.Images.SetKeyName(8, "FileInfoJobs");
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.bSelect);
            this.panel1.Controls.Add(this.glassButton1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(207, 526);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(694, 39);
            this.panel1.TabIndex = 4;
            // 
            // bSelect
            // 
            this.bSelect.AlternativeForm = true;
            this.bSelect.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.bSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bSelect.BackColor = System.Drawing.Color.Cornsilk;
            this.bSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bSelect.Enabled = false;
            this.bSelect.ForeColor = System.Drawing.Color.Black;
            this.bSelect.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bSelect.Location = new System.Drawing.Point(597, 3);
            this.bSelect.Name = "bSelect";
            this.bSelect.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bSelect.Size = new System.Drawing.Size(94, 33);
            this.bSelect.TabIndex = 1;
            this.bSelect.Text = "Select Job";
            // 
            // glassButton1
            // 
            this.glassButton1.AlternativeForm = true;
            this.glassButton1.AlternativeFormDirection = BatchProcess.CustomControls.GlassButton.Direction.Right;
            this.glassButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.glassButton1.BackColor = System.Drawing.Color.Red;
            this.glassButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.glassButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.glassButton1.GlowColor = System.Drawing.Color.Red;
            this.glassButton1.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.glassButton1.Location = new System.Drawing.Point(567, 3);
            this.glassButton1.Name = "glassButton1";
            this.glassButton1.OuterBorderColor = System.Drawing.Color.Red;
            this.glassButton1.Size = new System.Drawing.Size(47, 33);
            this.glassButton1.TabIndex = 0;
            this.glassButton1.Text = "X";
            // 
            // JobHostPanel
            // 
            this.JobHostPanel.BackColor = System.Drawing.Color.White;
            this.JobHostPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.JobHostPanel.Controls.Add(this.JobListView);
            this.JobHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.JobHostPanel.Location = new System.Drawing.Point(207, 68);
            this.JobHostPanel.Name = "JobHostPanel";
            this.JobHostPanel.Size = new System.Drawing.Size(544, 452);
            this.JobHostPanel.TabIndex = 2;
            // 
            // JobListView
            // 
            this.JobListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.JobListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader2,
            this.columnHeader1});
            this.JobListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.JobListView.FullRowSelect = true;
            this.JobListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.JobListView.HideSelection = false;
            this.JobListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem10});
            this.JobListView.LargeImageList = this.imageList2;
            this.JobListView.Location = new System.Drawing.Point(0, 0);
            this.JobListView.Name = "JobListView";
            this.JobListView.Size = new System.Drawing.Size(542, 450);
            this.JobListView.SmallImageList = this.imageList2;
            this.JobListView.TabIndex = 0;
            this.JobListView.UseCompatibleStateImageBehavior = false;
            this.JobListView.View = System.Windows.Forms.View.Details;
            this.JobListView.SelectedIndexChanged += new System.EventHandler(this.JobListView_SelectedIndexChanged);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 20;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 120;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Description";
            this.columnHeader1.Width = 364;
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "SaveDrawingJobs");
            this.imageList2.Images.SetKeyName(1, "SaveModelJobs");
            this.imageList2.Images.SetKeyName(2, "PrintJobs");
            this.imageList2.Images.SetKeyName(3, "ReplaceTemplateJobs");
            this.imageList2.Images.SetKeyName(4, "MacroJobs");
            this.imageList2.Images.SetKeyName(5, "DownloadJobs");
            this.imageList2.Images.SetKeyName(6, "Compound");
            this.imageList2.Images.SetKeyName(7, "CustomPropertyJobs");
            this.imageList2.Images.SetKeyName(8, "ImportFileJobs");
            this.imageList2.Images.SetKeyName(9, "FileInfoJobs");
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.bSaveJob);
            this.ButtonPanel.Controls.Add(this.bCancel);
            this.ButtonPanel.Controls.Add(this.bEditJob);
            this.ButtonPanel.Controls.Add(this.bNewJob);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ButtonPanel.Location = new System.Drawing.Point(757, 68);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(144, 452);
            this.ButtonPanel.TabIndex = 3;
            // 
            // bSaveJob
            // 
            this.bSaveJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSaveJob.BackColor = System.Drawing.Color.Silver;
            this.bSaveJob.Enabled = false;
            this.bSaveJob.ForeColor = System.Drawing.Color.Black;
            this.bSaveJob.GlowColor = System.Drawing.Color.Blue;
            this.bSaveJob.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bSaveJob.Location = new System.Drawing.Point(3, 81);
            this.bSaveJob.Name = "bSaveJob";
            this.bSaveJob.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bSaveJob.ShineColor = System.Drawing.Color.Snow;
            this.bSaveJob.Size = new System.Drawing.Size(138, 33);
            this.bSaveJob.TabIndex = 2;
            this.bSaveJob.Text = "Save Job";
            this.bSaveJob.Visible = false;
            this.bSaveJob.Click += new System.EventHandler(this.bSaveJob_Click);
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.BackColor = System.Drawing.Color.Silver;
            this.bCancel.ForeColor = System.Drawing.Color.Black;
            this.bCancel.GlowColor = System.Drawing.Color.Blue;
            this.bCancel.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bCancel.Location = new System.Drawing.Point(3, 120);
            this.bCancel.Name = "bCancel";
            this.bCancel.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bCancel.ShineColor = System.Drawing.Color.Snow;
            this.bCancel.Size = new System.Drawing.Size(138, 33);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "Cancel";
            this.bCancel.Visible = false;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bEditJob
            // 
            this.bEditJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bEditJob.BackColor = System.Drawing.Color.Silver;
            this.bEditJob.Enabled = false;
            this.bEditJob.ForeColor = System.Drawing.Color.Black;
            this.bEditJob.GlowColor = System.Drawing.Color.Blue;
            this.bEditJob.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bEditJob.Location = new System.Drawing.Point(3, 42);
            this.bEditJob.Name = "bEditJob";
            this.bEditJob.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bEditJob.ShineColor = System.Drawing.Color.Snow;
            this.bEditJob.Size = new System.Drawing.Size(138, 33);
            this.bEditJob.TabIndex = 1;
            this.bEditJob.Text = "Edit Job";
            this.bEditJob.Click += new System.EventHandler(this.bEditJob_Click);
            // 
            // bNewJob
            // 
            this.bNewJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bNewJob.BackColor = System.Drawing.Color.Silver;
            this.bNewJob.Enabled = false;
            this.bNewJob.ForeColor = System.Drawing.Color.Black;
            this.bNewJob.GlowColor = System.Drawing.Color.Blue;
            this.bNewJob.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bNewJob.Location = new System.Drawing.Point(3, 3);
            this.bNewJob.Name = "bNewJob";
            this.bNewJob.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bNewJob.ShineColor = System.Drawing.Color.Snow;
            this.bNewJob.Size = new System.Drawing.Size(138, 33);
            this.bNewJob.TabIndex = 0;
            this.bNewJob.Text = "New Job";
            this.bNewJob.Click += new System.EventHandler(this.bNewJob_Click);
            // 
            // JobSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(904, 568);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.FormImage = global::BatchProcess.Core.LocalizedResources.background;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(910, 593);
            this.Name = "JobSelectorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jobs";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.JobHostPanel.ResumeLayout(false);
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private UI.Glass.GlassPanel panel2;
        internal System.Windows.Forms.Label lTitleDescription;
        private System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.ListView JobTypeListView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        internal BatchProcess.CustomControls.GlassButton bSelect;
        private BatchProcess.CustomControls.GlassButton glassButton1;
        private System.Windows.Forms.Panel JobHostPanel;
        private System.Windows.Forms.ListView JobListView;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.Panel ButtonPanel;
        internal BatchProcess.CustomControls.GlassButton bNewJob;
        internal BatchProcess.CustomControls.GlassButton bCancel;
        internal BatchProcess.CustomControls.GlassButton bEditJob;
        internal BatchProcess.CustomControls.GlassButton bSaveJob;
    }
}
