/*
 * Edits a custom-properties job together with the rule library its jobs pick from. LoadRules
 * copies the library into mRules and adds one list row per rule, each row's Tag holding that same
 * rule object, so the property grid edits rules in place and the check boxes choose which rules
 * the job uses. LoadItem or ClearItem then set the name, description and checks, and SaveItem
 * writes the whole library first and then the job. Every edit reruns CheckValidation, which asks
 * the host through ValidateName and reports through UpdateSaveState, so both events need handlers
 * before any item is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BatchProcess.Jobs;
using BatchProcess.Support.Text;
using BatchProcess.Core.DataStore;

namespace BatchProcess.Core.Jobs.Controls
{

	class CustomPropertiesControl : UserControl, IJobControl
	{
		readonly IDataStoreManager mStoreManager;

		CustomPropertyItem mCurrentItem;
		/// <summary>
		/// The rule library as edited here; SaveItem writes all of it back, since the store
		/// replaces the whole library at once.
		/// </summary>
		readonly List<CustomPropertyRule> mRules = new List<CustomPropertyRule>();

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		TextBox tbName;
		TextBox tbDescription;
		ListView listRules;
		ColumnHeader columnHeader1;
		ColumnHeader columnHeader2;
		ColumnHeader columnHeader3;
		ColumnHeader columnHeader4;
		Panel panel1;
		Button bNewRule;
		Button bDeleteRule;
		PropertyGrid propertyRule;
		PictureBox pNameWarning;
		ToolTip toolTip1;
		IContainer components = null;

		public CustomPropertiesControl(IDataStoreManager storeManager)
		{
			InitializeComponent();

			mStoreManager = storeManager;
			LoadRules();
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
				// ValidateName returning false means the name is taken; this assignment also hides
				// the icon when the name is free, so the later checks start from hidden.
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

			// Rule names must be unique within the library, as CustomPropertyRuleNameExists checks
			// in the store.
			if (mRules.Any(r => string.IsNullOrEmpty(r.Name)) || mRules.GroupBy(r => r.Name.ToLowerInvariant()).Any(g => g.Count() > 1))
			{
				// Reached for an empty rule name or for names equal apart from case, e.g. "Rule"
				// and "rule"; the empty test runs first, so GroupBy never lowercases a null name.
				toolTip1.SetToolTip(pNameWarning, LocalizedResources.CustomPropertyRuleNameExists);
				pNameWarning.Visible = true;
				isValid = false;
			}

			// The job keeps its rules as a list of IDs, which may not be empty.
			if (listRules.CheckedItems.Count == 0)
			{
				toolTip1.SetToolTip(pNameWarning, "At least one rule must be checked.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			// warningVisible is true only for a taken name, and that case leaves isValid true, so
			// saving stays possible and overwrites the existing job.
			UpdateSaveState(isValid, warningVisible);
		}

		#region IJobControl implementation
		public void LoadItem(JobItem item)
		{
			// A null result makes LoadItemToUI skip the fill, leaving the previous name and checks
			// on screen.
			mCurrentItem = mStoreManager.GetCustomPropertyJobItem(item);
			LoadItemToUI();
		}

		public void ClearItem()
		{
			mCurrentItem = new CustomPropertyItem();
			LoadItemToUI();
		}

		public void SaveItem(bool update, string oldName)
		{
			LoadUIToItem();
			// The library is written before the job that refers to its rules, and it includes the
			// rules this job does not check.
			mStoreManager.SaveCustomPropertyRules(mRules.ToArray());
			// A rename removes any stored job already under the new name, as PrintControl does.
			if (!string.Equals(oldName, mCurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
				mStoreManager.DeleteCustomPropertiesJobItem(mCurrentItem.Name);

			if (update)
				mStoreManager.UpdateCustomPropertiesJobItem(mCurrentItem);
			else
				mStoreManager.AddCustomPropertiesJobItem(mCurrentItem);
		}
		#endregion

		void LoadItemToUI()
		{
			if (mCurrentItem != null)
			{
				tbName.Text = mCurrentItem.Name;
				tbDescription.Text = mCurrentItem.Description;
				// Rules the library no longer holds come back as null and are skipped.
				Guid[] ruleIDs = mCurrentItem.Rules.Where(r => r != null).Select(r => r.ID).ToArray();
				// Matching is by ID, since the job's rule objects need not be the ones held in
				// mRules; each box that changes raises ItemChecked and so reruns validation.
				foreach (ListViewItem item in listRules.Items)
					item.Checked = ruleIDs.Contains(((CustomPropertyRule)item.Tag).ID);
			}
			CheckValidation();
		}

		void LoadUIToItem()
		{
			if (mCurrentItem == null)
				mCurrentItem = new CustomPropertyItem();

			mCurrentItem.Name = tbName.Text;
			mCurrentItem.Description = tbDescription.Text;
			// The job takes only the checked rows' rule objects from mRules, in list order, so a
			// job built here refers only to library entries.
			mCurrentItem.Rules = listRules.CheckedItems.Cast<ListViewItem>().Select(i => (CustomPropertyRule)i.Tag).ToArray();
		}

		void LoadRules()
		{
			mRules.Clear();
			mRules.AddRange(mStoreManager.GetCustomPropertyRules());
			// New rows start unchecked, so after a reload the checks of the shown job are gone
			// until LoadItem runs again.
			listRules.Items.Clear();
			foreach (CustomPropertyRule rule in mRules)
				listRules.Items.Add(CreateRuleItem(rule));
			// Clearing the grid stops it from editing a rule object that is no longer in mRules.
			propertyRule.SelectedObject = null;
		}

		static ListViewItem CreateRuleItem(CustomPropertyRule rule)
		{
			// The column order Name, Group, Action, Property matches the SubItems indices that
			// propertyRule_PropertyValueChanged rewrites.
			return new ListViewItem(new string[] { rule.Name, rule.Group, rule.Action.ToString(), rule.FieldName }) { Tag = rule };
		}

		/// <summary>
		/// Hides the base method like PrintControl does, and reloads the rule library, dropping
		/// rule edits that were not saved.
		/// </summary>
		new public void BringToFront()
		{
			base.BringToFront();
			LoadRules();
		}

		#region UI Event Handlers
		/// <summary>
		/// The default name counts the rules, e.g. with three rules it is "New Rule 4"; if a rule
		/// of that name already exists, the duplicate check flags it.
		/// </summary>
		void bNewRule_Click(object sender, EventArgs e)
		{
			// The store reads every text column back as a string, so none is left null.
			CustomPropertyRule rule = new CustomPropertyRule
			{
				Name = "New Rule " + (mRules.Count + 1), Description = string.Empty, Group = string.Empty,
				Action = CustomPropertyAction.Add, PropertyType = CustomPropertyType.Text, FieldName = string.Empty, NewFieldName = string.Empty,
				ValueRule = string.Empty, ActOnPart = true, ActOnAssembly = true, ActOnDrawing = true, SetCustomProperty = true
			};
			mRules.Add(rule);
			ListViewItem item = CreateRuleItem(rule);
			listRules.Items.Add(item);
			// Checking raises ItemChecked, which runs validation, and selecting puts the new rule
			// into the grid.
			item.Checked = item.Selected = true;
			CheckValidation();
		}

		void bDeleteRule_Click(object sender, EventArgs e)
		{
			// Removal touches only mRules and the list; the stored library loses the rule when
			// SaveItem writes it.
			foreach (ListViewItem item in listRules.SelectedItems)
			{
				mRules.Remove((CustomPropertyRule)item.Tag);
				item.Remove();
			}
			CheckValidation();
		}

		void listRules_SelectedIndexChanged(object sender, EventArgs e)
		{
			bDeleteRule.Enabled = listRules.SelectedItems.Count > 0;
			// The grid gets the rule object itself, so edits land in mRules at once and stay until
			// a reload.
			propertyRule.SelectedObject = listRules.SelectedItems.Count == 0 ? null : listRules.SelectedItems[0].Tag;
		}

		void listRules_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			CheckValidation();
		}

		void propertyRule_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			CustomPropertyRule rule = (CustomPropertyRule)propertyRule.SelectedObject;
			ListViewItem item = listRules.Items.Cast<ListViewItem>().First(i => i.Tag == rule);
			item.SubItems[0].Text = rule.Name;
			item.SubItems[1].Text = rule.Group;
			item.SubItems[2].Text = rule.Action.ToString();
			item.SubItems[3].Text = rule.FieldName;
			CheckValidation();
		}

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

		void InitializeComponent()
		{
			components = new Container();
			tableLayoutPanel1 = new TableLayoutPanel();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			label4 = new Label();
			tbName = new TextBox();
			tbDescription = new TextBox();
			listRules = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			columnHeader3 = new ColumnHeader();
			columnHeader4 = new ColumnHeader();
			panel1 = new Panel();
			bNewRule = new Button();
			bDeleteRule = new Button();
			propertyRule = new PropertyGrid();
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
			tableLayoutPanel1.Controls.Add(listRules, 1, 3);
			tableLayoutPanel1.Controls.Add(panel1, 2, 3);
			tableLayoutPanel1.Controls.Add(propertyRule, 1, 4);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
			tableLayoutPanel1.Size = new Size(540, 441);
			tableLayoutPanel1.TabIndex = 0;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			label1.Name = "label1";
			label1.Text = "Custom Properties Job";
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
			label4.Text = "Rules";
			// 
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.TabIndex = 2;
			toolTip1.SetToolTip(tbName, "The name of the Custom Properties Job.");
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
			// listRules
			// 
			listRules.CheckBoxes = true;
			listRules.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3, columnHeader4 });
			listRules.Dock = DockStyle.Fill;
			listRules.FullRowSelect = true;
			listRules.HideSelection = false;
			listRules.MultiSelect = false;
			listRules.Name = "listRules";
			listRules.TabIndex = 6;
			toolTip1.SetToolTip(listRules, "The rule library; the checked rules are the ones this job applies, in list order.");
			listRules.UseCompatibleStateImageBehavior = false;
			listRules.View = View.Details;
			listRules.ItemChecked += new ItemCheckedEventHandler(listRules_ItemChecked);
			listRules.SelectedIndexChanged += new EventHandler(listRules_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Name";
			columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Group";
			columnHeader2.Width = 70;
			// 
			// columnHeader3
			// 
			columnHeader3.Text = "Action";
			columnHeader3.Width = 60;
			// 
			// columnHeader4
			// 
			columnHeader4.Text = "Property";
			columnHeader4.Width = 80;
			// 
			// panel1
			// 
			panel1.Controls.Add(bNewRule);
			panel1.Controls.Add(bDeleteRule);
			panel1.Dock = DockStyle.Fill;
			panel1.Name = "panel1";
			panel1.TabIndex = 7;
			// 
			// bNewRule
			// 
			bNewRule.Location = new Point(0, 3);
			bNewRule.Name = "bNewRule";
			bNewRule.Size = new Size(54, 22);
			bNewRule.TabIndex = 0;
			bNewRule.Text = "New";
			toolTip1.SetToolTip(bNewRule, "Add a new rule to the library");
			bNewRule.Click += new EventHandler(bNewRule_Click);
			// 
			// bDeleteRule
			// 
			bDeleteRule.Enabled = false;
			bDeleteRule.Location = new Point(0, 31);
			bDeleteRule.Name = "bDeleteRule";
			bDeleteRule.Size = new Size(54, 22);
			bDeleteRule.TabIndex = 1;
			bDeleteRule.Text = "Delete";
			toolTip1.SetToolTip(bDeleteRule, "Remove the selected rule from the library");
			bDeleteRule.Click += new EventHandler(bDeleteRule_Click);
			// 
			// propertyRule
			// 
			propertyRule.Dock = DockStyle.Fill;
			propertyRule.HelpVisible = false;
			propertyRule.Name = "propertyRule";
			propertyRule.TabIndex = 8;
			propertyRule.ToolbarVisible = false;
			propertyRule.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyRule_PropertyValueChanged);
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
			// CustomPropertiesControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "CustomPropertiesControl";
			Size = new Size(540, 441);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)pNameWarning).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
