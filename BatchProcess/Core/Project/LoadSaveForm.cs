/*
 * Before showing the form, the caller loads the stored names and their descriptions with
 * SetNamesDropDownItems. Each change in the name box runs one handler. That handler shows the
 * stored description of a known name, enables Save only for a non-blank name and raises
 * NameTextChanged. Save closes the dialog with DialogResult.OK through its button setting, with no
 * code of its own. Afterwards the caller reads SelectedName, DescriptionText and
 * CurrentNameExists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BatchProcess.CustomControls;

namespace BatchProcess.Core.Project
{
    /// <summary>
    /// Picks or types a name with its description, for loading or saving a project or a job
    /// store. The caller sets the titles, the button text and whether the name list can be typed
    /// in, and fills the names from the data store.
    /// </summary>
    internal class LoadSaveForm : Form
    {
        /// <summary>
        /// Keys ignore case, so "Part" and "PART" count as one stored name.
        /// </summary>
        private Dictionary<string, string> mNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Raised whenever the name shown changes, by typing or by picking.
        /// </summary>
        public event Action NameTextChanged;

        public LoadSaveForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The name picked or typed.
        /// </summary>
        public string SelectedName
        {
            get { return cbNamesList.Text; }
            set { cbNamesList.Text = value; }
        }

        public string DescriptionText
        {
            get { return tbDescription.Text; }
        }

        /// <summary>
        /// True when the name shown is one of the stored names, compared ignoring case.
        /// </summary>
        public bool CurrentNameExists
        {
            get { return mNames.ContainsKey(cbNamesList.Text); }
        }

        /// <summary>
        /// Fills the name list from a name to description map.
        /// </summary>
        public void SetNamesDropDownItems(Dictionary<string, string> names)
        {
            // Copying into a case-insensitive dictionary throws ArgumentException if the given map
            // holds two keys that differ only in case.
            mNames = new Dictionary<string, string>(names, StringComparer.OrdinalIgnoreCase);
            tbDescription.Text = string.Empty;
            cbNamesList.Items.Clear();
            foreach (string name in names.Keys)
                cbNamesList.Items.Add(name);
        }

        private void cbNamesList_TextChanged(object sender, EventArgs e)
        {
            // A stored name shows its description, so saving over it keeps the description
            // unless it is edited.
            string description;
            if (mNames.TryGetValue(cbNamesList.Text, out description))
                tbDescription.Text = description;
            else if (tbDescription.ReadOnly)
                tbDescription.Text = string.Empty;

            // A name of only spaces leaves Save disabled.
            bSave.Enabled = cbNamesList.Text.Trim().Length > 0;

            // The handler is wired to both TextChanged and SelectedIndexChanged, so picking from
            // the list can raise this event twice.
            if (NameTextChanged != null)
                NameTextChanged();
        }

        #region Windows Form Designer generated code

        internal Label lTitle;
        internal Label lTitleDescription;
        internal ComboBox cbNamesList;
        internal TextBox tbDescription;
        internal GlassButton bSave;
        internal GlassButton bCancel;
        private Label label1;
        private Label label2;
        private Panel panel1;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.lTitle = new System.Windows.Forms.Label();
            this.lTitleDescription = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbNamesList = new System.Windows.Forms.ComboBox();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.bSave = new BatchProcess.CustomControls.GlassButton();
            this.bCancel = new BatchProcess.CustomControls.GlassButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lTitle);
            this.panel1.Controls.Add(this.lTitleDescription);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(424, 60);
            this.panel1.TabIndex = 0;
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
            this.lTitle.Location = new System.Drawing.Point(12, 9);
            this.lTitle.Name = "lTitle";
            this.lTitle.Text = "Title";
            // 
            // lTitleDescription
            // 
            this.lTitleDescription.Location = new System.Drawing.Point(24, 32);
            this.lTitleDescription.Name = "lTitleDescription";
            this.lTitleDescription.Size = new System.Drawing.Size(390, 26);
            this.lTitleDescription.Text = "Description";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 75);
            this.label1.Name = "label1";
            this.label1.Text = "Name";
            // 
            // cbNamesList
            // 
            this.cbNamesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNamesList.Location = new System.Drawing.Point(90, 72);
            this.cbNamesList.MaxLength = 255;
            this.cbNamesList.Name = "cbNamesList";
            this.cbNamesList.Size = new System.Drawing.Size(322, 21);
            this.cbNamesList.TabIndex = 1;
            this.cbNamesList.TextChanged += new System.EventHandler(this.cbNamesList_TextChanged);
            this.cbNamesList.SelectedIndexChanged += new System.EventHandler(this.cbNamesList_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 102);
            this.label2.Name = "label2";
            this.label2.Text = "Description";
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.Location = new System.Drawing.Point(90, 99);
            this.tbDescription.MaxLength = 1024;
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(322, 70);
            this.tbDescription.TabIndex = 2;
            // 
            // bSave
            // 
            this.bSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bSave.BackColor = System.Drawing.Color.Silver;
            this.bSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bSave.Enabled = false;
            this.bSave.ForeColor = System.Drawing.Color.Black;
            this.bSave.GlowColor = System.Drawing.Color.Blue;
            this.bSave.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bSave.Location = new System.Drawing.Point(256, 180);
            this.bSave.Name = "bSave";
            this.bSave.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bSave.ShineColor = System.Drawing.Color.Snow;
            this.bSave.Size = new System.Drawing.Size(75, 25);
            this.bSave.TabIndex = 3;
            this.bSave.Text = "Save";
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.BackColor = System.Drawing.Color.Silver;
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.ForeColor = System.Drawing.Color.Black;
            this.bCancel.GlowColor = System.Drawing.Color.Blue;
            this.bCancel.InnerBorderColor = System.Drawing.Color.LightYellow;
            this.bCancel.Location = new System.Drawing.Point(337, 180);
            this.bCancel.Name = "bCancel";
            this.bCancel.OuterBorderColor = System.Drawing.Color.ForestGreen;
            this.bCancel.ShineColor = System.Drawing.Color.Snow;
            this.bCancel.Size = new System.Drawing.Size(75, 25);
            this.bCancel.TabIndex = 4;
            this.bCancel.Text = "Cancel";
            // 
            // LoadSaveForm
            // 
            this.AcceptButton = this.bSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(424, 215);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbNamesList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadSaveForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LoadSaveForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
