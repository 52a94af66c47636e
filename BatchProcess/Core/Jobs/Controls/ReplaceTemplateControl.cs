/*
 * An editor for a drawing-template job (Set, Reload or Replace) that also manages the store's list
 * of drawing template files. The host shows a job with LoadItem or ClearItem and writes it with
 * SaveItem. The control asks the host about name clashes through ValidateName and reports whether
 * saving is allowed through UpdateSaveState. CheckValidation runs after each load and on name,
 * operation and template-selection changes, which are all wired to tbName_TextChanged, and again
 * after templates are added or deleted. LoadTemplates refills the list and both combos from the
 * store at construction and on each BringToFront.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BatchProcess.Jobs;
using BatchProcess.Support.Text;
using BatchProcess.Core.DataStore;

namespace BatchProcess.Core.Jobs.Controls
{

	class ReplaceTemplateControl : UserControl, IJobControl
	{
		readonly IDataStoreManager mStoreManager;

		/// <summary>
		/// LoadItemToUI leaves the controls unchanged while this is null, and LoadUIToItem creates
		/// an item if it is still null.
		/// </summary>
		ReplaceTemplateItem mCurrentItem;

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		Label label5;
		Label label6;
		Label label7;
		TextBox tbName;
		TextBox tbDescription;
		RadioButton rbSet;
		RadioButton rbReload;
		RadioButton rbReplace;
		Panel panel1;
		ComboBox cbCurrentTemplate;
		ComboBox cbNewTemplate;
		ListView listTemplates;
		ColumnHeader columnHeader1;
		ColumnHeader columnHeader2;
		Panel panel2;
		Button bAddTemplate;
		Button bDeleteTemplate;
		OpenFileDialog openFileDialog1;
		PictureBox pNameWarning;
		ToolTip toolTip1;
		IContainer components = null;

		public ReplaceTemplateControl(IDataStoreManager storeManager)
		{
			InitializeComponent();

			// The store must be assigned before LoadTemplates, which reads the template list from
			// it.
			mStoreManager = storeManager;
			LoadTemplates();
		}

		/// <summary>
		/// The checks share pNameWarning and its tooltip, so the last failing check's message is
		/// the one shown.
		/// </summary>
		void CheckValidation()
		{
			bool isValid = true;
			bool warningVisible = false;

			if (TextHelper.ValidName(tbName.Text))
			{
				// The host's ValidateName returns false for a name that is already in use. That
				// only shows a warning, and isValid stays true, so saving is still allowed and
				// overwrites the existing job.
				pNameWarning.Visible = warningVisible = !ValidateName(tbName.Text);
				if (pNameWarning.Visible)
					toolTip1.SetToolTip(pNameWarning, "Job with same name already exists. Saving will overwrite existing job.");
			}
			else
			{
				toolTip1.SetToolTip(pNameWarning, "Invalid name. Must begin with a letter, and only contain letters, numbers, - and white space. Name cannot end with white space.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			// Replace acts on sheets using the current template; Set and Replace both need the new
			// one, and Reload needs neither.
			cbCurrentTemplate.Enabled = rbReplace.Checked;
			cbNewTemplate.Enabled = !rbReload.Checked;
			// Example: with Replace checked and only the new template chosen, the missing current
			// template blocks saving, while Reload passes with neither chosen.
			if ((rbReplace.Checked && cbCurrentTemplate.SelectedItem == null) || (!rbReload.Checked && cbNewTemplate.SelectedItem == null))
			{
				toolTip1.SetToolTip(pNameWarning, "The templates the operation uses must be selected.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			// The host receives both whether saving is allowed and whether a warning is showing.
			UpdateSaveState(isValid, warningVisible);
		}

		#region IJobControl implementation
		public void LoadItem(JobItem item)
		{
			mCurrentItem = mStoreManager.GetReplaceTemplateJobItem(item);
			LoadItemToUI();
		}

		public void ClearItem()
		{
			mCurrentItem = new ReplaceTemplateItem();
			LoadItemToUI();
		}

		public void SaveItem(bool update, string oldName)
		{
			// The controls are copied into the item before the name is compared, so the comparison
			// uses the new name.
			LoadUIToItem();
			// A rename removes any stored job already under the new name, as PrintControl does.
			if (!string.Equals(oldName, mCurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
				mStoreManager.DeleteReplaceTemplateJobItem(mCurrentItem.Name);

			// The caller decides between update and add, and this method does not check which one
			// applies.
			if (update)
				mStoreManager.UpdateReplaceTemplateJobItem(mCurrentItem);
			else
				mStoreManager.AddReplaceTemplateJobItem(mCurrentItem);
		}
		#endregion

		void LoadItemToUI()
		{
			if (mCurrentItem != null)
			{
				tbName.Text = mCurrentItem.Name;
				tbDescription.Text = mCurrentItem.Description;
				rbSet.Checked = mCurrentItem.Operation == ReplaceTemplateOperation.Set;
				rbReload.Checked = mCurrentItem.Operation == ReplaceTemplateOperation.Reload;
				rbReplace.Checked = mCurrentItem.Operation == ReplaceTemplateOperation.Replace;
				// SelectTemplate matches by ID, because the item's templates need not be the same
				// objects as the combo entries.
				SelectTemplate(cbCurrentTemplate, mCurrentItem.CurrentTemplate);
				SelectTemplate(cbNewTemplate, mCurrentItem.NewTemplate);
			}
			CheckValidation();
		}

		void LoadUIToItem()
		{
			if (mCurrentItem == null)
				mCurrentItem = new ReplaceTemplateItem();

			mCurrentItem.Name = tbName.Text;
			mCurrentItem.Description = tbDescription.Text;
			// When no radio button is checked, the operation falls back to Set.
			mCurrentItem.Operation = rbReload.Checked ? ReplaceTemplateOperation.Reload : rbReplace.Checked ? ReplaceTemplateOperation.Replace : ReplaceTemplateOperation.Set;
			// The store keeps both template IDs, so a template the operation does not use is kept
			// as an empty ID.
			mCurrentItem.CurrentTemplate = (DrawingTemplateItem)cbCurrentTemplate.SelectedItem ?? new DrawingTemplateItem(Guid.Empty);
			mCurrentItem.NewTemplate = (DrawingTemplateItem)cbNewTemplate.SelectedItem ?? new DrawingTemplateItem(Guid.Empty);
		}

		static void SelectTemplate(ComboBox box, DrawingTemplateItem template)
		{
			// A null template or an ID that is not in the list clears the selection, because
			// FirstOrDefault returns null.
			box.SelectedItem = template == null ? null : box.Items.Cast<DrawingTemplateItem>().FirstOrDefault(t => t.ID == template.ID);
		}

		void LoadTemplates()
		{
			// Both combos and the list hold the same DrawingTemplateItem objects, and the combos
			// show their Name.
			DrawingTemplateItem[] templates = mStoreManager.GetDrawingTemplates();
			listTemplates.Items.Clear();
			foreach (DrawingTemplateItem template in templates)
			{
				ListViewItem item = new ListViewItem(template.Name);
				item.SubItems.Add(template.Location);
				item.Tag = template;
				listTemplates.Items.Add(item);
			}

			// The selections are kept by template ID across the refill.
			DrawingTemplateItem current = (DrawingTemplateItem)cbCurrentTemplate.SelectedItem, next = (DrawingTemplateItem)cbNewTemplate.SelectedItem;
			cbCurrentTemplate.Items.Clear();
			cbCurrentTemplate.Items.AddRange(templates);
			cbNewTemplate.Items.Clear();
			cbNewTemplate.Items.AddRange(templates);
			SelectTemplate(cbCurrentTemplate, current);
			SelectTemplate(cbNewTemplate, next);
		}

		/// <summary>
		/// Hides the base method like PrintControl does, and reloads the template list.
		/// </summary>
		new public void BringToFront()
		{
			base.BringToFront();
			// The template list is refilled from the store each time the control is brought
			// forward.
			LoadTemplates();
		}

		#region UI Event Handlers
		void bAddTemplate_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
				return;

			// A file path that is already stored only shows a message. The list is refilled and
			// checked in either case.
			if (mStoreManager.DrawingTemplateExists(openFileDialog1.FileName))
				MessageBox.Show(this, LocalizedResources.DrawingTemplateFileExists, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			else
				mStoreManager.AddDrawingTemplate(openFileDialog1.FileName);
			LoadTemplates();
			CheckValidation();
		}

		void bDeleteTemplate_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listTemplates.SelectedItems)
				mStoreManager.DeleteDrawingTemplateItem(((DrawingTemplateItem)item.Tag).ID);
			LoadTemplates();
			CheckValidation();
		}

		void listTemplates_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Delete is available only while at least one template is selected.
			bDeleteTemplate.Enabled = listTemplates.SelectedItems.Count > 0;
		}

		/// <summary>
		/// The radio buttons and both combos also use this handler, so any of them re-runs the
		/// checks.
		/// </summary>
		void tbName_TextChanged(object sender, EventArgs e)
		{
			CheckValidation();
		}

		public event ValidateNameEventHandler ValidateName;
		public event UpdateSaveStateEventHandler UpdateSaveState;
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both combos are drop-down lists, so a selection can only be one of the stored templates.
		/// </summary>
		void InitializeComponent()
		{
			components = new Container();
			tableLayoutPanel1 = new TableLayoutPanel();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			label4 = new Label();
			label5 = new Label();
			label6 = new Label();
			label7 = new Label();
			tbName = new TextBox();
			tbDescription = new TextBox();
			rbSet = new RadioButton();
			rbReload = new RadioButton();
			rbReplace = new RadioButton();
			panel1 = new Panel();
			cbCurrentTemplate = new ComboBox();
			cbNewTemplate = new ComboBox();
			listTemplates = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			panel2 = new Panel();
			bAddTemplate = new Button();
			bDeleteTemplate = new Button();
			openFileDialog1 = new OpenFileDialog();
			pNameWarning = new PictureBox();
			toolTip1 = new ToolTip(components);
			tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)pNameWarning).BeginInit();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 3;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
			tableLayoutPanel1.Controls.Add(label1, 0, 0);
			tableLayoutPanel1.SetColumnSpan(label1, 2);
			tableLayoutPanel1.Controls.Add(label2, 0, 1);
			tableLayoutPanel1.Controls.Add(tbName, 1, 1);
			tableLayoutPanel1.Controls.Add(pNameWarning, 2, 1);
			tableLayoutPanel1.Controls.Add(label3, 0, 2);
			tableLayoutPanel1.Controls.Add(tbDescription, 1, 2);
			tableLayoutPanel1.Controls.Add(label4, 0, 3);
			tableLayoutPanel1.Controls.Add(panel1, 1, 3);
			tableLayoutPanel1.Controls.Add(label5, 0, 4);
			tableLayoutPanel1.Controls.Add(cbCurrentTemplate, 1, 4);
			tableLayoutPanel1.Controls.Add(label6, 0, 5);
			tableLayoutPanel1.Controls.Add(cbNewTemplate, 1, 5);
			tableLayoutPanel1.Controls.Add(label7, 0, 6);
			tableLayoutPanel1.Controls.Add(listTemplates, 1, 6);
			tableLayoutPanel1.Controls.Add(panel2, 2, 6);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 7;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			for (int i = 0; i < 5; i++)
				tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.Size = new Size(540, 441);
			tableLayoutPanel1.TabIndex = 0;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			label1.Name = "label1";
			label1.Text = "Drawing Template Job";
			// 
			// label2
			// 
			label2.Anchor = AnchorStyles.Left;
			label2.AutoSize = true;
			label2.Name = "label2";
			label2.Text = "Job Name";
			// 
			// label3
			// 
			label3.Anchor = AnchorStyles.Left;
			label3.AutoSize = true;
			label3.Name = "label3";
			label3.Text = "Description";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Name = "label4";
			label4.Text = "Operation";
			// 
			// label5
			// 
			label5.Anchor = AnchorStyles.Left;
			label5.AutoSize = true;
			label5.Name = "label5";
			label5.Text = "Current Template";
			// 
			// label6
			// 
			label6.Anchor = AnchorStyles.Left;
			label6.AutoSize = true;
			label6.Name = "label6";
			label6.Text = "New Template";
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Name = "label7";
			label7.Text = "Drawing Templates";
			// 
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.TabIndex = 2;
			toolTip1.SetToolTip(tbName, "The name of the Drawing Template Job.");
			tbName.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// tbDescription
			// 
			tbDescription.Dock = DockStyle.Fill;
			tbDescription.MaxLength = 1024;
			tbDescription.Name = "tbDescription";
			tbDescription.TabIndex = 4;
			toolTip1.SetToolTip(tbDescription, "A description to remember the job by.");
			// 
			// panel1
			// 
			panel1.Controls.Add(rbSet);
			panel1.Controls.Add(rbReload);
			panel1.Controls.Add(rbReplace);
			panel1.Dock = DockStyle.Fill;
			panel1.Margin = new Padding(0);
			panel1.Name = "panel1";
			panel1.Size = new Size(330, 26);
			panel1.TabIndex = 6;
			// 
			// rbSet
			// 
			rbSet.AutoSize = true;
			rbSet.Location = new Point(3, 3);
			rbSet.Name = "rbSet";
			rbSet.Size = new Size(80, 17);
			rbSet.TabIndex = 0;
			rbSet.Text = "Set";
			toolTip1.SetToolTip(rbSet, "Set the new template on every sheet.");
			rbSet.UseVisualStyleBackColor = true;
			rbSet.CheckedChanged += new EventHandler(tbName_TextChanged);
			// 
			// rbReload
			// 
			rbReload.AutoSize = true;
			rbReload.Location = new Point(93, 3);
			rbReload.Name = "rbReload";
			rbReload.Size = new Size(80, 17);
			rbReload.TabIndex = 1;
			rbReload.Text = "Reload";
			toolTip1.SetToolTip(rbReload, "Reload the template each sheet already uses.");
			rbReload.UseVisualStyleBackColor = true;
			rbReload.CheckedChanged += new EventHandler(tbName_TextChanged);
			// 
			// rbReplace
			// 
			rbReplace.AutoSize = true;
			rbReplace.Location = new Point(183, 3);
			rbReplace.Name = "rbReplace";
			rbReplace.Size = new Size(80, 17);
			rbReplace.TabIndex = 2;
			rbReplace.Text = "Replace";
			toolTip1.SetToolTip(rbReplace, "Replace the current template with the new one where a sheet uses it.");
			rbReplace.UseVisualStyleBackColor = true;
			rbReplace.CheckedChanged += new EventHandler(tbName_TextChanged);
			// 
			// cbCurrentTemplate
			// 
			cbCurrentTemplate.DisplayMember = "Name";
			cbCurrentTemplate.Dock = DockStyle.Fill;
			cbCurrentTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
			cbCurrentTemplate.Name = "cbCurrentTemplate";
			cbCurrentTemplate.TabIndex = 8;
			cbCurrentTemplate.SelectedIndexChanged += new EventHandler(tbName_TextChanged);
			// 
			// cbNewTemplate
			// 
			cbNewTemplate.DisplayMember = "Name";
			cbNewTemplate.Dock = DockStyle.Fill;
			cbNewTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
			cbNewTemplate.Name = "cbNewTemplate";
			cbNewTemplate.TabIndex = 10;
			cbNewTemplate.SelectedIndexChanged += new EventHandler(tbName_TextChanged);
			// 
			// listTemplates
			// 
			listTemplates.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
			listTemplates.Dock = DockStyle.Fill;
			listTemplates.FullRowSelect = true;
			listTemplates.HideSelection = false;
			listTemplates.Name = "listTemplates";
			listTemplates.Size = new Size(324, 150);
			listTemplates.TabIndex = 12;
			listTemplates.UseCompatibleStateImageBehavior = false;
			listTemplates.View = View.Details;
			listTemplates.SelectedIndexChanged += new EventHandler(listTemplates_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Name";
			columnHeader1.Width = 100;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Location";
			columnHeader2.Width = 200;
			// 
			// panel2
			// 
			panel2.Controls.Add(bAddTemplate);
			panel2.Controls.Add(bDeleteTemplate);
			panel2.Dock = DockStyle.Fill;
			panel2.Name = "panel2";
			panel2.TabIndex = 13;
			// 
			// bAddTemplate
			// 
			bAddTemplate.Location = new Point(0, 3);
			bAddTemplate.Name = "bAddTemplate";
			bAddTemplate.Size = new Size(54, 22);
			bAddTemplate.TabIndex = 0;
			bAddTemplate.Text = "Add";
			toolTip1.SetToolTip(bAddTemplate, "Add a drawing template file to the list");
			bAddTemplate.Click += new EventHandler(bAddTemplate_Click);
			// 
			// bDeleteTemplate
			// 
			bDeleteTemplate.Enabled = false;
			bDeleteTemplate.Location = new Point(0, 31);
			bDeleteTemplate.Name = "bDeleteTemplate";
			bDeleteTemplate.Size = new Size(54, 22);
			bDeleteTemplate.TabIndex = 1;
			bDeleteTemplate.Text = "Delete";
			toolTip1.SetToolTip(bDeleteTemplate, "Remove the selected templates from the list");
			bDeleteTemplate.Click += new EventHandler(bDeleteTemplate_Click);
			// 
			// openFileDialog1
			// 
			openFileDialog1.Filter = "Sheet Formats (*.slddrt)|*.slddrt|Drawing Templates (*.drwdot)|*.drwdot|All Files (*.*)|*.*";
			// 
			// pNameWarning
			// 
			pNameWarning.Image = LocalizedResources.warning;
			pNameWarning.Margin = new Padding(0);
			pNameWarning.Name = "pNameWarning";
			pNameWarning.Size = new Size(26, 26);
			pNameWarning.SizeMode = PictureBoxSizeMode.StretchImage;
			pNameWarning.TabStop = false;
			pNameWarning.Visible = false;
			// 
			// ReplaceTemplateControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "ReplaceTemplateControl";
			Size = new Size(540, 441);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)pNameWarning).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
