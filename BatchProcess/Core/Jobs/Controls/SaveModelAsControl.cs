/*
 * Edits one save-model-as job: LoadItem or ClearItem fills the fields from a SaveModelAsItem,
 * edits to the name, filename rule, save location or format checks rerun CheckValidation, and
 * SaveItem copies the fields back and stores the item. The checked formats travel as one
 * ';'-joined string in SaveAsFormats, which LoadItemToUI splits and LoadUIToItem rebuilds.
 * ValidateName and UpdateSaveState are invoked directly, so both need handlers before an item is
 * loaded or a watched field changes.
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

	class SaveModelAsControl : UserControl, IJobControl
	{
		/// <summary>
		/// The export formats offered; SaveModelAsItem.IsValidFormat skips at run time the ones the
		/// model type cannot take.
		/// </summary>
		internal static readonly string[] Formats = { ".sldprt", ".sldasm", ".step", ".igs", ".x_t", ".x_b", ".sat", ".stl", ".wrl", ".3dxml", ".eprt", ".easm", ".pdf", ".dxf", ".dwg", ".jpg", ".tif" };

		readonly IDataStoreManager mStoreManager;

		/// <summary>
		/// Null until LoadItem or ClearItem runs, or after LoadItem if the store returns null;
		/// LoadUIToItem then starts a new item.
		/// </summary>
		SaveModelAsItem mCurrentItem;

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		Label label5;
		Label label6;
		TextBox tbName;
		TextBox tbDescription;
		TextBox tbFilenameRule;
		TextBox tbSaveLocation;
		ListView listFormats;
		CheckBox cbSaveAllConfigurations;
		PictureBox pNameWarning;
		ToolTip toolTip1;
		IContainer components = null;

		public SaveModelAsControl(IDataStoreManager storeManager)
		{
			InitializeComponent();

			mStoreManager = storeManager;
			// Row text is the extension itself, which is what SaveAsFormats stores and
			// LoadItemToUI matches against.
			foreach (string format in Formats)
				listFormats.Items.Add(format);
		}

		/// <summary>
		/// The checks share pNameWarning and its tooltip, so the last failing check's message is
		/// the one shown.
		/// </summary>
		void CheckValidation()
		{
			// warningVisible marks only a well-formed name that ValidateName rejects; isValid
			// fails on a bad name, a blank or whitespace-only rule or location, or no checked
			// format.
			bool isValid = true;
			bool warningVisible = false;

			if (TextHelper.ValidName(tbName.Text))
			{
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

			if (tbFilenameRule.Text.Trim().Length == 0 || tbSaveLocation.Text.Trim().Length == 0)
			{
				toolTip1.SetToolTip(pNameWarning, "A filename rule and a save location must be given.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			if (listFormats.CheckedItems.Count == 0)
			{
				toolTip1.SetToolTip(pNameWarning, "At least one format must be checked.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			UpdateSaveState(isValid, warningVisible);
		}

		#region IJobControl implementation
		public void LoadItem(JobItem item)
		{
			mCurrentItem = mStoreManager.GetSaveModelJobItem(item);
			LoadItemToUI();
		}

		public void ClearItem()
		{
			mCurrentItem = new SaveModelAsItem();
			LoadItemToUI();
		}

		public void SaveItem(bool update, string oldName)
		{
			// The fields are copied in first, so the name comparison and the store calls see the
			// edited name.
			LoadUIToItem();
			// A rename removes any stored job already under the new name, as PrintControl does.
			if (!string.Equals(oldName, mCurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
				mStoreManager.DeleteSaveModelJobItem(mCurrentItem.Name);

			if (update)
				mStoreManager.UpdateSaveModelJobItem(mCurrentItem);
			else
				mStoreManager.AddSaveModelJobItem(mCurrentItem);
		}
		#endregion

		void LoadItemToUI()
		{
			if (mCurrentItem != null)
			{
				tbName.Text = mCurrentItem.Name;
				tbDescription.Text = mCurrentItem.Description;
				tbFilenameRule.Text = mCurrentItem.FilenameRule;
				tbSaveLocation.Text = mCurrentItem.SaveLocation;
				cbSaveAllConfigurations.Checked = mCurrentItem.SaveAllConfigurations;

				// SaveAsFormats holds the checked extensions joined by ';'.
				string[] formats = (mCurrentItem.SaveAsFormats ?? string.Empty).Split(';');
				// Matching ignores case, so ".STEP" checks the .step row; a null or empty value
				// splits to one empty string, leaves every row unchecked and so fails validation.
				// Each change to Checked can raise ItemChecked and revalidate.
				foreach (ListViewItem item in listFormats.Items)
					item.Checked = formats.Contains(item.Text, StringComparer.InvariantCultureIgnoreCase);
			}
			CheckValidation();
		}

		void LoadUIToItem()
		{
			if (mCurrentItem == null)
				mCurrentItem = new SaveModelAsItem();

			mCurrentItem.Name = tbName.Text;
			mCurrentItem.Description = tbDescription.Text;
			mCurrentItem.FilenameRule = tbFilenameRule.Text;
			mCurrentItem.SaveLocation = tbSaveLocation.Text;
			mCurrentItem.SaveAllConfigurations = cbSaveAllConfigurations.Checked;
			// Checked extensions in list order, so .step and .stl give ".step;.stl"; none checked
			// gives an empty string.
			mCurrentItem.SaveAsFormats = string.Join(";", listFormats.CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray());
		}

		#region UI Event Handlers
		void tbName_TextChanged(object sender, EventArgs e)
		{
			CheckValidation();
		}

		/// <summary>
		/// Keeps the at-least-one-format check current as rows are ticked or unticked.
		/// </summary>
		void listFormats_ItemChecked(object sender, ItemCheckedEventArgs e)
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
		/// Same three-column table as the other job controls, with the format list and the
		/// all-configurations box below the path rows.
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
			tbName = new TextBox();
			tbDescription = new TextBox();
			tbFilenameRule = new TextBox();
			tbSaveLocation = new TextBox();
			listFormats = new ListView();
			cbSaveAllConfigurations = new CheckBox();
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
			tableLayoutPanel1.Controls.Add(tbFilenameRule, 1, 3);
			tableLayoutPanel1.Controls.Add(label5, 0, 4);
			tableLayoutPanel1.Controls.Add(tbSaveLocation, 1, 4);
			tableLayoutPanel1.Controls.Add(label6, 0, 5);
			tableLayoutPanel1.Controls.Add(listFormats, 1, 5);
			tableLayoutPanel1.Controls.Add(cbSaveAllConfigurations, 1, 6);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 8;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			for (int i = 0; i < 5; i++)
				tableLayoutPanel1.RowStyles.Add(new RowStyle());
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
			label1.Text = "Save Model As Job";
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
			label4.Anchor = AnchorStyles.Left;
			label4.AutoSize = true;
			label4.Name = "label4";
			label4.Text = "Filename Rule";
			// 
			// label5
			// 
			label5.Anchor = AnchorStyles.Left;
			label5.AutoSize = true;
			label5.Name = "label5";
			label5.Text = "Save Location";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Name = "label6";
			label6.Text = "Formats";
			// 
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.TabIndex = 2;
			toolTip1.SetToolTip(tbName, "The name of the Save Model As Job.");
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
			// tbFilenameRule
			// 
			tbFilenameRule.Dock = DockStyle.Fill;
			tbFilenameRule.Name = "tbFilenameRule";
			tbFilenameRule.TabIndex = 6;
			toolTip1.SetToolTip(tbFilenameRule, "The rule giving the file name, e.g. OriginalFilename(\"\") & \"-\" & ConfigurationName(\"\").");
			tbFilenameRule.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// tbSaveLocation
			// 
			tbSaveLocation.Dock = DockStyle.Fill;
			tbSaveLocation.Name = "tbSaveLocation";
			tbSaveLocation.TabIndex = 8;
			toolTip1.SetToolTip(tbSaveLocation, "The rule giving the folder to save to.");
			tbSaveLocation.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// listFormats
			// 
			listFormats.CheckBoxes = true;
			listFormats.Dock = DockStyle.Fill;
			listFormats.Name = "listFormats";
			listFormats.Size = new Size(324, 150);
			listFormats.TabIndex = 10;
			listFormats.UseCompatibleStateImageBehavior = false;
			listFormats.View = View.List;
			listFormats.ItemChecked += new ItemCheckedEventHandler(listFormats_ItemChecked);
			// 
			// cbSaveAllConfigurations
			// 
			cbSaveAllConfigurations.AutoSize = true;
			cbSaveAllConfigurations.Name = "cbSaveAllConfigurations";
			cbSaveAllConfigurations.TabIndex = 11;
			cbSaveAllConfigurations.Text = "Save All Configurations";
			cbSaveAllConfigurations.UseVisualStyleBackColor = true;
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
			// SaveModelAsControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "SaveModelAsControl";
			Size = new Size(540, 441);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)pNameWarning).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
