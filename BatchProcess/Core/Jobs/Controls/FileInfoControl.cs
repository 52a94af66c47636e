/*
 * Edits a file-info job: a name, a description and five summary fields, each set only when its box
 * is checked. A null field in the item stands for an unchecked box, and LoadItemToUI and
 * LoadUIToItem convert between the two forms. LoadItem or ClearItem fill the controls, SaveItem
 * reads them back and writes the job, and name edits rerun CheckValidation, which asks the host
 * through ValidateName and reports through UpdateSaveState.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BatchProcess.Jobs;
using BatchProcess.Support.Text;
using BatchProcess.Core.DataStore;

namespace BatchProcess.Core.Jobs.Controls
{

	class FileInfoControl : UserControl, IJobControl
	{
		readonly IDataStoreManager mStoreManager;

		FileInfoItem mCurrentItem;

		TableLayoutPanel tableLayoutPanel1;
		Label label1;
		Label label2;
		Label label3;
		TextBox tbName;
		TextBox tbDescription;
		CheckBox cbTitle;
		TextBox tbTitle;
		CheckBox cbSubject;
		TextBox tbSubject;
		CheckBox cbAuthor;
		TextBox tbAuthor;
		CheckBox cbKeywords;
		TextBox tbKeywords;
		CheckBox cbComments;
		TextBox tbComments;
		PictureBox pNameWarning;
		ToolTip toolTip1;
		IContainer components = null;

		public FileInfoControl(IDataStoreManager storeManager)
		{
			InitializeComponent();

			mStoreManager = storeManager;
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
				// ValidateName returning false means another job has the name; this assignment
				// also hides the icon again once the name is free.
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

			// A taken name sets warningVisible but leaves isValid true, so the save stays allowed
			// and overwrites the existing job.
			UpdateSaveState(isValid, warningVisible);
		}

		#region IJobControl implementation
		public void LoadItem(JobItem item)
		{
			// A null result leaves the previous values on screen, because LoadItemToUI skips the
			// fill.
			mCurrentItem = mStoreManager.GetFileInfoJobItem(item);
			LoadItemToUI();
		}

		public void ClearItem()
		{
			mCurrentItem = new FileInfoItem();
			LoadItemToUI();
		}

		public void SaveItem(bool update, string oldName)
		{
			LoadUIToItem();
			// A rename removes any stored job already under the new name, as PrintControl does.
			if (!string.Equals(oldName, mCurrentItem.Name, StringComparison.InvariantCultureIgnoreCase))
				mStoreManager.DeleteFileInfoJobItem(mCurrentItem.Name);

			if (update)
				mStoreManager.UpdateFileInfoJobItem(mCurrentItem);
			else
				mStoreManager.AddFileInfoJobItem(mCurrentItem);
		}
		#endregion

		void LoadItemToUI()
		{
			if (mCurrentItem != null)
			{
				tbName.Text = mCurrentItem.Name;
				tbDescription.Text = mCurrentItem.Description;
				// A null value leaves that summary field of the file unchanged, shown as an
				// unchecked box.
				cbTitle.Checked = mCurrentItem.Title != null;
				// A null Text shows as an empty box; with the box unchecked it reads back as null
				// again, whereas a checked empty box saves "" rather than null.
				tbTitle.Text = mCurrentItem.Title;
				cbSubject.Checked = mCurrentItem.Subject != null;
				tbSubject.Text = mCurrentItem.Subject;
				cbAuthor.Checked = mCurrentItem.Author != null;
				tbAuthor.Text = mCurrentItem.Author;
				cbKeywords.Checked = mCurrentItem.Keywords != null;
				tbKeywords.Text = mCurrentItem.Keywords;
				cbComments.Checked = mCurrentItem.Comments != null;
				tbComments.Text = mCurrentItem.Comments;
			}
			CheckValidation();
		}

		void LoadUIToItem()
		{
			if (mCurrentItem == null)
				mCurrentItem = new FileInfoItem();

			mCurrentItem.Name = tbName.Text;
			mCurrentItem.Description = tbDescription.Text;
			// An unchecked field saves as null whatever its box holds, so text that was typed and
			// then unchecked is dropped.
			mCurrentItem.Title = cbTitle.Checked ? tbTitle.Text : null;
			mCurrentItem.Subject = cbSubject.Checked ? tbSubject.Text : null;
			mCurrentItem.Author = cbAuthor.Checked ? tbAuthor.Text : null;
			mCurrentItem.Keywords = cbKeywords.Checked ? tbKeywords.Text : null;
			mCurrentItem.Comments = cbComments.Checked ? tbComments.Text : null;
		}

		#region UI Event Handlers
		/// <summary>
		/// One handler serves all five boxes and sets every text box, so it also follows the
		/// Checked values that LoadItemToUI assigns.
		/// </summary>
		void cbField_CheckedChanged(object sender, EventArgs e)
		{
			// Disabling keeps the typed text, so checking a box again brings its text back.
			tbTitle.Enabled = cbTitle.Checked;
			tbSubject.Enabled = cbSubject.Checked;
			tbAuthor.Enabled = cbAuthor.Checked;
			tbKeywords.Enabled = cbKeywords.Checked;
			tbComments.Enabled = cbComments.Checked;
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
			tbName = new TextBox();
			tbDescription = new TextBox();
			cbTitle = new CheckBox();
			tbTitle = new TextBox();
			cbSubject = new CheckBox();
			tbSubject = new TextBox();
			cbAuthor = new CheckBox();
			tbAuthor = new TextBox();
			cbKeywords = new CheckBox();
			tbKeywords = new TextBox();
			cbComments = new CheckBox();
			tbComments = new TextBox();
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
			tableLayoutPanel1.Controls.Add(cbTitle, 0, 3);
			tableLayoutPanel1.Controls.Add(tbTitle, 1, 3);
			tableLayoutPanel1.Controls.Add(cbSubject, 0, 4);
			tableLayoutPanel1.Controls.Add(tbSubject, 1, 4);
			tableLayoutPanel1.Controls.Add(cbAuthor, 0, 5);
			tableLayoutPanel1.Controls.Add(tbAuthor, 1, 5);
			tableLayoutPanel1.Controls.Add(cbKeywords, 0, 6);
			tableLayoutPanel1.Controls.Add(tbKeywords, 1, 6);
			tableLayoutPanel1.Controls.Add(cbComments, 0, 7);
			tableLayoutPanel1.Controls.Add(tbComments, 1, 7);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 9;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
			for (int i = 0; i < 7; i++)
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
			label1.Text = "File Info Job";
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
			// tbName
			// 
			tbName.Dock = DockStyle.Fill;
			tbName.MaxLength = 255;
			tbName.Name = "tbName";
			tbName.TabIndex = 2;
			toolTip1.SetToolTip(tbName, "The name of the File Info Job.");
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
			// cbTitle
			// 
			cbTitle.Anchor = AnchorStyles.Left;
			cbTitle.AutoSize = true;
			cbTitle.Name = "cbTitle";
			cbTitle.TabIndex = 5;
			cbTitle.Text = "Title";
			cbTitle.UseVisualStyleBackColor = true;
			cbTitle.CheckedChanged += new EventHandler(cbField_CheckedChanged);
			// 
			// tbTitle
			// 
			tbTitle.Dock = DockStyle.Fill;
			tbTitle.Enabled = false;
			tbTitle.Name = "tbTitle";
			tbTitle.TabIndex = 6;
			toolTip1.SetToolTip(tbTitle, "The rule giving the title; uncheck to leave it as it is.");
			// 
			// cbSubject
			// 
			cbSubject.Anchor = AnchorStyles.Left;
			cbSubject.AutoSize = true;
			cbSubject.Name = "cbSubject";
			cbSubject.TabIndex = 7;
			cbSubject.Text = "Subject";
			cbSubject.UseVisualStyleBackColor = true;
			cbSubject.CheckedChanged += new EventHandler(cbField_CheckedChanged);
			// 
			// tbSubject
			// 
			tbSubject.Dock = DockStyle.Fill;
			tbSubject.Enabled = false;
			tbSubject.Name = "tbSubject";
			tbSubject.TabIndex = 8;
			toolTip1.SetToolTip(tbSubject, "The rule giving the subject; uncheck to leave it as it is.");
			// 
			// cbAuthor
			// 
			cbAuthor.Anchor = AnchorStyles.Left;
			cbAuthor.AutoSize = true;
			cbAuthor.Name = "cbAuthor";
			cbAuthor.TabIndex = 9;
			cbAuthor.Text = "Author";
			cbAuthor.UseVisualStyleBackColor = true;
			cbAuthor.CheckedChanged += new EventHandler(cbField_CheckedChanged);
			// 
			// tbAuthor
			// 
			tbAuthor.Dock = DockStyle.Fill;
			tbAuthor.Enabled = false;
			tbAuthor.Name = "tbAuthor";
			tbAuthor.TabIndex = 10;
			toolTip1.SetToolTip(tbAuthor, "The rule giving the author; uncheck to leave it as it is.");
			// 
			// cbKeywords
			// 
			cbKeywords.Anchor = AnchorStyles.Left;
			cbKeywords.AutoSize = true;
			cbKeywords.Name = "cbKeywords";
			cbKeywords.TabIndex = 11;
			cbKeywords.Text = "Keywords";
			cbKeywords.UseVisualStyleBackColor = true;
			cbKeywords.CheckedChanged += new EventHandler(cbField_CheckedChanged);
			// 
			// tbKeywords
			// 
			tbKeywords.Dock = DockStyle.Fill;
			tbKeywords.Enabled = false;
			tbKeywords.Name = "tbKeywords";
			tbKeywords.TabIndex = 12;
			toolTip1.SetToolTip(tbKeywords, "The rule giving the keywords; uncheck to leave it as it is.");
			// 
			// cbComments
			// 
			cbComments.Anchor = AnchorStyles.Left;
			cbComments.AutoSize = true;
			cbComments.Name = "cbComments";
			cbComments.TabIndex = 13;
			cbComments.Text = "Comments";
			cbComments.UseVisualStyleBackColor = true;
			cbComments.CheckedChanged += new EventHandler(cbField_CheckedChanged);
			// 
			// tbComments
			// 
			tbComments.Dock = DockStyle.Fill;
			tbComments.Enabled = false;
			tbComments.Name = "tbComments";
			tbComments.TabIndex = 14;
			toolTip1.SetToolTip(tbComments, "The rule giving the comments; uncheck to leave it as it is.");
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
			// FileInfoControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			Name = "FileInfoControl";
			Size = new Size(540, 441);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)pNameWarning).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
