/*
 * Copies values between a SettingsStore and the form's controls. Each time the form becomes
 * visible, the controls are refreshed from the store. OK commits any grid cell still being edited,
 * copies the controls back into the store, saves the store and then closes. Cancel closes through
 * its DialogResult alone, so nothing is written. Named location lists appear as one grid row per
 * name, with the folders joined by ';', and are split again on the way back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BatchProcess.Core.Support;

namespace BatchProcess.Core.Settings
{
    /// <summary>
    /// Edits the settings store: the controller server, the PDM login, the general options, the
    /// store and online catalogue locations and the named location lists. OK writes them to the
    /// store and saves it; Cancel leaves the store as it was.
    /// </summary>
    internal class SettingsForm : Form
    {
        private readonly IBatchProcessTaskpane mTaskpane;
        /// <summary>
        /// The store is edited in place, so anyone holding the same object sees the new values once
        /// OK has copied them in.
        /// </summary>
        private readonly SettingsStore mSettings;

        public SettingsForm(IBatchProcessTaskpane taskpane, SettingsStore settings)
        {
            InitializeComponent();

            mTaskpane = taskpane;
            mSettings = settings;
        }

        /// <summary>
        /// The store's values are shown each time the dialog opens, so a cancelled edit is not
        /// shown again.
        /// </summary>
        private void LoadSettingsToUI()
        {
            cbServerName.Text = mSettings.WCF_ServerName;
            tbVault.Text = mSettings.PDM_Vault;
            tbUsername.Text = mSettings.PDM_Username;
            tbPassword.Text = mSettings.PDM_Password;
            cbSkipEmptyJobListItems.Checked = mSettings.General_SkipEmptyJobListItems;
            cbAllowDuplicateEntries.Checked = mSettings.General_AllowDuplicateEntries;
            tbStoreLocation.Text = mSettings.StoreManager_StoreLocation;
            tbCatalogueLocation.Text = mSettings.Online_CatalogueLocation;
            tbDiscoveryAddress.Text = mSettings.WCF_DiscoveryAddress;

            // Each location is one row, its folders joined by ';'.
            gridLocations.Rows.Clear();
            foreach (KeyValuePair<string, List<string>> location in mSettings.Locations)
                gridLocations.Rows.Add(location.Key, string.Join(";", location.Value.ToArray()));
        }

        private void LoadUIToSettings()
        {
            // The server name, store location, catalogue location and discovery address are
            // trimmed. The vault, user name and password are kept exactly as typed.
            mSettings.WCF_ServerName = cbServerName.Text.Trim();
            mSettings.PDM_Vault = tbVault.Text;
            mSettings.PDM_Username = tbUsername.Text;
            mSettings.PDM_Password = tbPassword.Text;
            mSettings.General_SkipEmptyJobListItems = cbSkipEmptyJobListItems.Checked;
            mSettings.General_AllowDuplicateEntries = cbAllowDuplicateEntries.Checked;
            mSettings.StoreManager_StoreLocation = tbStoreLocation.Text.Trim();
            mSettings.Online_CatalogueLocation = tbCatalogueLocation.Text.Trim();
            mSettings.WCF_DiscoveryAddress = tbDiscoveryAddress.Text.Trim();

            // Rows without a name are dropped; a repeated name adds its folders to the first.
            mSettings.Locations = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            // Names are compared ignoring case, so "Parts" and "parts" merge under the spelling
            // that was read first.
            foreach (DataGridViewRow row in gridLocations.Rows)
            {
                // A cell that was never edited holds null, so ?? turns it into an empty string
                // before Trim.
                string name = ((string)row.Cells[0].Value ?? string.Empty).Trim();
                // IsNewRow skips the blank row that the grid keeps for appending.
                if (row.IsNewRow || name.Length == 0)
                    continue;

                if (!mSettings.Locations.ContainsKey(name))
                    mSettings.Locations.Add(name, new List<string>());
                // Splitting drops empty pieces and then trims each folder, so "A; B;;" gives "A"
                // and "B".
                mSettings.Locations[name].AddRange(((string)row.Cells[1].Value ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()));
            }
        }

        #region UI Event Handlers

        private void SettingsForm_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires on both show and hide. Reloading only on show means a cancelled
            // edit is replaced by the store's values the next time the form opens.
            if (Visible)
                LoadSettingsToUI();
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited; without this, the last value typed would not yet be
            // in the cell's Value.
            gridLocations.EndEdit();
            LoadUIToSettings();
            // The save happens before DialogResult is set, because setting DialogResult closes the
            // modal form. If Save throws, the form stays open, although the store object already
            // holds the new values.
            mSettings.Save();
            DialogResult = DialogResult.OK;
        }

        private void bFindServers_Click(object sender, EventArgs e)
        {
            // The controllers that answer are offered in the list; the typed name stays.
            Cursor = Cursors.WaitCursor;
            cbServerName.Items.Clear();
            // Discovery uses the trimmed address from the form, not the saved one, so an unsaved
            // address can be tried.
            cbServerName.Items.AddRange(ControllerDiscovery.Discover(tbDiscoveryAddress.Text.Trim()));
            Cursor = Cursors.Default;
        }

        private void bStoreLocation_Click(object sender, EventArgs e)
        {
            // Starts the file dialog at the current path. CheckFileExists is false, so a file that
            // does not exist yet can be chosen.
            openFileDialog1.FileName = tbStoreLocation.Text;
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                tbStoreLocation.Text = openFileDialog1.FileName;
        }

        #endregion

        #region Windows Form Designer generated code

        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private ComboBox cbServerName;
        private Button bFindServers;
        private TextBox tbVault;
        private TextBox tbUsername;
        private TextBox tbPassword;
        private CheckBox cbSkipEmptyJobListItems;
        private CheckBox cbAllowDuplicateEntries;
        private TextBox tbStoreLocation;
        private Button bStoreLocation;
        private TextBox tbCatalogueLocation;
        private Label label9;
        private TextBox tbDiscoveryAddress;
        private DataGridView gridLocations;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colPaths;
        private FlowLayoutPanel panel1;
        private Button bOK;
        private Button bCancel;
        private OpenFileDialog openFileDialog1;
        private ToolTip toolTip1;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// In the table, the first ten rows size to their fields, row 10 gives the grid all the
        /// remaining height, and row 11 holds the buttons at a fixed 35 pixels. bOK has no
        /// DialogResult of its own; its click handler sets one only after the save.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbServerName = new System.Windows.Forms.ComboBox();
            this.bFindServers = new System.Windows.Forms.Button();
            this.tbVault = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.cbSkipEmptyJobListItems = new System.Windows.Forms.CheckBox();
            this.cbAllowDuplicateEntries = new System.Windows.Forms.CheckBox();
            this.tbStoreLocation = new System.Windows.Forms.TextBox();
            this.bStoreLocation = new System.Windows.Forms.Button();
            this.tbCatalogueLocation = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbDiscoveryAddress = new System.Windows.Forms.TextBox();
            this.gridLocations = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPaths = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLocations)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbServerName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.bFindServers, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbVault, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbUsername, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbPassword, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbSkipEmptyJobListItems, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.cbAllowDuplicateEntries, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tbStoreLocation, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.bStoreLocation, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.tbCatalogueLocation, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.tbDiscoveryAddress, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.label8, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.gridLocations, 0, 10);
            this.tableLayoutPanel1.SetColumnSpan(this.gridLocations, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 11);
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 12;
            for (int i = 0; i < 10; i++)
                this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Name = "label1";
            this.label1.Text = "Controller Server";
            // 
            // cbServerName
            // 
            this.cbServerName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbServerName.Name = "cbServerName";
            this.cbServerName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cbServerName, "The machine whose controller runs the jobs; localhost for this one.");
            // 
            // bFindServers
            // 
            this.bFindServers.Name = "bFindServers";
            this.bFindServers.Size = new System.Drawing.Size(34, 22);
            this.bFindServers.TabIndex = 2;
            this.bFindServers.Text = "...";
            this.toolTip1.SetToolTip(this.bFindServers, "Find the controllers on the network");
            this.bFindServers.Click += new System.EventHandler(this.bFindServers_Click);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Name = "label2";
            this.label2.Text = "PDM Vault";
            // 
            // tbVault
            // 
            this.tbVault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbVault.Name = "tbVault";
            this.tbVault.TabIndex = 3;
            this.toolTip1.SetToolTip(this.tbVault, "The PDM vault to log in to at start; empty for none.");
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Name = "label3";
            this.label3.Text = "PDM User";
            // 
            // tbUsername
            // 
            this.tbUsername.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Name = "label4";
            this.label4.Text = "PDM Password";
            // 
            // tbPassword
            // 
            this.tbPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.TabIndex = 7;
            // 
            // cbSkipEmptyJobListItems
            // 
            this.cbSkipEmptyJobListItems.AutoSize = true;
            this.cbSkipEmptyJobListItems.Name = "cbSkipEmptyJobListItems";
            this.cbSkipEmptyJobListItems.TabIndex = 8;
            this.cbSkipEmptyJobListItems.Text = "Skip files no job in the list acts on";
            this.cbSkipEmptyJobListItems.UseVisualStyleBackColor = true;
            // 
            // cbAllowDuplicateEntries
            // 
            this.cbAllowDuplicateEntries.AutoSize = true;
            this.cbAllowDuplicateEntries.Name = "cbAllowDuplicateEntries";
            this.cbAllowDuplicateEntries.TabIndex = 9;
            this.cbAllowDuplicateEntries.Text = "Allow the same file in the project list more than once";
            this.cbAllowDuplicateEntries.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Name = "label5";
            this.label5.Text = "Store Location";
            // 
            // tbStoreLocation
            // 
            this.tbStoreLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbStoreLocation.Name = "tbStoreLocation";
            this.tbStoreLocation.TabIndex = 11;
            this.toolTip1.SetToolTip(this.tbStoreLocation, "The job store file; empty for the default. Used from the next start.");
            // 
            // bStoreLocation
            // 
            this.bStoreLocation.Name = "bStoreLocation";
            this.bStoreLocation.Size = new System.Drawing.Size(34, 22);
            this.bStoreLocation.TabIndex = 12;
            this.bStoreLocation.Text = "...";
            this.bStoreLocation.Click += new System.EventHandler(this.bStoreLocation_Click);
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.Name = "label6";
            this.label6.Text = "Online Catalogue";
            // 
            // tbCatalogueLocation
            // 
            this.tbCatalogueLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbCatalogueLocation.Name = "tbCatalogueLocation";
            this.tbCatalogueLocation.TabIndex = 14;
            this.toolTip1.SetToolTip(this.tbCatalogueLocation, "The address of the online job catalogue (the folder holding list.xml).");
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label9.AutoSize = true;
            this.label9.Name = "label9";
            this.label9.Text = "Find Controllers At";
            // 
            // tbDiscoveryAddress
            // 
            this.tbDiscoveryAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDiscoveryAddress.Name = "tbDiscoveryAddress";
            this.tbDiscoveryAddress.TabIndex = 15;
            this.toolTip1.SetToolTip(this.tbDiscoveryAddress, "The address the search for controllers is sent to: 255.255.255.255 for the whole network, or one machine's address.");
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Name = "label7";
            this.label7.Text = "Locations";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Name = "label8";
            this.label8.Text = "Folders of each location, separated by ';' (ReporterTemplates: the report templates).";
            // 
            // gridLocations
            // 
            this.gridLocations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colName, this.colPaths });
            this.gridLocations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridLocations.Name = "gridLocations";
            this.gridLocations.RowHeadersVisible = false;
            this.gridLocations.TabIndex = 16;
            // 
            // colName
            // 
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.Width = 130;
            // 
            // colPaths
            // 
            this.colPaths.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPaths.HeaderText = "Folders";
            this.colPaths.Name = "colPaths";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bCancel);
            this.panel1.Controls.Add(this.bOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 17;
            // 
            // bOK
            // 
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 0;
            this.bOK.Text = "OK";
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Cancel";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.CheckFileExists = false;
            this.openFileDialog1.Filter = "Job Stores (*.bst)|*.bst|All Files (*.*)|*.*";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(560, 480);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.VisibleChanged += new System.EventHandler(this.SettingsForm_VisibleChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLocations)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
