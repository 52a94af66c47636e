/*
 * Edits one print job in a form. LoadItemToUI copies a PrintItem into text boxes, a printer
 * profile list and check boxes, and LoadUIToItem copies them back when saving or when JobItem is
 * read. Each edit runs CheckValidation, which sets the warning icons and passes the result to the
 * UpdateSaveState event. Printer profiles come from the IDataStoreManager given to the
 * constructor. The New and Edit buttons reuse one PrinterProfileForm, write its result to the
 * store, then reload the list and the item. LoadUIToItem must run before any such reload, because
 * LoadItemToUI rewrites every field and would discard unsaved edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BatchProcess.CustomControls;
using BatchProcess.Jobs;
using BatchProcess.Support.Text;
using BatchProcess.Core.DataStore;

namespace BatchProcess.Core.Jobs.Controls
{

	class PrintControl : UserControl, IJobControl
	{
		readonly IDataStoreManager mStoreManager;
		/// <summary>
		/// Created once and reused by both the New and Edit dialogs, so each handler resets its
		/// DialogResult afterwards.
		/// </summary>
		readonly PrinterProfileForm printerProfileForm;

		/// <summary>
		/// The item being edited. LoadItem and ClearItem replace it, and LoadUIToItem creates it if
		/// still null; JobItem hands out this same instance.
		/// </summary>
		PrintItem mCurrentItem;

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		TextBox tbName;
		TextBox tbDescription;
		Label lPrintRange;
		TextBox tbPrintRange;
		Label lBlackWhiteList;
		Label lDrawingTitle;
		Panel panel1;
		TextBox tbBlackWhiteList;
		RadioButton rbBlackList;
		RadioButton rbWhiteList;
		PictureBox pNameWarning;
		ToolTip toolTip1;
		ListView listPrinterProfiles;
		ColumnHeader columnHeader1;
		ColumnHeader columnHeader2;
		PictureBox pRangeWarning;
		Panel panel2;
		internal GlassButton bEdit;
		internal GlassButton bPrintProfile;
		internal GlassButton bDelete;
		CheckBox cbPrintDrawings;
		CheckBox cbPrintModels;
		IContainer components = null;

		public PrintControl(IDataStoreManager storeManager)
		{
			InitializeComponent();

			mStoreManager = storeManager;
			printerProfileForm = new PrinterProfileForm(storeManager);

			// LoadPrinterProfiles clears the list first, so the row InitializeComponent added is
			// gone before any item is shown.
			LoadPrinterProfiles(mStoreManager.LoadPrinterProfiles());
		}

		/// <summary>
		/// The name, profile and model/drawing checks share pNameWarning and its tooltip, so the
		/// last failing check's message is the one shown; keep this order if the priority of
		/// messages matters.
		/// </summary>
		void CheckValidation()
		{
			bool isValid = true;
			bool warningVisible = false;

			// A malformed name blocks saving. A well formed name that ValidateName answers false
			// for only shows the overwrite notice.
			if (TextHelper.ValidName(tbName.Text))
			{
				// Here the name is well formed, so the warning only marks an overwrite; isValid
				// stays true and warningVisible reports it to the save state.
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

			// The range applies only to drawings, and is hidden while they are not printed
			if (cbPrintDrawings.Checked && !TextHelper.ValidateRange(tbPrintRange.Text))
			{
				pRangeWarning.Visible = true;
				isValid = false;
			}
			else
			{
				pRangeWarning.Visible = false;
			}

			// An empty selection blocks saving, because LoadUIToItem would store a null Profile.
			if (listPrinterProfiles.SelectedItems.Count == 0)
			{
				toolTip1.SetToolTip(pNameWarning, "A printer profile must be selected.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			if (!cbPrintDrawings.Checked && !cbPrintModels.Checked)
			{
				toolTip1.SetToolTip(pNameWarning, "Job must print for at least a Model or a Drawing, both cannot be unchecked.");
				pNameWarning.Visible = true;
				isValid = false;
			}

			// The host learns both whether saving is allowed and whether saving would overwrite an
			// existing job.
			UpdateSaveState(isValid, warningVisible);
		}
		#region IJobControl implementation
		public PrintItem JobItem
		{
			// Reading this property has a side effect: it first writes the current UI values into
			// mCurrentItem.
			get
			{
				LoadUIToItem();
				return mCurrentItem;
			}
		}


		public void LoadItem(JobItem item)
		{
			// The store turns the list entry into the full PrintItem with its profile and drawing
			// settings.
			mCurrentItem = mStoreManager.GetPrintJobItem(item);
			LoadItemToUI();
		}

		public void ClearItem()
		{
			// The new item shows its defaults, with the first profile selected as the fallback.
			mCurrentItem = new PrintItem();
			LoadItemToUI();
		}

		public void SaveItem(bool update, string oldName)
		{
			LoadUIToItem();
			// A rename removes any stored job already under the new name, which carries out the
			// overwrite warning. The comparison ignores case, so a case-only rename deletes
			// nothing.
			if (!string.Equals(oldName, mCurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
				mStoreManager.DeletePrintJobItem(mCurrentItem.Name);

			// The caller decides between replacing a stored job and adding a new one.
			if (update)
				mStoreManager.UpdatePrintJobItem(mCurrentItem);
			else
				mStoreManager.AddPrintJobItem(mCurrentItem);
		}
		#endregion

		void LoadItemToUI()
		{
			// With no item, only CheckValidation runs and the fields keep their text.
			if (mCurrentItem != null)
			{
				tbName.Text = mCurrentItem.Name;
				tbDescription.Text = mCurrentItem.Description;

				// Items[0] is read below, so an empty list is refilled after a default profile is
				// ensured.
				if (listPrinterProfiles.Items.Count == 0)
				{
					mStoreManager.EnsureDefaultPrinterProfile();
					LoadPrinterProfiles(mStoreManager.LoadPrinterProfiles());
				}
				// The first profile is the fallback; with MultiSelect off, a matching profile
				// found below takes the selection over.
				listPrinterProfiles.Items[0].Selected = true;
				foreach (ListViewItem item in listPrinterProfiles.Items)
				{
					// Profiles are matched by ID rather than by name, so a job keeps its profile
					// selected after that profile is renamed.
					if ((mCurrentItem.Profile != null) && (((PrinterProfile)item.Tag).ID == mCurrentItem.Profile.ID))
					{
						item.Selected = true;
						break;
					}
				}

				tbPrintRange.Text = mCurrentItem.PrintRange;
				rbBlackList.Checked = mCurrentItem.IsBlackList;
				// rbWhiteList is set explicitly so the pair matches IsBlackList even when
				// rbBlackList's value does not change.
				rbWhiteList.Checked = !rbBlackList.Checked;
				tbBlackWhiteList.Lines = mCurrentItem.BlackWhiteListItems();
				cbPrintModels.Checked = mCurrentItem.PrintModels;
				cbPrintDrawings.Checked = mCurrentItem.PrintDrawings;
			}
			// Setting the fields above can already trigger the change handlers; this final call
			// validates the fully loaded state.
			CheckValidation();
		}

		void LoadUIToItem()
		{
			if (mCurrentItem == null)
				mCurrentItem = new PrintItem();

			mCurrentItem.Name = tbName.Text;
			mCurrentItem.Description = tbDescription.Text;
			// With nothing selected the profile is saved as null, which CheckValidation also
			// rejects.
			mCurrentItem.Profile = listPrinterProfiles.SelectedItems.Count == 0 ? null : (PrinterProfile)listPrinterProfiles.SelectedItems[0].Tag;

			mCurrentItem.PrintRange = tbPrintRange.Text;
			// The list is stored as a one-letter mode prefix and the lines joined by "@": a black
			// list of "S1" and "S2" gives "BS1@S2", and an empty white list gives "W".
			mCurrentItem.BlackWhiteList = (rbBlackList.Checked ? "B" : "W")
				+ string.Join("@", tbBlackWhiteList.Lines);
			mCurrentItem.PrintModels = cbPrintModels.Checked;
			mCurrentItem.PrintDrawings = cbPrintDrawings.Checked;
		}

		void LoadPrinterProfiles(PrinterProfile[] profiles)
		{
			// Clearing also drops the selection, so callers that reload run LoadItemToUI to select
			// a profile again.
			listPrinterProfiles.Items.Clear();
			foreach (PrinterProfile profile in profiles)
			{
				ListViewItem item = new ListViewItem(profile.Name);
				item.SubItems.Add(profile.Description);
				// Tag keeps the profile object, which selection, saving and Edit read back.
				item.Tag = profile;
				listPrinterProfiles.Items.Add(item);
			}
		}

		/// <summary>
		/// This hides rather than overrides the base method, so the profile reload runs only when
		/// called through a PrintControl reference.
		/// </summary>
		new public void BringToFront()
		{
			base.BringToFront();
			// Reloading on each show picks up profiles that were changed while this control was
			// hidden.
			LoadPrinterProfiles(mStoreManager.LoadPrinterProfiles());
		}

		#region UI Event Handlers
		void tbName_TextChanged(object sender, EventArgs e)
		{
			CheckValidation();
		}

		private void bPrintProfile_Click(object sender, EventArgs e)
		{
			// The current edits are captured first, because LoadItemToUI below rewrites every
			// field from mCurrentItem.
			LoadUIToItem();
			printerProfileForm.Clear();
			printerProfileForm.ShowDialog(Parent);

			if (printerProfileForm.DialogResult == DialogResult.OK)
			{
				// Deleting by name first makes a new profile with an existing name replace it.
				mStoreManager.DeletePrinterProfile(printerProfileForm.Profile.Name);
				mStoreManager.AddPrinterProfile(printerProfileForm.Profile);

				LoadPrinterProfiles(mStoreManager.LoadPrinterProfiles());
				LoadItemToUI();
			}
			// Resetting the shared form's result stops a later dialog from reading a stale OK.
			printerProfileForm.DialogResult = DialogResult.None;
		}

		private void listPrinterProfiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Edit and Delete stay disabled for the profile whose display text is "(Default)".
			bDelete.Enabled = bEdit.Enabled = ((listPrinterProfiles.SelectedItems.Count > 0) && (listPrinterProfiles.SelectedItems[0].Text != "(Default)"));
			// Revalidating keeps the profile warning in step with the selection.
			CheckValidation();
		}

		private void bEdit_Click(object sender, EventArgs e)
		{
			LoadUIToItem();
			// SelectedItems[0] needs a selection; bEdit is enabled only when a selection exists.
			printerProfileForm.Profile = (PrinterProfile)listPrinterProfiles.SelectedItems[0].Tag;
			string currentName = printerProfileForm.Profile.Name;
			printerProfileForm.ShowDialog(this);

			if (printerProfileForm.DialogResult == DialogResult.OK)
			{
				// A rename, ignoring case, first deletes any stored profile that already uses the
				// new name, so the renamed profile replaces it.
				if (!string.Equals(currentName, printerProfileForm.Profile.Name, StringComparison.InvariantCultureIgnoreCase))
					mStoreManager.DeletePrinterProfile(printerProfileForm.Profile.Name);
				mStoreManager.UpdatePrinterProfile(printerProfileForm.Profile);

				LoadPrinterProfiles(mStoreManager.LoadPrinterProfiles());
				LoadItemToUI();
			}
			printerProfileForm.DialogResult = DialogResult.None;
		}

		private void bDelete_Click(object sender, EventArgs e)
		{
			// The displayed text is the profile's Name, as LoadPrinterProfiles set it, so it
			// serves as the delete key.
			string profileName = listPrinterProfiles.SelectedItems[0].Text;
			listPrinterProfiles.SelectedItems[0].Remove();
			mStoreManager.DeletePrinterProfile(profileName);
		}

		private void tbPrintRange_TextChanged(object sender, EventArgs e)
		{
			CheckValidation();
		}

		private void cbPrintModels_CheckedChanged(object sender, EventArgs e)
		{
			CheckValidation();
		}

		private void cbPrintDrawings_CheckedChanged(object sender, EventArgs e)
		{
			// These controls apply only to drawings, so they are hidden while drawings are not
			// printed.
			lDrawingTitle.Visible = lPrintRange.Visible = lBlackWhiteList.Visible =
			tbPrintRange.Visible = pRangeWarning.Visible = rbBlackList.Visible =
				rbWhiteList.Visible = tbBlackWhiteList.Visible = cbPrintDrawings.Checked;
			CheckValidation();
		}

		/// <summary>
		/// CheckValidation raises this event with the current name and uses its bool result; false
		/// shows the overwrite notice.
		/// </summary>
		public event ValidateNameEventHandler ValidateName;
		/// <summary>
		/// CheckValidation raises this event with (isValid, warningVisible) after every check.
		/// </summary>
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
		/// Builds a three-column, nine-row table: labels on the left, inputs in the middle, and
		/// warning icons and profile buttons on the right. Edit and Delete start disabled, Print
		/// Drawings starts checked, and Black List starts selected.
		/// </summary>
		void InitializeComponent()
		{
			components = new Container();
			ListViewItem listViewItem1 = new ListViewItem(new string[] { "Hello", "World" }, -1);
			tableLayoutPanel1 = new TableLayoutPanel();
			tbPrintRange = new TextBox();
			tbDescription = new TextBox();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			label4 = new Label();
			tbName = new TextBox();
			lPrintRange = new Label();
			lBlackWhiteList = new Label();
			lDrawingTitle = new Label();
			panel1 = new Panel();
			tbBlackWhiteList = new TextBox();
			rbBlackList = new RadioButton();
			rbWhiteList = new RadioButton();
			pNameWarning = new PictureBox();
			listPrinterProfiles = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			pRangeWarning = new PictureBox();
			panel2 = new Panel();
			bDelete = new GlassButton();
			bEdit = new GlassButton();
			bPrintProfile = new GlassButton();
			cbPrintDrawings = new CheckBox();
			cbPrintModels = new CheckBox();
			toolTip1 = new ToolTip(components);
			tableLayoutPanel1.SuspendLayout();
			panel1.SuspendLayout();
			((ISupportInitialize)pNameWarning).BeginInit();
			((ISupportInitialize)pRangeWarning).BeginInit();
			panel2.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 3;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
			tableLayoutPanel1.Controls.Add(tbPrintRange, 1, 7);
			tableLayoutPanel1.Controls.Add(tbDescription, 1, 2);
			tableLayoutPanel1.Controls.Add(label1, 0, 0);
			tableLayoutPanel1.Controls.Add(label2, 0, 1);
			tableLayoutPanel1.Controls.Add(label3, 0, 2);
			tableLayoutPanel1.Controls.Add(label4, 0, 3);
			tableLayoutPanel1.Controls.Add(tbName, 1, 1);
			tableLayoutPanel1.Controls.Add(lPrintRange, 0, 7);
			tableLayoutPanel1.Controls.Add(lBlackWhiteList, 0, 8);
			tableLayoutPanel1.Controls.Add(lDrawingTitle, 0, 6);
			tableLayoutPanel1.Controls.Add(panel1, 1, 8);
			tableLayoutPanel1.Controls.Add(pNameWarning, 2, 1);
			tableLayoutPanel1.Controls.Add(listPrinterProfiles, 1, 3);
			tableLayoutPanel1.Controls.Add(pRangeWarning, 2, 7);
			tableLayoutPanel1.Controls.Add(panel2, 2, 3);
			tableLayoutPanel1.Controls.Add(cbPrintDrawings, 1, 5);
			tableLayoutPanel1.Controls.Add(cbPrintModels, 1, 4);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 9;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.Size = new Size(540, 441);
			tableLayoutPanel1.TabIndex = 0;
			// 
			// tbPrintRange
			// 
			tbPrintRange.Dock = DockStyle.Fill;
			tbPrintRange.Location = new Point(153, 267);
			tbPrintRange.MaxLength = 1000;
			tbPrintRange.Name = "tbPrintRange";
			tbPrintRange.Size = new Size(324, 20);
			tbPrintRange.TabIndex = 12;
			toolTip1.SetToolTip(tbPrintRange, "Limit prints to sheet ranges (e.g. 1-2, 4-5 or 1,2,3,4).");
			tbPrintRange.TextChanged += new EventHandler(tbPrintRange_TextChanged);
			// 
			// tbDescription
			// 
			tbDescription.Dock = DockStyle.Fill;
			tbDescription.Location = new Point(153, 64);
			tbDescription.MaxLength = 1024;
			tbDescription.Name = "tbDescription";
			tbDescription.Size = new Size(324, 20);
			tbDescription.TabIndex = 4;
			toolTip1.SetToolTip(tbDescription, "A description to remember the job by.");
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			label1.Location = new Point(3, 0);
			label1.Name = "label1";
			label1.Size = new Size(76, 18);
			label1.TabIndex = 0;
			label1.Text = "Print Job";
			// 
			// label2
			// 
			label2.Anchor = AnchorStyles.Left;
			label2.AutoSize = true;
			label2.Location = new Point(3, 41);
			label2.Name = "label2";
			label2.Size = new Size(55, 13);
			label2.TabIndex = 1;
			label2.Text = "Job Name";
			// 
			// label3
			// 
			label3.Anchor = AnchorStyles.Left;
			label3.AutoSize = true;
			label3.Location = new Point(3, 67);
			label3.Name = "label3";
			label3.Size = new Size(60, 13);
			label3.TabIndex = 3;
			label3.Text = "Description";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(3, 87);
			label4.Name = "label4";
			label4.Size = new Size(60, 13);
			label4.TabIndex = 5;
			label4.Text = "Print Profile";
			// 
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.Location = new Point(153, 38);
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.Size = new Size(324, 20);
			tbName.TabIndex = 2;
			toolTip1.SetToolTip(tbName, "The name of the Print Job.");
			tbName.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// lPrintRange
			// 
			lPrintRange.Anchor = AnchorStyles.Left;
			lPrintRange.AutoSize = true;
			lPrintRange.Location = new Point(3, 270);
			lPrintRange.Name = "lPrintRange";
			lPrintRange.Size = new Size(63, 13);
			lPrintRange.TabIndex = 11;
			lPrintRange.Text = "Print Range";
			// 
			// lBlackWhiteList
			// 
			lBlackWhiteList.AutoSize = true;
			lBlackWhiteList.Location = new Point(3, 290);
			lBlackWhiteList.Name = "lBlackWhiteList";
			lBlackWhiteList.Size = new Size(86, 13);
			lBlackWhiteList.TabIndex = 13;
			lBlackWhiteList.Text = "Black/White List";
			// 
			// lDrawingTitle
			// 
			lDrawingTitle.Anchor = AnchorStyles.Left;
			lDrawingTitle.AutoSize = true;
			lDrawingTitle.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			lDrawingTitle.Location = new Point(3, 244);
			lDrawingTitle.Name = "lDrawingTitle";
			lDrawingTitle.Size = new Size(67, 15);
			lDrawingTitle.TabIndex = 10;
			lDrawingTitle.Text = "Drawings";
			// 
			// panel1
			// 
			panel1.Controls.Add(tbBlackWhiteList);
			panel1.Controls.Add(rbBlackList);
			panel1.Controls.Add(rbWhiteList);
			panel1.Dock = DockStyle.Fill;
			panel1.Location = new Point(150, 290);
			panel1.Margin = new Padding(0);
			panel1.Name = "panel1";
			panel1.Size = new Size(330, 197);
			panel1.TabIndex = 14;
			// 
			// tbBlackWhiteList
			// 
			tbBlackWhiteList.AcceptsReturn = true;
			tbBlackWhiteList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbBlackWhiteList.Location = new Point(0, 26);
			tbBlackWhiteList.MaxLength = 4000;
			tbBlackWhiteList.Multiline = true;
			tbBlackWhiteList.Name = "tbBlackWhiteList";
			tbBlackWhiteList.Size = new Size(327, 122);
			tbBlackWhiteList.TabIndex = 2;
			toolTip1.SetToolTip(tbBlackWhiteList, "A list of sheet names to include in the Black or White List. Seperate sheet names by a new line.");
			// 
			// rbBlackList
			// 
			rbBlackList.AutoSize = true;
			rbBlackList.Checked = true;
			rbBlackList.Location = new Point(109, 3);
			rbBlackList.Name = "rbBlackList";
			rbBlackList.Size = new Size(71, 17);
			rbBlackList.TabIndex = 1;
			rbBlackList.TabStop = true;
			rbBlackList.Text = "Black List";
			rbBlackList.UseVisualStyleBackColor = true;
			// 
			// rbWhiteList
			// 
			rbWhiteList.AutoSize = true;
			rbWhiteList.Location = new Point(3, 3);
			rbWhiteList.Name = "rbWhiteList";
			rbWhiteList.Size = new Size(72, 17);
			rbWhiteList.TabIndex = 0;
			rbWhiteList.Text = "White List";
			rbWhiteList.UseVisualStyleBackColor = true;
			// 
			// pNameWarning
			// 
			pNameWarning.Image = LocalizedResources.warning;
			pNameWarning.Location = new Point(480, 35);
			pNameWarning.Margin = new Padding(0);
			pNameWarning.Name = "pNameWarning";
			pNameWarning.Size = new Size(26, 26);
			pNameWarning.SizeMode = PictureBoxSizeMode.StretchImage;
			pNameWarning.TabIndex = 19;
			pNameWarning.TabStop = false;
			toolTip1.SetToolTip(pNameWarning, "Job with same name already exists. Saving will overwrite existing job.");
			pNameWarning.Visible = false;
			// 
			// listPrinterProfiles
			// 
			listPrinterProfiles.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
			listPrinterProfiles.Dock = DockStyle.Fill;
			listPrinterProfiles.FullRowSelect = true;
			listPrinterProfiles.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listPrinterProfiles.HideSelection = false;
			listPrinterProfiles.Items.AddRange(new ListViewItem[] { listViewItem1 });
			listPrinterProfiles.Location = new Point(153, 90);
			listPrinterProfiles.MultiSelect = false;
			listPrinterProfiles.Name = "listPrinterProfiles";
			listPrinterProfiles.Size = new Size(324, 100);
			listPrinterProfiles.TabIndex = 6;
			listPrinterProfiles.UseCompatibleStateImageBehavior = false;
			listPrinterProfiles.View = View.Details;
			listPrinterProfiles.SelectedIndexChanged += new EventHandler(listPrinterProfiles_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Name";
			columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Description";
			columnHeader2.Width = 150;
			// 
			// pRangeWarning
			// 
			pRangeWarning.Image = LocalizedResources.warning;
			pRangeWarning.Location = new Point(480, 264);
			pRangeWarning.Margin = new Padding(0);
			pRangeWarning.Name = "pRangeWarning";
			pRangeWarning.Size = new Size(26, 26);
			pRangeWarning.SizeMode = PictureBoxSizeMode.StretchImage;
			pRangeWarning.TabIndex = 21;
			pRangeWarning.TabStop = false;
			toolTip1.SetToolTip(pRangeWarning, "Print range must contain only numbers, seperated by - or ,");
			pRangeWarning.Visible = false;
			// 
			// panel2
			// 
			panel2.Controls.Add(bDelete);
			panel2.Controls.Add(bEdit);
			panel2.Controls.Add(bPrintProfile);
			panel2.Dock = DockStyle.Fill;
			panel2.Location = new Point(483, 90);
			panel2.Name = "panel2";
			panel2.Size = new Size(54, 100);
			panel2.TabIndex = 7;
			// 
			// bDelete
			// 
			bDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			bDelete.BackColor = Color.Silver;
			bDelete.Enabled = false;
			bDelete.ForeColor = Color.Black;
			bDelete.GlowColor = Color.Blue;
			bDelete.InnerBorderColor = Color.LightYellow;
			bDelete.Location = new Point(0, 59);
			bDelete.Name = "bDelete";
			bDelete.OuterBorderColor = Color.ForestGreen;
			bDelete.ShineColor = Color.Snow;
			bDelete.Size = new Size(54, 22);
			bDelete.TabIndex = 2;
			bDelete.Text = "Delete";
			toolTip1.SetToolTip(bDelete, "Delete the selected Printer Profile");
			bDelete.Click += new EventHandler(bDelete_Click);
			// 
			// bEdit
			// 
			bEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			bEdit.BackColor = Color.Silver;
			bEdit.Enabled = false;
			bEdit.ForeColor = Color.Black;
			bEdit.GlowColor = Color.Blue;
			bEdit.InnerBorderColor = Color.LightYellow;
			bEdit.Location = new Point(0, 31);
			bEdit.Name = "bEdit";
			bEdit.OuterBorderColor = Color.ForestGreen;
			bEdit.ShineColor = Color.Snow;
			bEdit.Size = new Size(54, 22);
			bEdit.TabIndex = 1;
			bEdit.Text = "Edit";
			toolTip1.SetToolTip(bEdit, "Edit the selected Printer Profile");
			bEdit.Click += new EventHandler(bEdit_Click);
			// 
			// bPrintProfile
			// 
			bPrintProfile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			bPrintProfile.BackColor = Color.Silver;
			bPrintProfile.ForeColor = Color.Black;
			bPrintProfile.GlowColor = Color.Blue;
			bPrintProfile.InnerBorderColor = Color.LightYellow;
			bPrintProfile.Location = new Point(0, 3);
			bPrintProfile.Name = "bPrintProfile";
			bPrintProfile.OuterBorderColor = Color.ForestGreen;
			bPrintProfile.ShineColor = Color.Snow;
			bPrintProfile.Size = new Size(54, 22);
			bPrintProfile.TabIndex = 0;
			bPrintProfile.Text = "New";
			toolTip1.SetToolTip(bPrintProfile, "Create a new printer profile");
			bPrintProfile.Click += new EventHandler(bPrintProfile_Click);
			// 
			// cbPrintDrawings
			// 
			cbPrintDrawings.AutoSize = true;
			cbPrintDrawings.Checked = true;
			cbPrintDrawings.CheckState = CheckState.Checked;
			cbPrintDrawings.Location = new Point(153, 219);
			cbPrintDrawings.Name = "cbPrintDrawings";
			cbPrintDrawings.Size = new Size(94, 17);
			cbPrintDrawings.TabIndex = 9;
			cbPrintDrawings.Text = "Print Drawings";
			cbPrintDrawings.UseVisualStyleBackColor = true;
			cbPrintDrawings.CheckedChanged += new EventHandler(cbPrintDrawings_CheckedChanged);
			// 
			// cbPrintModels
			// 
			cbPrintModels.AutoSize = true;
			cbPrintModels.Location = new Point(153, 196);
			cbPrintModels.Name = "cbPrintModels";
			cbPrintModels.Size = new Size(84, 17);
			cbPrintModels.TabIndex = 8;
			cbPrintModels.Text = "Print Models";
			cbPrintModels.UseVisualStyleBackColor = true;
			cbPrintModels.CheckedChanged += new EventHandler(cbPrintModels_CheckedChanged);
			// 
			// PrintControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "PrintControl";
			Size = new Size(540, 441);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			((ISupportInitialize)pNameWarning).EndInit();
			((ISupportInitialize)pRangeWarning).EndInit();
			panel2.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
