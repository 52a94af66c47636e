/*
 * Lists catalogue items in a grid, one row per item, and on Import adds each checked row to the
 * data store under the ID and name currently typed in that row. Each row's Tag holds the item
 * object itself. Import overwrites that object's ID and name with the edited values before handing
 * it to the store manager. Drawing templates and macro files are fetched from addresses resolved
 * against the catalogue location and saved in the content folder from the settings. Every refusal,
 * failed add or thrown exception becomes text in the row's Status cell instead of leaving the
 * loop, so one bad row does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.Jobs;
using BatchProcess.Core.Support;
using BatchProcess.Jobs;

namespace BatchProcess.Core.Online
{
    /// <summary>
    /// Shows what was read from the online catalogue and adds the checked items to the store.
    /// Rules, templates and printer profiles come first, so the jobs that name them by ID find
    /// them. An item whose ID or name is already stored, or whose file is already there, is
    /// refused with the reason in its row; its ID and name can be edited and the import run again.
    /// </summary>
    internal class DataImporter : Form
    {
        /// <summary>
        /// Store that every existence check and every add in Import goes through.
        /// </summary>
        private readonly IDataStoreManager mStoreManager;
        /// <summary>
        /// Supplies the catalogue address used to resolve file locations, and the local content
        /// folder that fetched files are saved into.
        /// </summary>
        private readonly SettingsStore mSettings;

        public DataImporter(IDataStoreManager storeManager, SettingsStore settings, List<CustomPropertyRule> rules, List<DrawingTemplateItem> templates,
            List<PrinterProfile> profiles, List<RunMacroItem> macros, List<ReplaceTemplateItem> replaceTemplates, List<SaveModelAsItem> saveModels,
            List<SaveDrawingAsItem> saveDrawings, List<PrintItem> prints, List<CustomPropertyItem> customProperties)
        {
            InitializeComponent();

            mStoreManager = storeManager;
            mSettings = settings;

            // Row order is import order, because ImportChecked walks the grid from top to bottom.
            // Templates show their file location in the Description column.
            foreach (var rule in rules) AddRow("Custom Property Rule", rule, rule.ID, rule.Name, rule.Description);
            foreach (var template in templates) AddRow("Drawing Template", template, template.ID, template.Name, template.Location);
            foreach (var profile in profiles) AddRow("Printer Profile", profile, profile.ID, profile.Name, profile.Description);
            // Jobs are chained as JobItem in a fixed order of kinds. Their Type cell shows the
            // runtime class name rather than a friendly label.
            foreach (JobItem job in macros.Cast<JobItem>().Concat(replaceTemplates).Concat(saveModels).Concat(saveDrawings).Concat(prints).Concat(customProperties))
                AddRow(job.GetType().Name, job, job.JobID, job.Name, job.Description);
        }

        private void AddRow(string type, object item, Guid id, string name, string description)
        {
            // Values follow the column order set in InitializeComponent: checked, type, ID text,
            // name, description and an empty status.
            int row = gridItems.Rows.Add(true, type, id.ToString(), name, description, string.Empty);
            // The Tag keeps the original object so that Import can set its ID and name and then
            // store it.
            gridItems.Rows[row].Tag = item;
        }

        /// <summary>
        /// Adds every checked row not yet imported, and writes each row's outcome in its Status
        /// cell. Returns how many were added.
        /// </summary>
        internal int ImportChecked()
        {
            // Commits a cell that is still being edited, so the loop sees a just-typed ID or name,
            // or a checkbox click.
            gridItems.EndEdit();
            int imported = 0;
            foreach (DataGridViewRow row in gridItems.Rows)
            {
                // A read-only row has already been imported, and an unchecked one was left out by
                // the user.
                if (!(bool)row.Cells[colImport.Index].Value || row.ReadOnly)
                    continue;

                Guid id;
                // A null name becomes empty and surrounding spaces are dropped before the name
                // check, so " Job A " is checked and stored as "Job A".
                string name = ((string)row.Cells[colName.Index].Value ?? string.Empty).Trim();
                string result;
                try
                {
                    // ID text that is not a valid GUID throws here and its message becomes the
                    // status, so the row stays checked and can be corrected.
                    id = new Guid((string)row.Cells[colID.Index].Value);
                    result = Import(row.Tag, id, name);
                }
                catch (Exception ex)
                {
                    // Also catches anything thrown by the store manager or by file handling during
                    // a download.
                    result = ex.Message;
                }

                if (result == null)
                {
                    result = "Imported";
                    // Unchecking and locking the row keeps a later Import click from adding it
                    // twice.
                    row.Cells[colImport.Index].Value = false;
                    row.ReadOnly = true;
                    imported++;
                }
                row.Cells[colStatus.Index].Value = result;
            }
            return imported;
        }

        /// <summary>
        /// Stores one item under the given ID and name. Returns null when added, or the reason it
        /// was refused.
        /// </summary>
        private string Import(object item, Guid id, string name)
        {
            // Each kind checks its ID and then its name before changing the item, so a refused
            // item keeps its catalogue values.
            var rule = item as CustomPropertyRule;
            if (rule != null)
            {
                if (mStoreManager.CustomPropertyRuleIDExists(id)) return LocalizedResources.CustomPropertyRuleIDExists;
                if (mStoreManager.CustomPropertyRuleNameExists(name)) return LocalizedResources.CustomPropertyRuleNameExists;
                // The item is changed in place, so from here on the object in the row's Tag
                // carries the edited ID and name.
                rule.ID = id;
                rule.Name = name;
                return mStoreManager.AddCustomPropertyRule(rule) ? null : "Failed";
            }

            var template = item as DrawingTemplateItem;
            if (template != null)
            {
                if (mStoreManager.DrawingTemplateIDExists(id)) return LocalizedResources.DrawingTemplateIDExists;
                // For templates only the row's ID is used and the edited name is not. A template
                // is matched by its local file path, not by its name.
                string local = LocalContentPath(template.Location);
                if (mStoreManager.DrawingTemplateExists(local)) return LocalizedResources.DrawingTemplateFileExists;
                // A file already in the content folder but not yet in the store is reused instead
                // of being fetched again.
                if (!File.Exists(local) && !Download(template.Location, local)) return string.Format(LocalizedResources.DownloadFileFailed, template.Location);
                return mStoreManager.AddDrawingTemplate(id, local) ? null : "Failed";
            }

            var profile = item as PrinterProfile;
            if (profile != null)
            {
                if (mStoreManager.PrinterProfileIDExists(id)) return LocalizedResources.PrinterProfileIDExists;
                // Unlike the rule check, this name check is given the ID as well as the name.
                if (mStoreManager.PrinterProfileNameExists(id, name)) return LocalizedResources.PrinterProfileNameExists;
                profile.ID = id;
                profile.Name = name;
                return mStoreManager.AddPrinterProfile(profile) ? null : "Failed";
            }

            var job = (JobItem)item;
            bool added;
            if (job is RunMacroItem)
            {
                // The ID check covers jobs of every kind, while each name check is limited to one
                // job type. Two jobs of different kinds may therefore share a name, but never an
                // ID.
                if (mStoreManager.JobIDExists(id)) return LocalizedResources.RunMacroJobIDExists;
                if (mStoreManager.JobNameExists(JobType.MacroJobs.ToString(), name)) return LocalizedResources.RunMacroJobNameExists;
                // The macro file is fetched next to the catalogue's other content, and the job
                // runs it from there.
                var macro = (RunMacroItem)job;
                string local = LocalContentPath(macro.Location);
                // Unlike a template, a macro whose file is already in the content folder is
                // refused rather than reused.
                if (File.Exists(local)) return LocalizedResources.MacroFileExists;
                if (!Download(macro.Location, local)) return string.Format(LocalizedResources.DownloadFileFailed, macro.Location);
                // Location is rewritten to the local path before the add, so the stored job points
                // at the downloaded copy.
                macro.Location = local;
                SetJob(job, id, name);
                added = mStoreManager.AddRunMacroJobItem(macro);
            }
            else if (job is ReplaceTemplateItem)
            {
                if (mStoreManager.JobIDExists(id)) return LocalizedResources.ReplaceTemplateJobIDExists;
                if (mStoreManager.JobNameExists(JobType.ReplaceTemplateJobs.ToString(), name)) return LocalizedResources.ReplaceTemplateJobNameExists;
                SetJob(job, id, name);
                added = mStoreManager.AddReplaceTemplateJobItem((ReplaceTemplateItem)job);
            }
            else if (job is SaveModelAsItem)
            {
                if (mStoreManager.JobIDExists(id)) return LocalizedResources.SaveModelAsJobIDExists;
                if (mStoreManager.JobNameExists(JobType.SaveModelJobs.ToString(), name)) return LocalizedResources.SaveModelAsJobNameExists;
                SetJob(job, id, name);
                added = mStoreManager.AddSaveModelJobItem((SaveModelAsItem)job);
            }
            else if (job is SaveDrawingAsItem)
            {
                if (mStoreManager.JobIDExists(id)) return LocalizedResources.SaveDrawingJobIDExists;
                if (mStoreManager.JobNameExists(JobType.SaveDrawingJobs.ToString(), name)) return LocalizedResources.SaveDrawingJobNameExists;
                SetJob(job, id, name);
                added = mStoreManager.AddSaveDrawingJobItem((SaveDrawingAsItem)job);
            }
            else if (job is PrintItem)
            {
                if (mStoreManager.JobIDExists(id)) return LocalizedResources.PrintJobIDExists;
                if (mStoreManager.JobNameExists(JobType.PrintJobs.ToString(), name)) return LocalizedResources.PrintJobNameExists;
                SetJob(job, id, name);
                added = mStoreManager.AddPrintJobItem((PrintItem)job);
            }
            else
            {
                // The constructor adds only six job kinds, so any item reaching this branch is a
                // CustomPropertyItem.
                if (mStoreManager.JobIDExists(id)) return LocalizedResources.CustomPropertyJobIDExists;
                if (mStoreManager.JobNameExists(JobType.CustomPropertyJobs.ToString(), name)) return LocalizedResources.CustomPropertyJobNameExists;
                SetJob(job, id, name);
                added = mStoreManager.AddCustomPropertiesJobItem((CustomPropertyItem)job);
            }
            // A false result from the store becomes the literal status "Failed", not a localized
            // message.
            return added ? null : "Failed";
        }

        private static void SetJob(JobItem job, Guid id, string name)
        {
            job.JobID = id;
            job.Name = name;
        }

        /// <summary>
        /// Where a catalogue file is kept on this machine: its file name in the content folder.
        /// </summary>
        private string LocalContentPath(string location)
        {
            // Resolves location against the catalogue address, so it may be relative or absolute,
            // and then keeps only the file name. A relative "files/a.swp" ends up as "a.swp" in
            // the content folder, and two locations ending in the same name map to one local path.
            return Path.Combine(mSettings.General_DefaultContentLocation, Path.GetFileName(new Uri(new Uri(mSettings.Online_CatalogueLocation), location).LocalPath));
        }

        /// <summary>
        /// Fetches a file the catalogue names, relative to the catalogue's address.
        /// </summary>
        private bool Download(string location, string local)
        {
            try
            {
                // Creates the content folder if it is missing, so the download has somewhere to
                // write.
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                using (var client = new WebClient())
                    client.DownloadFile(new Uri(new Uri(mSettings.Online_CatalogueLocation), location), local);
                return true;
            }
            catch
            {
                // Removes any partly written file. Callers download only when the file was absent
                // beforehand, so nothing that existed earlier is deleted.
                if (File.Exists(local)) File.Delete(local);
                return false;
            }
        }

        #region UI Event Handlers

        private void DataImporter_Load(object sender, EventArgs e)
        {
            // With no items at all, the form tells the user and closes instead of showing an empty
            // grid.
            if (gridItems.Rows.Count == 0)
            {
                MessageBox.Show(this, LocalizedResources.ImportDataNoValidData, LocalizedResources.ImportData, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Close();
            }
        }

        private void bImport_Click(object sender, EventArgs e)
        {
            // The returned count is not used here, because each row already shows its own outcome.
            ImportChecked();
        }

        #endregion

        #region Windows Form Designer generated code

        private DataGridView gridItems;
        private DataGridViewCheckBoxColumn colImport;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colID;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colDescription;
        private DataGridViewTextBoxColumn colStatus;
        private FlowLayoutPanel panel1;
        private Button bImport;
        private Button bClose;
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
        /// Only the Import, ID and Name columns are editable, which is all a user needs to change
        /// before retrying a refused row. Close is the cancel button and ends the dialog without
        /// importing.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridItems = new System.Windows.Forms.DataGridView();
            this.colImport = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bImport = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridItems
            // 
            this.gridItems.AllowUserToAddRows = false;
            this.gridItems.AllowUserToDeleteRows = false;
            this.gridItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colImport, this.colType, this.colID, this.colName, this.colDescription, this.colStatus });
            this.gridItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridItems.Name = "gridItems";
            this.gridItems.RowHeadersVisible = false;
            this.gridItems.TabIndex = 0;
            // 
            // colImport
            // 
            this.colImport.HeaderText = "Import";
            this.colImport.Name = "colImport";
            this.colImport.Width = 45;
            // 
            // colType
            // 
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.Width = 120;
            // 
            // colID
            // 
            this.colID.HeaderText = "ID";
            this.colID.Name = "colID";
            this.colID.Width = 110;
            // 
            // colName
            // 
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.Width = 120;
            // 
            // colDescription
            // 
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Width = 150;
            // 
            // colStatus
            // 
            this.colStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bClose);
            this.panel1.Controls.Add(this.bImport);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(760, 32);
            this.panel1.TabIndex = 1;
            // 
            // bImport
            // 
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(75, 23);
            this.bImport.TabIndex = 0;
            this.bImport.Text = "Import";
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // bClose
            // 
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 1;
            this.bClose.Text = "Close";
            // 
            // DataImporter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bClose;
            this.ClientSize = new System.Drawing.Size(760, 360);
            this.Controls.Add(this.gridItems);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "DataImporter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Jobs";
            this.Load += new System.EventHandler(this.DataImporter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
