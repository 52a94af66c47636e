/*
 * Edits one run-macro job: LoadItem or ClearItem fills the fields from a RunMacroItem, each edit
 * to the name, file or method reruns CheckValidation, and SaveItem copies the fields back into the
 * same item and stores it. Validation reports through the ValidateName and UpdateSaveState events,
 * which are invoked directly, so both need handlers before an item is loaded or a watched field
 * changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BatchProcess.Jobs;
using BatchProcess.Support.Text;
using BatchProcess.Core.DataStore;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Core.Jobs.Controls
{

	class RunMacroControl : UserControl, IJobControl
	{
		readonly IDataStoreManager mStoreManager;
		readonly SldWorks mSolidWorks;

		/// <summary>
		/// Null until LoadItem or ClearItem runs, or after LoadItem if the store returns null;
		/// LoadItemToUI then leaves the fields as they were, and LoadUIToItem starts a new item.
		/// </summary>
		RunMacroItem mCurrentItem;

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		Label label5;
		Label label6;
		TextBox tbName;
		TextBox tbDescription;
		ComboBox cbGroup;
		TextBox tbLocation;
		TextBox tbMethod;
		Button bBrowse;
		CheckBox cbActOnPart;
		CheckBox cbActOnAssembly;
		CheckBox cbActOnDrawing;
		OpenFileDialog openFileDialog1;
		PictureBox pNameWarning;
		ToolTip toolTip1;
		IContainer components = null;

		public RunMacroControl(IDataStoreManager storeManager, SldWorks solidWorks)
		{
			InitializeComponent();

			mStoreManager = storeManager;
			mSolidWorks = solidWorks;
		}

		/// <summary>
		/// The checks share pNameWarning and its tooltip, so the last failing check's message is
		/// the one shown.
		/// </summary>
		void CheckValidation()
		{
			// isValid fails on a bad name or a missing file or method; warningVisible is true only
			// for a well-formed name that ValidateName rejects, which is the duplicate case.
			bool isValid = true;
			bool warningVisible = false;

			if (TextHelper.ValidName(tbName.Text))
			{
				// This also hides the icon for a free name, and a later failing check can show it
				// again.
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

			// The method is run as "module.procedure".
			if (tbLocation.Text.Trim().Length == 0 || tbMethod.Text.Split('.').Length != 2)
			{
				// For example "Macro1.main" splits into two parts and passes, while "main" or
				// "a.b.c" fail; a blank or whitespace-only location fails as well.
				toolTip1.SetToolTip(pNameWarning, "A macro file and a method in the form Module.Procedure must be given.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			UpdateSaveState(isValid, warningVisible);
		}

		#region IJobControl implementation
		public void LoadItem(JobItem item)
		{
			mCurrentItem = mStoreManager.GetMacroJobItem(item);
			LoadItemToUI();
		}

		public void ClearItem()
		{
			mCurrentItem = new RunMacroItem();
			LoadItemToUI();
		}

		public void SaveItem(bool update, string oldName)
		{
			// The fields are copied in first, so the name comparison and the store calls see the
			// edited name.
			LoadUIToItem();
			// A rename removes any stored job already under the new name, as PrintControl does.
			if (!string.Equals(oldName, mCurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
				mStoreManager.DeleteRunMacroJobItem(mCurrentItem.Name);

			if (update)
				mStoreManager.UpdateMacroJobItem(mCurrentItem);
			else
				mStoreManager.AddRunMacroJobItem(mCurrentItem);
		}
		#endregion

		void LoadItemToUI()
		{
			// Setting the watched texts can run CheckValidation on a half-filled form; the call at
			// the end validates the whole item.
			if (mCurrentItem != null)
			{
				tbName.Text = mCurrentItem.Name;
				tbDescription.Text = mCurrentItem.Description;
				cbGroup.Text = mCurrentItem.Group;
				tbLocation.Text = mCurrentItem.Location;
				tbMethod.Text = mCurrentItem.Method;
				cbActOnPart.Checked = mCurrentItem.ActOnPart;
				cbActOnAssembly.Checked = mCurrentItem.ActOnAssembly;
				cbActOnDrawing.Checked = mCurrentItem.ActOnDrawing;
			}
			CheckValidation();
		}

		void LoadUIToItem()
		{
			if (mCurrentItem == null)
				mCurrentItem = new RunMacroItem();

			mCurrentItem.Name = tbName.Text;
			mCurrentItem.Description = tbDescription.Text;
			mCurrentItem.Group = cbGroup.Text;
			mCurrentItem.Location = tbLocation.Text;
			mCurrentItem.Method = tbMethod.Text;
			mCurrentItem.ActOnPart = cbActOnPart.Checked;
			mCurrentItem.ActOnAssembly = cbActOnAssembly.Checked;
			mCurrentItem.ActOnDrawing = cbActOnDrawing.Checked;
		}

		/// <summary>
		/// Hides the base method like PrintControl does, and refreshes the groups already in use.
		/// </summary>
		new public void BringToFront()
		{
			base.BringToFront();
			cbGroup.Items.Clear();
			cbGroup.Items.AddRange(mStoreManager.GetMacroGroups());
		}

		#region UI Event Handlers
		void bBrowse_Click(object sender, EventArgs e)
		{
			// Cancel leaves the location unchanged; a chosen file sets tbLocation, whose
			// TextChanged handler revalidates.
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
				tbLocation.Text = openFileDialog1.FileName;
		}

		/// <summary>
		/// Also wired to the location and method boxes, so editing any of the three revalidates the
		/// form.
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
		/// Builds a three-column table: labels on the left, inputs stretching in the middle, and
		/// the warning icon and browse button on the right. The act-on boxes start checked, but
		/// LoadItemToUI overwrites them from the item.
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
			cbGroup = new ComboBox();
			tbLocation = new TextBox();
			tbMethod = new TextBox();
			bBrowse = new Button();
			cbActOnPart = new CheckBox();
			cbActOnAssembly = new CheckBox();
			cbActOnDrawing = new CheckBox();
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
			tableLayoutPanel1.Controls.Add(cbGroup, 1, 3);
			tableLayoutPanel1.Controls.Add(label5, 0, 4);
			tableLayoutPanel1.Controls.Add(tbLocation, 1, 4);
			tableLayoutPanel1.Controls.Add(bBrowse, 2, 4);
			tableLayoutPanel1.Controls.Add(label6, 0, 5);
			tableLayoutPanel1.Controls.Add(tbMethod, 1, 5);
			tableLayoutPanel1.Controls.Add(cbActOnPart, 1, 6);
			tableLayoutPanel1.Controls.Add(cbActOnAssembly, 1, 7);
			tableLayoutPanel1.Controls.Add(cbActOnDrawing, 1, 8);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 10;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			for (int i = 0; i < 8; i++)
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
			label1.Text = "Run Macro Job";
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
			label4.Text = "Group";
			// 
			// label5
			// 
			label5.Anchor = AnchorStyles.Left;
			label5.AutoSize = true;
			label5.Name = "label5";
			label5.Text = "Macro File";
			// 
			// label6
			// 
			label6.Anchor = AnchorStyles.Left;
			label6.AutoSize = true;
			label6.Name = "label6";
			label6.Text = "Method";
			// 
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.TabIndex = 2;
			toolTip1.SetToolTip(tbName, "The name of the Run Macro Job.");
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
			// cbGroup
			// 
			cbGroup.Dock = DockStyle.Fill;
			cbGroup.Name = "cbGroup";
			cbGroup.TabIndex = 6;
			toolTip1.SetToolTip(cbGroup, "The group the macro is listed under.");
			// 
			// tbLocation
			// 
			tbLocation.Dock = DockStyle.Fill;
			tbLocation.Name = "tbLocation";
			tbLocation.TabIndex = 8;
			toolTip1.SetToolTip(tbLocation, "The macro file (.swp) to run.");
			tbLocation.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// bBrowse
			// 
			bBrowse.Name = "bBrowse";
			bBrowse.Size = new Size(54, 22);
			bBrowse.TabIndex = 9;
			bBrowse.Text = "...";
			bBrowse.Click += new EventHandler(bBrowse_Click);
			// 
			// tbMethod
			// 
			tbMethod.Dock = DockStyle.Fill;
			tbMethod.Name = "tbMethod";
			tbMethod.TabIndex = 10;
			toolTip1.SetToolTip(tbMethod, "The method to run, as Module.Procedure (e.g. Macro1.main).");
			tbMethod.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// cbActOnPart
			// 
			cbActOnPart.AutoSize = true;
			cbActOnPart.Checked = true;
			cbActOnPart.Name = "cbActOnPart";
			cbActOnPart.TabIndex = 11;
			cbActOnPart.Text = "Run on Parts";
			cbActOnPart.UseVisualStyleBackColor = true;
			// 
			// cbActOnAssembly
			// 
			cbActOnAssembly.AutoSize = true;
			cbActOnAssembly.Checked = true;
			cbActOnAssembly.Name = "cbActOnAssembly";
			cbActOnAssembly.TabIndex = 12;
			cbActOnAssembly.Text = "Run on Assemblies";
			cbActOnAssembly.UseVisualStyleBackColor = true;
			// 
			// cbActOnDrawing
			// 
			cbActOnDrawing.AutoSize = true;
			cbActOnDrawing.Checked = true;
			cbActOnDrawing.Name = "cbActOnDrawing";
			cbActOnDrawing.TabIndex = 13;
			cbActOnDrawing.Text = "Run on Drawings";
			cbActOnDrawing.UseVisualStyleBackColor = true;
			// 
			// openFileDialog1
			// 
			openFileDialog1.Filter = "SOLIDWORKS Macros (*.swp)|*.swp|All Files (*.*)|*.*";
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
			// RunMacroControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "RunMacroControl";
			Size = new Size(540, 441);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)pNameWarning).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
