namespace BatchProcess.Core.PDM
{
    partial class PDMImportForm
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
            this.tvVault = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pButtons = new System.Windows.Forms.Panel();
            this.bRefresh = new System.Windows.Forms.Button();
            this.bImport = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.pButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvVault
            // 
            this.tvVault.CheckBoxes = true;
            this.tvVault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvVault.ImageList = this.imageList;
            this.tvVault.Name = "tvVault";
            this.tvVault.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // pButtons
            // 
            this.pButtons.Controls.Add(this.bRefresh);
            this.pButtons.Controls.Add(this.bImport);
            this.pButtons.Controls.Add(this.bCancel);
            this.pButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pButtons.Size = new System.Drawing.Size(380, 40);
            this.pButtons.Name = "pButtons";
            this.pButtons.TabIndex = 1;
            // 
            // bRefresh
            // 
            this.bRefresh.Location = new System.Drawing.Point(8, 8);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(75, 24);
            this.bRefresh.TabIndex = 0;
            this.bRefresh.Text = "Refresh";
            this.bRefresh.Click += new System.EventHandler(this.BRefresh_Click);
            // 
            // bImport
            // 
            this.bImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bImport.Location = new System.Drawing.Point(216, 8);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(75, 24);
            this.bImport.TabIndex = 1;
            this.bImport.Text = "Import";
            this.bImport.Click += new System.EventHandler(this.BImport_Click);
            // 
            // bCancel
            // 
            this.bCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(297, 8);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 24);
            this.bCancel.TabIndex = 2;
            this.bCancel.Text = "Cancel";
            // 
            // PDMImportForm
            // 
            this.AcceptButton = this.bImport;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(380, 440);
            this.Controls.Add(this.tvVault);
            this.Controls.Add(this.pButtons);
            this.MinimizeBox = false;
            this.Name = "PDMImportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import from PDM vault";
            this.Shown += new System.EventHandler(this.PDMImportForm_Shown);
            this.pButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView tvVault;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel pButtons;
        private System.Windows.Forms.Button bRefresh;
        private System.Windows.Forms.Button bImport;
        private System.Windows.Forms.Button bCancel;
    }
}
