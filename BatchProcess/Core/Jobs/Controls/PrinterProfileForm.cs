/*
 * A modal dialog that edits a PrinterProfile in place: name, description, copies, and one grid row
 * per profile item. Setting Profile fills the controls through LoadProfileToUI, and each row's Tag
 * keeps its PrinterProfileItem so LoadUIToProfile can write the row back to the same object.
 * CheckValidation runs after a load, on each name change and on each committed grid cell change,
 * and it enables OK only when every check passes. OK commits any open cell edit, checks again,
 * copies the controls into the profile and closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using BatchProcess.Jobs;
using BatchProcess.Support.Text;
using BatchProcess.Core.DataStore;

namespace BatchProcess.Core.Jobs.Controls
{
	/// <summary>
	/// Edits a printer profile: its name, description, copies and the printer settings for each of
	/// the 25 paper sizes. The profile is written only when the dialog closes with OK; the caller
	/// stores it.
	/// </summary>
	class PrinterProfileForm : Form
	{
		/// <summary>
		/// The page setup values the lists offer and their names; -1 leaves the drawing's own
		/// setting in place.
		/// </summary>
		static readonly int[] OrientationValues = { -1, 1, 2 }, ColorValues = { -1, 1, 2, 3 };
		/// <summary>
		/// These names are index-parallel to OrientationValues, and Array.IndexOf maps one to the
		/// other. For example, Orientation 2 shows "Landscape", while an unknown value such as 5
		/// gives index -1, which Math.Max turns into "(Default)", so saving writes -1.
		/// </summary>
		readonly string[] mOrientationNames = { "(Default)", LocalizedResources.Portrait, LocalizedResources.Landscape };
		/// <summary>
		/// These names are index-parallel to ColorValues, so DrawingColor 3 shows "Black and
		/// White".
		/// </summary>
		readonly string[] mColorNames = { "(Default)", "Automatic", "Color / Gray", "Black and White" };

		/// <summary>
		/// The store is used here only to check whether the entered name is already taken.
		/// </summary>
		readonly IDataStoreManager mStoreManager;

		/// <summary>
		/// This stays null until Profile is set or Clear is called, which is why the grid handler
		/// checks it before validating.
		/// </summary>
		PrinterProfile mProfile;

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		TextBox tbName;
		TextBox tbDescription;
		NumericUpDown nudCopies;
		PictureBox pNameWarning;
		DataGridView gridPapers;
		DataGridViewTextBoxColumn colType;
		DataGridViewComboBoxColumn colPrinter;
		DataGridViewCheckBoxColumn colScaleToFit;
		DataGridViewComboBoxColumn colOrientation;
		DataGridViewTextBoxColumn colPaper;
		DataGridViewTextBoxColumn colTray;
		DataGridViewComboBoxColumn colColor;
		DataGridViewTextBoxColumn colWidth;
		DataGridViewTextBoxColumn colHeight;
		FlowLayoutPanel panel1;
		Button bOK;
		Button bCancel;
		ToolTip toolTip1;
		IContainer components = null;

		/// <summary>
		/// The list items are added before any profile is loaded, so the combo values that
		/// LoadProfileToUI puts in each row match an entry.
		/// </summary>
		public PrinterProfileForm(IDataStoreManager storeManager)
		{
			InitializeComponent();

			mStoreManager = storeManager;
			colOrientation.Items.AddRange(mOrientationNames);
			colColor.Items.AddRange(mColorNames);
		}

		/// <summary>
		/// The profile being edited. Setting it shows it; reading it after OK gives it with the
		/// entered values.
		/// </summary>
		public PrinterProfile Profile
		{
			get { return mProfile; }
			set
			{
				// The caller's object is kept rather than copied, so OK edits that same instance.
				mProfile = value;
				LoadProfileToUI();
			}
		}

		/// <summary>
		/// Starts a new profile with the default settings for every paper size.
		/// </summary>
		public void Clear()
		{
			Profile = new PrinterProfile();
		}

		void LoadProfileToUI()
		{
			tbName.Text = mProfile.Name;
			tbDescription.Text = mProfile.Description;
			// NumericUpDown rejects values outside 1..999, so the stored count is clamped first: 0
			// shows as 1 and 1500 as 999.
			nudCopies.Value = Math.Max(nudCopies.Minimum, Math.Min(nudCopies.Maximum, mProfile.NumberOfCopies));

			// The empty name prints to the default printer. Names the profile holds but this
			// machine lacks stay selectable.
			colPrinter.Items.Clear();
			colPrinter.Items.Add(string.Empty);
			// The profile's own printers are added too, so each row's value is in the list. A null
			// printer becomes "", which matches the default entry.
			foreach (string printer in PrinterSettings.InstalledPrinters.Cast<string>().Concat(mProfile.PrinterProfiles.Select(p => p.Printer ?? string.Empty)))
				if (!colPrinter.Items.Contains(printer))
					colPrinter.Items.Add(printer);

			gridPapers.Rows.Clear();
			foreach (PrinterProfileItem item in mProfile.PrinterProfiles)
			{
				// The number fields go in as strings, so the text cells hold text that
				// CheckValidation and LoadUIToProfile parse.
				int row = gridPapers.Rows.Add(item.Type.ToString(), item.Printer ?? string.Empty, item.ScaleToFit, mOrientationNames[Math.Max(0, Array.IndexOf(OrientationValues, item.Orientation))],
					item.PaperSizeKind.ToString(), item.SourceTray.ToString(), mColorNames[Math.Max(0, Array.IndexOf(ColorValues, item.DrawingColor))], item.Width.ToString(), item.Height.ToString());
				// LoadUIToProfile reads the item back from the Tag, so the row order never has to
				// match the profile's list.
				gridPapers.Rows[row].Tag = item;
				// Only the user sizes have a size of their own to match drawing sheets against.
				gridPapers.Rows[row].Cells[colWidth.Index].ReadOnly = gridPapers.Rows[row].Cells[colHeight.Index].ReadOnly = !item.EditableSize;
			}
			CheckValidation();
		}

		void LoadUIToProfile()
		{
			mProfile.Name = tbName.Text;
			mProfile.Description = tbDescription.Text;
			// The cast is exact because the control is limited to whole numbers from 1 to 999.
			mProfile.NumberOfCopies = (int)nudCopies.Value;
			foreach (DataGridViewRow row in gridPapers.Rows)
			{
				PrinterProfileItem item = (PrinterProfileItem)row.Tag;
				// An empty selection stands for the default printer.
				item.Printer = (string)row.Cells[colPrinter.Index].Value ?? string.Empty;
				item.ScaleToFit = (bool)row.Cells[colScaleToFit.Index].Value;
				// The combo offers only mOrientationNames, so IndexOf finds the chosen name and
				// maps it to its value.
				item.Orientation = OrientationValues[Array.IndexOf(mOrientationNames, row.Cells[colOrientation.Index].Value)];
				// These cells are parsed only after CheckValidation has passed in bOK_Click.
				item.PaperSizeKind = int.Parse((string)row.Cells[colPaper.Index].Value);
				item.SourceTray = int.Parse((string)row.Cells[colTray.Index].Value);
				item.DrawingColor = ColorValues[Array.IndexOf(mColorNames, row.Cells[colColor.Index].Value)];
				item.Width = double.Parse((string)row.Cells[colWidth.Index].Value);
				item.Height = double.Parse((string)row.Cells[colHeight.Index].Value);
			}
		}

		/// <summary>
		/// All failures share pNameWarning's tooltip, so when both the name and a number are bad,
		/// the grid message is the one shown.
		/// </summary>
		void CheckValidation()
		{
			bool isValid = true;
			if (!TextHelper.ValidName(tbName.Text))
			{
				toolTip1.SetToolTip(pNameWarning, "Invalid name. Must begin with a letter, and only contain letters, numbers, - and white space. Name cannot end with white space.");
				isValid = false;
			}
			else if (mStoreManager.PrinterProfileNameExists(mProfile.ID, tbName.Text))
			{
				toolTip1.SetToolTip(pNameWarning, LocalizedResources.PrinterProfileNameExists);
				isValid = false;
			}

			// The number cells must hold numbers; -1 keeps the drawing's own setting.
			foreach (DataGridViewRow row in gridPapers.Rows)
				foreach (DataGridViewColumn column in new DataGridViewColumn[] { colPaper, colTray, colWidth, colHeight })
				{
					double value;
					// "abc" fails in any column, and "-1" passes. "2.5" passes in Width but fails
					// in Tray, because Math.Floor(2.5) is 2.
					if (!double.TryParse((string)row.Cells[column.Index].Value, out value) || (column != colWidth && column != colHeight && value != Math.Floor(value)))
					{
						toolTip1.SetToolTip(pNameWarning, "Paper, tray, width and height must be numbers (-1 for the default); paper and tray whole numbers.");
						isValid = false;
					}
				}

			pNameWarning.Visible = !isValid;
			// OK stays disabled until every check passes.
			bOK.Enabled = isValid;
		}

		#region UI Event Handlers
		void tbName_TextChanged(object sender, EventArgs e)
		{
			CheckValidation();
		}

		void gridPapers_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// RowIndex is -1 for header changes, and mProfile is null before any profile is set.
			if (mProfile != null && e.RowIndex >= 0)
				CheckValidation();
		}

		void gridPapers_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Check boxes and lists commit at once, so the value is read even if the dialog closes
			// before the cell is left.
			if (gridPapers.IsCurrentCellDirty && !(gridPapers.CurrentCell is DataGridViewTextBoxCell))
				gridPapers.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		void bOK_Click(object sender, EventArgs e)
		{
			// EndEdit commits text still being typed in a cell, so it is checked and read below.
			gridPapers.EndEdit();
			CheckValidation();
			// Returning here leaves the dialog open with the warning showing.
			if (!bOK.Enabled)
				return;

			LoadUIToProfile();
			// Setting DialogResult closes the modal dialog. Cancel closes it through bCancel
			// without writing anything back.
			DialogResult = DialogResult.OK;
		}
		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// bOK is the AcceptButton, so Enter also goes through bOK_Click and its checks.
		/// </summary>
		void InitializeComponent()
		{
			components = new Container();
			tableLayoutPanel1 = new TableLayoutPanel();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			tbName = new TextBox();
			tbDescription = new TextBox();
			nudCopies = new NumericUpDown();
			pNameWarning = new PictureBox();
			gridPapers = new DataGridView();
			colType = new DataGridViewTextBoxColumn();
			colPrinter = new DataGridViewComboBoxColumn();
			colScaleToFit = new DataGridViewCheckBoxColumn();
			colOrientation = new DataGridViewComboBoxColumn();
			colPaper = new DataGridViewTextBoxColumn();
			colTray = new DataGridViewTextBoxColumn();
			colColor = new DataGridViewComboBoxColumn();
			colWidth = new DataGridViewTextBoxColumn();
			colHeight = new DataGridViewTextBoxColumn();
			panel1 = new FlowLayoutPanel();
			bOK = new Button();
			bCancel = new Button();
			toolTip1 = new ToolTip(components);
			tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)nudCopies).BeginInit();
			((ISupportInitialize)pNameWarning).BeginInit();
			((ISupportInitialize)gridPapers).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 3;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
			tableLayoutPanel1.Controls.Add(label1, 0, 0);
			tableLayoutPanel1.Controls.Add(tbName, 1, 0);
			tableLayoutPanel1.Controls.Add(pNameWarning, 2, 0);
			tableLayoutPanel1.Controls.Add(label2, 0, 1);
			tableLayoutPanel1.Controls.Add(tbDescription, 1, 1);
			tableLayoutPanel1.Controls.Add(label3, 0, 2);
			tableLayoutPanel1.Controls.Add(nudCopies, 1, 2);
			tableLayoutPanel1.Controls.Add(gridPapers, 0, 3);
			tableLayoutPanel1.SetColumnSpan(gridPapers, 3);
			tableLayoutPanel1.Controls.Add(panel1, 0, 4);
			tableLayoutPanel1.SetColumnSpan(panel1, 3);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			tableLayoutPanel1.TabIndex = 0;
			// 
			// label1
			// 
			label1.Anchor = AnchorStyles.Left;
			label1.AutoSize = true;
			label1.Name = "label1";
			label1.Text = "Profile Name";
			// 
			// label2
			// 
			label2.Anchor = AnchorStyles.Left;
			label2.AutoSize = true;
			label2.Name = "label2";
			label2.Text = "Description";
			// 
			// label3
			// 
			label3.Anchor = AnchorStyles.Left;
			label3.AutoSize = true;
			label3.Name = "label3";
			label3.Text = "Copies";
			// 
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.TabIndex = 1;
			tbName.TextChanged += new EventHandler(tbName_TextChanged);
			// 
			// tbDescription
			// 
			tbDescription.Dock = DockStyle.Fill;
			tbDescription.MaxLength = 1024;
			tbDescription.Name = "tbDescription";
			tbDescription.TabIndex = 3;
			// 
			// nudCopies
			// 
			nudCopies.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			nudCopies.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			nudCopies.Name = "nudCopies";
			nudCopies.Size = new Size(60, 20);
			nudCopies.TabIndex = 5;
			nudCopies.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
			// gridPapers
			// 
			gridPapers.AllowUserToAddRows = false;
			gridPapers.AllowUserToDeleteRows = false;
			gridPapers.Columns.AddRange(new DataGridViewColumn[] { colType, colPrinter, colScaleToFit, colOrientation, colPaper, colTray, colColor, colWidth, colHeight });
			gridPapers.Dock = DockStyle.Fill;
			gridPapers.Name = "gridPapers";
			gridPapers.RowHeadersVisible = false;
			gridPapers.TabIndex = 6;
			gridPapers.CellValueChanged += new DataGridViewCellEventHandler(gridPapers_CellValueChanged);
			gridPapers.CurrentCellDirtyStateChanged += new EventHandler(gridPapers_CurrentCellDirtyStateChanged);
			// 
			// colType
			// 
			colType.HeaderText = "Paper Size";
			colType.Name = "colType";
			colType.ReadOnly = true;
			colType.Width = 110;
			// 
			// colPrinter
			// 
			colPrinter.HeaderText = "Printer";
			colPrinter.Name = "colPrinter";
			colPrinter.Width = 150;
			// 
			// colScaleToFit
			// 
			colScaleToFit.HeaderText = "Scale To Fit";
			colScaleToFit.Name = "colScaleToFit";
			colScaleToFit.Width = 50;
			// 
			// colOrientation
			// 
			colOrientation.HeaderText = "Orientation";
			colOrientation.Name = "colOrientation";
			colOrientation.Width = 80;
			// 
			// colPaper
			// 
			colPaper.HeaderText = "Paper";
			colPaper.Name = "colPaper";
			colPaper.ToolTipText = "The printer's paper size number, -1 for the drawing's own.";
			colPaper.Width = 50;
			// 
			// colTray
			// 
			colTray.HeaderText = "Tray";
			colTray.Name = "colTray";
			colTray.ToolTipText = "The printer's paper source number, -1 for the drawing's own.";
			colTray.Width = 50;
			// 
			// colColor
			// 
			colColor.HeaderText = "Color";
			colColor.Name = "colColor";
			colColor.Width = 100;
			// 
			// colWidth
			// 
			colWidth.HeaderText = "Width";
			colWidth.Name = "colWidth";
			colWidth.Width = 50;
			// 
			// colHeight
			// 
			colHeight.HeaderText = "Height";
			colHeight.Name = "colHeight";
			colHeight.Width = 50;
			// 
			// panel1
			// 
			panel1.Controls.Add(bCancel);
			panel1.Controls.Add(bOK);
			panel1.Dock = DockStyle.Fill;
			panel1.FlowDirection = FlowDirection.RightToLeft;
			panel1.Name = "panel1";
			panel1.TabIndex = 7;
			// 
			// bOK
			// 
			bOK.Name = "bOK";
			bOK.Size = new Size(75, 23);
			bOK.TabIndex = 0;
			bOK.Text = "OK";
			bOK.Click += new EventHandler(bOK_Click);
			// 
			// bCancel
			// 
			bCancel.DialogResult = DialogResult.Cancel;
			bCancel.Name = "bCancel";
			bCancel.Size = new Size(75, 23);
			bCancel.TabIndex = 1;
			bCancel.Text = "Cancel";
			// 
			// PrinterProfileForm
			// 
			AcceptButton = bOK;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = bCancel;
			ClientSize = new Size(720, 520);
			Controls.Add(tableLayoutPanel1);
			MinimizeBox = false;
			Name = "PrinterProfileForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Printer Profile";
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)nudCopies).EndInit();
			((ISupportInitialize)pNameWarning).EndInit();
			((ISupportInitialize)gridPapers).EndInit();
			panel1.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
