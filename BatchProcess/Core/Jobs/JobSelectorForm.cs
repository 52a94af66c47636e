/*
 * Manages stored jobs. The left list picks a job type, and the middle list shows that type's jobs
 * from the data store or, for the online type, the entries of a remote catalogue. The right-hand
 * buttons create, edit, delete or download. Eight editor controls, one per local job type, are
 * built once, stacked in the host panel and shown one at a time; mCurrentHostControl holds the
 * open editor and is null while browsing, and UpdateUIButtons switches the buttons between those
 * two modes. Saving or deleting reruns the type-selection handler so the middle list is reloaded
 * from the store. ResetForm puts the form back at the Print type, or opens a given job straight in
 * its editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.Jobs.Controls;
using BatchProcess.Core.Online;
using BatchProcess.Core.Support;
using BatchProcess.Jobs;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Core.Jobs
{
    internal partial class JobSelectorForm : CustomControls.ImageForm
    {
        #region Private Declarations

        /// <summary>
        /// SolidWorks instance, passed on only to the macro editor, which needs it.
        /// </summary>
        private readonly SldWorks mSolidWorks;

        /// <summary>
        /// True while the open editor was reached through New Job, false through Edit Job or
        /// ResetForm(JobItem); bSaveJob_Click negates it to tell SaveItem whether it is updating an
        /// existing job.
        /// </summary>
        private bool mNewJob;
        /// <summary>
        /// Name of the job as it was when editing began, or empty for a new job; the ValidateName
        /// handlers accept this name even though it already exists in the store, and SaveItem
        /// receives it so it can find the stored job.
        /// </summary>
        private string mOldName;
        /// <summary>
        /// Source of stored jobs for the middle list, for name checks and for deletes; it is also
        /// passed to every editor and to DataImporter.
        /// </summary>
        private readonly IDataStoreManager mDataStoreManager;

        /// <summary>
        /// Job whose row is selected in the middle list; UpdateUIButtons recomputes it from the
        /// selection each time it runs in browse mode, and Edit and Delete act on it.
        /// </summary>
        private JobItem mCurrentJob;
        /// <summary>
        /// Type chosen in the left list, or JobType.None when nothing is selected; it chooses the
        /// editor in the New and Edit handlers and which buttons are enabled.
        /// </summary>
        private JobType mCurrentJobType;
        /// <summary>
        /// Editor now shown in the host panel. Null means browse mode, and both bSaveJob_Click and
        /// UpdateUIButtons branch on that.
        /// </summary>
        private IJobControl mCurrentHostControl = null;

        /// <summary>
        /// Application settings; the online catalogue location is read from here and the store is
        /// handed to DataImporter.
        /// </summary>
        private readonly SettingsStore mSettings;

        /// <summary>
        /// One editor per local job type. Each is created hidden and docked to fill the host panel,
        /// so all of them occupy the same area and only the one made visible and brought to front
        /// is seen.
        /// </summary>
        private readonly PrintControl mPrintControl;
        private readonly CustomPropertiesControl mCustomPropertiesControl;
        private readonly SaveModelAsControl mSaveModelAsControl;
        private readonly SaveDrawingAsControl mSaveDrawingAsControl;
        private readonly ImportFileControl mImportFileControl;
        private readonly FileInfoControl mFileInfoControl;
        private readonly ReplaceTemplateControl mReplaceTemplateControl;
        private readonly RunMacroControl mRunMacroControl;

        /// <summary>
        /// Groups for the job type list, created here because the constructor replaces the groups
        /// set up in InitializeComponent with these two objects.
        /// </summary>
        private readonly ListViewGroup localGroup = new ListViewGroup("Local");
        private readonly ListViewGroup onlineGroup = new ListViewGroup("Online");

        #endregion

        #region Public Properties

        /// <summary>
        /// Exposes the form's current selected Job.
        /// </summary>
        public JobItem CurrentJob
        {
            // Null while browsing with no local job selected, while the online type is active, and
            // after each type change; bSelect is enabled only when it is non-null.
            get { return mCurrentJob; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Populates the form.
        /// </summary>
        /// <param name="storeManager">The active DataStoreManager.</param>
        /// <param name="solidWorksInstance">The active SldWorks instance.</param>
        /// <param name="settings">Application Settings Store</param>
        public JobSelectorForm(IDataStoreManager storeManager, SldWorks solidWorksInstance, SettingsStore settings)
        {
            // Must run first, because every control used below is created inside it.
            InitializeComponent();

            mSolidWorks = solidWorksInstance;
            mSettings = settings;

            // Create the Job types (laid out once, when all are added)
            JobTypeListView.BeginUpdate();
            // Removes the groups and items made by InitializeComponent; the list is rebuilt so
            // each item's Tag and ImageKey come from the JobType names, which the selection
            // handler parses back with Enum.Parse.
            JobTypeListView.Groups.Clear();
            JobTypeListView.Groups.Add(localGroup);
            JobTypeListView.Groups.Add(onlineGroup);

            JobTypeListView.Items.Clear();
            // Items.Add returns the added item, so the group is set on it in the same statement.
            JobTypeListView.Items.Add(CreateJobListViewItem("Print", JobType.PrintJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("Custom Properties", JobType.CustomPropertyJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("File Info",JobType.FileInfoJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("Save Model As", JobType.SaveModelJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("Save Drawing As", JobType.SaveDrawingJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("Import File", JobType.ImportFileJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("Drawing Templates", JobType.ReplaceTemplateJobs.ToString())).Group = localGroup;
            JobTypeListView.Items.Add(CreateJobListViewItem("Macros", JobType.MacroJobs.ToString())).Group = localGroup;
            // The only item in the online group; selecting it switches the middle list to the
            // remote catalogue and New Job into a Download button.
            JobTypeListView.Items.Add(CreateJobListViewItem("Download", JobType.DownloadJobs.ToString())).Group = onlineGroup;
            JobTypeListView.EndUpdate();

            // Assigned before the editors are built, because the ValidateName handlers they call
            // read this field.
            mDataStoreManager = storeManager;

            // Each editor reports back through two events: ValidateName, answered by a handler
            // that checks names within its own job type, and UpdateSaveState, shared by all
            // editors, which drives the Save button.
            mPrintControl = new PrintControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mPrintControl.ValidateName += mPrintControl_ValidateName;
            mPrintControl.UpdateSaveState += mControl_UpdateSaveState;

            mCustomPropertiesControl = new CustomPropertiesControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mCustomPropertiesControl.ValidateName += mCustomPropertiesControl_ValidateName;
            mCustomPropertiesControl.UpdateSaveState += mControl_UpdateSaveState;

            mSaveModelAsControl = new SaveModelAsControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mSaveModelAsControl.ValidateName += mSaveModelAsControl_ValidateName;
            mSaveModelAsControl.UpdateSaveState += mControl_UpdateSaveState;

            mSaveDrawingAsControl = new SaveDrawingAsControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mSaveDrawingAsControl.ValidateName += mSaveDrawingAsControl_ValidateName;
            mSaveDrawingAsControl.UpdateSaveState += mControl_UpdateSaveState;

            mImportFileControl = new ImportFileControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mImportFileControl.ValidateName += mImportFileControl_ValidateName;
            mImportFileControl.UpdateSaveState += mControl_UpdateSaveState;

            mFileInfoControl = new FileInfoControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mFileInfoControl.ValidateName += mFileInfoControl_ValidateName;
            mFileInfoControl.UpdateSaveState += mControl_UpdateSaveState;

            mReplaceTemplateControl = new ReplaceTemplateControl(storeManager) { Visible = false, Dock = DockStyle.Fill };
            mReplaceTemplateControl.ValidateName += mReplaceTemplateControl_ValidateName;
            mReplaceTemplateControl.UpdateSaveState += mControl_UpdateSaveState;

            // The macro editor is the only one that also receives the SolidWorks instance.
            mRunMacroControl = new RunMacroControl(storeManager, mSolidWorks) { Visible = false, Dock = DockStyle.Fill };
            mRunMacroControl.ValidateName += mRunMacroControl_ValidateName;
            mRunMacroControl.UpdateSaveState += mControl_UpdateSaveState;

            // Added in this order, so the last one added sits first in the z-order; this does not
            // matter in use, since each editor is hidden until chosen and then brought to front.
            JobHostPanel.Controls.Add(mPrintControl);
            JobHostPanel.Controls.Add(mCustomPropertiesControl);
            JobHostPanel.Controls.Add(mSaveModelAsControl);
            JobHostPanel.Controls.Add(mSaveDrawingAsControl);
            JobHostPanel.Controls.Add(mImportFileControl);
            JobHostPanel.Controls.Add(mFileInfoControl);
            JobHostPanel.Controls.Add(mReplaceTemplateControl);
            JobHostPanel.Controls.Add(mRunMacroControl);
        }

        /// <summary>
        /// Uses the job type name both as ImageKey, which picks the icon of that name from
        /// imageList1, and as Tag, which the selection handler parses back into a JobType.
        /// </summary>
        private ListViewItem CreateJobListViewItem(string text, string jobType)
        {
            return new ListViewItem(text) { ImageKey = jobType, Tag = jobType };
        }

        /// <summary>
        /// Handler for every editor's UpdateSaveState. It only changes the Save button while an
        /// editor is open; when the form returns to browse mode, UpdateUIButtons relabels it as
        /// Delete and enables it again.
        /// </summary>
        void mControl_UpdateSaveState(bool canSave, bool overwrite)
        {
            bSaveJob.Enabled = canSave;
            // For example, an editor reporting (true, true) yields an enabled button reading
            // "Overwrite", and (false, false) a disabled one reading "Save".
            bSaveJob.Text = overwrite ? "Overwrite" : "Save";
        }

        /// <summary>
        /// Answers whether a name may be used for a print job. A name equal to the one the job had
        /// when editing began, compared ignoring case, is accepted; any other name is accepted only
        /// if the store has no print job called that. The seven handlers below do the same for
        /// their own job types.
        /// </summary>
        bool mPrintControl_ValidateName(string name)
        {
            // Lets an edited job keep its own name; without this, a job could never be saved
            // unchanged because its name already exists in the store. Because the comparison
            // ignores case, renaming "Plot" to "PLOT" also passes here.
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.PrintJobs.ToString(), name);
        }

        bool mRunMacroControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.MacroJobs.ToString(), name);
        }

        bool mReplaceTemplateControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.ReplaceTemplateJobs.ToString(), name);
        }

        bool mSaveDrawingAsControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.SaveDrawingJobs.ToString(), name);
        }

        bool mImportFileControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.ImportFileJobs.ToString(), name);
        }

        bool mFileInfoControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.FileInfoJobs.ToString(), name);
        }

        bool mSaveModelAsControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.SaveModelJobs.ToString(), name);
        }

        bool mCustomPropertiesControl_ValidateName(string name)
        {
            if (string.Equals(name, mOldName, StringComparison.InvariantCultureIgnoreCase))
                return true;

            return !mDataStoreManager.JobNameExists(JobType.CustomPropertyJobs.ToString(), name);
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Rebuilds the middle list for the chosen type. It also runs directly, with null
        /// arguments, after a save or delete so the list is reloaded from the store. The current
        /// job and type are reset first, so a failed load leaves nothing selected.
        /// </summary>
        private void JobTypeListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            mCurrentJob = null;
            mCurrentJobType = JobType.None;

            // The list is cleared before the empty-selection check, so deselecting the type leaves
            // an empty job list.
            JobListView.Items.Clear();
            if (JobTypeListView.SelectedItems.Count == 0)
            {
                UpdateUIButtons();
            }
            else
            {
                // The Tag is one of the JobType names set by CreateJobListViewItem, parsed
                // ignoring case; a Tag that is not a JobType name makes Enum.Parse throw.
                mCurrentJobType = (JobType) Enum.Parse(typeof (JobType), JobTypeListView.SelectedItems[0].Tag.ToString(), true);

                if (mCurrentJobType != JobType.DownloadJobs)
                {
                    // Local types read every stored job of that type; the JobItem itself goes into
                    // the row's Tag, and UpdateUIButtons later casts it back.
                    var jobs = mDataStoreManager.GetJobsByType(mCurrentJobType.ToString());

                    foreach (var job in jobs)
                    {
                        // The row's own text stays empty because the first column is the narrow
                        // icon column; the two sub-items fill the Name and Description columns.
                        var lvi = new ListViewItem()
                        {
                            ImageKey = mCurrentJobType.ToString(),
                            Tag = job
                        };

                        lvi.SubItems.Add(job.Name);
                        lvi.SubItems.Add(job.Description);

                        lvi.Group = localGroup;

                        JobListView.Items.Add(lvi);
                    }
                }
                else
                {
                    try
                    {
                        // The catalogue's address is a setting; targets may be given relative to it.
                        var listUri = new Uri(new Uri(mSettings.Online_CatalogueLocation), "list.xml");
                        // Throws on network, file or XML errors; the catch below shows the message
                        // and leaves the list empty.
                        var jobs = LoadXmlDocument(listUri.ToString());

                        // Expects Root with Job children, each carrying Type, Target, Name and
                        // Description attributes; a missing Root or attribute throws, and rows
                        // added before the failing entry stay in the list.
                        foreach (var job in jobs.Element("Root").Elements("Job"))
                        {
                            // Type picks the icon by key from imageList2. Target is resolved
                            // against the list's own address and stored as an absolute string, so
                            // a bare file name points into the same folder as list.xml;
                            // bNewJob_Click passes this string to ImportData.
                            var lvi = new ListViewItem()
                            {
                                ImageKey = job.Attribute("Type").Value,
                                Tag = new Uri(listUri, job.Attribute("Target").Value).ToString()
                            };

                            lvi.SubItems.Add(job.Attribute("Name").Value);
                            lvi.SubItems.Add(job.Attribute("Description").Value);
                            lvi.Group = onlineGroup;

                            JobListView.Items.Add(lvi);

                        }
                    }
                    catch (Exception ex)
                    {
                        // Offline, or the catalogue's list is not as expected
                        MessageBox.Show(ex.Message, LocalizedResources.ImportData, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }


                // Runs after the online branch whether or not the download failed, so the buttons
                // always match the list now shown.
                UpdateUIButtons();
            }
        }

        /// <summary>
        /// Changing the selected row only changes which job is current and which buttons are
        /// enabled; UpdateUIButtons re-reads the selection.
        /// </summary>
        private void JobListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUIButtons();
        }

        /// <summary>
        /// Opens the editor for the current type on a blank job, or for the online type downloads
        /// and imports the selected catalogue entry. The button is only enabled in browse mode, so
        /// mCurrentHostControl is null on entry.
        /// </summary>
        private void bNewJob_Click(object sender, EventArgs e)
        {
            // Empty old name marks a new job, so name validation rejects every name that already
            // exists for this type.
            mOldName = string.Empty;
            mNewJob = true;

            switch (mCurrentJobType)
            {
                case JobType.PrintJobs:
                    mCurrentHostControl = mPrintControl;
                    break;

                case JobType.CustomPropertyJobs:
                    mCurrentHostControl = mCustomPropertiesControl;
                    break;

                case JobType.SaveDrawingJobs:
                    mCurrentHostControl = mSaveDrawingAsControl;
                    break;

                case JobType.SaveModelJobs:
                    mCurrentHostControl = mSaveModelAsControl;
                    break;

                case JobType.ImportFileJobs:
                    mCurrentHostControl = mImportFileControl;
                    break;

                case JobType.FileInfoJobs:
                    mCurrentHostControl = mFileInfoControl;
                    break;

                case JobType.ReplaceTemplateJobs:
                    mCurrentHostControl = mReplaceTemplateControl;
                    break;

                case JobType.MacroJobs:
                    mCurrentHostControl = mRunMacroControl;
                    break;

                case JobType.DownloadJobs:
                    // The online type has no editor: the row's Tag holds the resolved target
                    // address, and the import runs at once in its own dialog. mCurrentHostControl
                    // stays null, so the form stays in browse mode.
                    ImportData(JobListView.SelectedItems[0].Tag.ToString());
                    break;
            }

            if (mCurrentHostControl != null)
            {
                // ClearItem runs before the editor is shown, so nothing left from an earlier job
                // appears in it.
                mCurrentHostControl.ClearItem();

                ((Control)mCurrentHostControl).Visible = true;
                // All editors fill the same panel, so bringing this one to front puts it above any
                // other editor in the z-order.
                mCurrentHostControl.BringToFront();

                // mCurrentHostControl is now set, so this switches the buttons to edit mode: Save
                // and Cancel appear and the type list is locked.
                UpdateUIButtons();
            }
        }

        /// <summary>
        /// Opens the editor for the current type loaded with the selected job. The button is only
        /// enabled when UpdateUIButtons found a selected local job, so mCurrentJob is set here.
        /// </summary>
        private void bEditJob_Click(object sender, EventArgs e)
        {
            mNewJob = false;

            switch (mCurrentJobType)
            {
                case JobType.PrintJobs:
                    mCurrentHostControl = mPrintControl;
                    break;

                case JobType.CustomPropertyJobs:
                    mCurrentHostControl = mCustomPropertiesControl;
                    break;

                case JobType.SaveDrawingJobs:
                    mCurrentHostControl = mSaveDrawingAsControl;
                    break;

                case JobType.SaveModelJobs:
                    mCurrentHostControl = mSaveModelAsControl;
                    break;

                case JobType.ImportFileJobs:
                    mCurrentHostControl = mImportFileControl;
                    break;

                case JobType.FileInfoJobs:
                    mCurrentHostControl = mFileInfoControl;
                    break;

                case JobType.ReplaceTemplateJobs:
                    mCurrentHostControl = mReplaceTemplateControl;
                    break;

                case JobType.MacroJobs:
                    mCurrentHostControl = mRunMacroControl;
                    break;

                case JobType.DownloadJobs:
                    // Do Nothing.
                    break;
            }

            // For the online type no editor is chosen and nothing happens, though the button is
            // only visible in browse mode and enabled only when a local job is selected.
            if (mCurrentHostControl != null)
            {
                mCurrentHostControl.ClearItem();

                // Recorded before LoadItem, so any name checks the editor makes while loading
                // already accept the job's own name.
                mOldName = mCurrentJob.Name;

                mCurrentHostControl.BringToFront();
                // Cleared, brought to front and then loaded, so the editor shows only this job's
                // values before it becomes visible.
                mCurrentHostControl.LoadItem(mCurrentJob);

                ((Control)mCurrentHostControl).Visible = true;

                UpdateUIButtons();
            }
        }

        /// <summary>
        /// The same button deletes in browse mode and saves in edit mode; UpdateUIButtons relabels
        /// it "Delete" or "Save", and mCurrentHostControl tells the two apart here.
        /// </summary>
        private void bSaveJob_Click(object sender, EventArgs e)
        {
            if (mCurrentHostControl == null)
            {
                // Must have been a 'delete'
                mDataStoreManager.DeleteJob(mCurrentJob.JobID);
                // Reloads the list so the deleted job disappears; it also clears mCurrentJob and
                // updates the buttons.
                JobTypeListView_SelectedIndexChanged(null, null);
            }
            else
            {
                // The first argument is true when an existing job is being edited; the old name
                // lets the editor find the stored job even if the name was changed.
                mCurrentHostControl.SaveItem(!mNewJob, mOldName);

                ((Control)mCurrentHostControl).Visible = false;
                // Clearing the editor before UpdateUIButtons sends the buttons back to browse mode
                // and unlocks the type list.
                mCurrentHostControl = null;
                UpdateUIButtons();

                // Reloads the list from the store so a new or renamed job shows up; the previous
                // row selection is lost.
                JobTypeListView_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Closes the open editor without saving. The Cancel button is visible only in edit mode,
        /// when mCurrentHostControl is set.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            ((Control)mCurrentHostControl).Visible = false;
            // Nulled before UpdateUIButtons so the buttons go back to browse mode; the job list
            // was not reloaded, so its selection is kept.
            mCurrentHostControl = null;
            UpdateUIButtons();
        }

        #endregion

        #region Online Requests

        /// <summary>
        /// Reads a whole XML document from a file path or URL. DTDs make reading throw, no resolver
        /// is given, so external references are not fetched, and whitespace-only text is dropped.
        /// </summary>
        private static XDocument LoadXmlDocument(string uri)
        {
            var settings = new XmlReaderSettings
                               {
                                   DtdProcessing = DtdProcessing.Prohibit,
                                   XmlResolver = null,
                                   IgnoreWhitespace = true
                               };

            // The reader is disposed once XDocument.Load has read it to the end; errors propagate
            // to the caller.
            using (var reader = XmlReader.Create(uri, settings))
                return XDocument.Load(reader);
        }

        /// <summary>
        /// Downloads one catalogue target and converts each known section under Root into item
        /// lists for DataImporter. Each section is optional, but every entry within a section must
        /// be complete: any missing element or attribute, bad Guid, bool or enum value throws, and
        /// the single catch below then discards everything and imports nothing.
        /// </summary>
        private void ImportData(string targetData)
        {
            XDocument data;
            // A load failure shows the exception text and stops before anything is parsed.
            try { data = LoadXmlDocument(targetData); }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LocalizedResources.ImportData, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // One list per kind of data; all are passed to DataImporter, even when a section was
            // absent and its list stays empty.
            var cpr = new List<CustomPropertyRule>();
            var dwg = new List<DrawingTemplateItem>();
            var pro = new List<PrinterProfile>();
            var mac = new List<RunMacroItem>();
            var rep = new List<ReplaceTemplateItem>();
            var sma = new List<SaveModelAsItem>();
            var sda = new List<SaveDrawingAsItem>();
            var pri = new List<PrintItem>();
            var cus = new List<CustomPropertyItem>();

            try
            {
                // Rules are read before the jobs that refer to them; each rule's ID comes from a
                // child element and its flags from attributes.
                var rule = data.Element("Root").Element("CustomPropertyRules");
                if (rule != null)
                {
                    foreach (var cprule in rule.Elements())
                    {
                        // The XML stores exclusions, so each Exclude attribute is negated into an
                        // ActOn flag; for example ExcludeParts="false" gives ActOnPart = true.
                        // Rule and Type are parsed as enum names, ignoring case.
                        var cpr1 = new CustomPropertyRule
                                       {
                                           ID = new Guid(cprule.Element("ID").Value),
                                           SetCustomProperty = bool.Parse(cprule.Attribute("SetCustom").Value),
                                           SetConfigProperty = bool.Parse(cprule.Attribute("SetConfig").Value),
                                           ActOnPart =
                                               !bool.Parse(cprule.Attribute("ExcludeParts").Value),
                                           ActOnDrawing =
                                               !bool.Parse(cprule.Attribute("ExcludeDrawings").Value),
                                           ActOnAssembly =
                                               !bool.Parse(cprule.Attribute("ExcludeAssemblies").Value),
                                           Name = cprule.Element("Name").Value,
                                           Description = cprule.Element("Description").Value,
                                           Group = cprule.Element("Group").Value,
                                           Action = (CustomPropertyAction)
                                                    Enum.Parse(typeof (CustomPropertyAction),
                                                               cprule.Element("Rule").Value, true),
                                           PropertyType = (CustomPropertyType)
                                                          Enum.Parse(typeof (CustomPropertyType),
                                                                     cprule.Element("Type").Value, true),
                                           FieldName = cprule.Element("FieldName").Value,
                                           NewFieldName = cprule.Element("NewFieldName").Value,
                                           ValueRule = cprule.Element("ValueRule").Value
                                       };

                        cpr.Add(cpr1);
                    }
                }

                // Custom property jobs list their rules by ID only; each entry becomes a
                // CustomPropertyRule built from that Guid alone, with no other fields filled from
                // the XML.
                var cuj = data.Element("Root").Element("CustomPropertyJobs");
                if (cuj != null)
                {
                    foreach (var custom in cuj.Elements())
                    {
                        // The Rules element is required, even when empty; if it is missing,
                        // Elements() is called on null and the import fails.
                        var custm = new CustomPropertyItem
                                        {
                                            JobID = new Guid(custom.Element("JobID").Value),
                                            Name = custom.Element("Name").Value,
                                            Description = custom.Element("Description").Value,
                                            Rules =
                                                custom.Element("Rules").Elements().Select(
                                                    f =>
                                                    new CustomPropertyRule(new Guid(f.Attribute("ID").Value))).
                                                    ToArray()
                                        };
                        cus.Add(custm);
                    }
                }

                // Printer profiles: copies come from an attribute, and one paper-size mapping is
                // read for each of the thirteen sizes below.
                var pps = data.Element("Root").Element("PrinterProfiles");
                if (pps != null)
                {
                    foreach (var ppr in pps.Elements())
                    {
                        var pp1 = new PrinterProfile
                                      {
                                          ID = new Guid(ppr.Element("ID").Value),
                                          Name = ppr.Element("Name").Value,
                                          Description = ppr.Element("Description").Value,
                                          NumberOfCopies = int.Parse(ppr.Attribute("Copies").Value)
                                      };

                        // Each size element holds its setting as text and a ScaleToFit attribute;
                        // all thirteen must be present for a profile to import.
                        pp1.SetProfile(PrinterPaperType.A0Size, new PrinterProfileItem(
                                                                    ppr.Element("A0Size").Value,
                                                                    bool.Parse(
                                                                        ppr.Element("A0Size").Attribute(
                                                                            "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.A1Size, new PrinterProfileItem(
                                                                    ppr.Element("A1Size").Value,
                                                                    bool.Parse(
                                                                        ppr.Element("A1Size").Attribute(
                                                                            "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.A2Size, new PrinterProfileItem(
                                                                    ppr.Element("A2Size").Value,
                                                                    bool.Parse(
                                                                        ppr.Element("A2Size").Attribute(
                                                                            "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.A3Size, new PrinterProfileItem(
                                                                    ppr.Element("A3Size").Value,
                                                                    bool.Parse(
                                                                        ppr.Element("A3Size").Attribute(
                                                                            "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.A4Size, new PrinterProfileItem(
                                                                    ppr.Element("A4Size").Value,
                                                                    bool.Parse(
                                                                        ppr.Element("A4Size").Attribute(
                                                                            "ScaleToFit").Value)));
                        // XML names do not always match the enum names: A4VSize maps to
                        // A4VerticalSize, AVSize to AVerticalSize and UserSize to UserSizeDefault.
                        pp1.SetProfile(PrinterPaperType.A4VerticalSize, new PrinterProfileItem(
                                                                            ppr.Element("A4VSize").Value,
                                                                            bool.Parse(
                                                                                ppr.Element("A4VSize").Attribute(
                                                                                    "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.ASize, new PrinterProfileItem(
                                                                   ppr.Element("ASize").Value,
                                                                   bool.Parse(
                                                                       ppr.Element("ASize").Attribute(
                                                                           "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.AVerticalSize, new PrinterProfileItem(
                                                                           ppr.Element("AVSize").Value,
                                                                           bool.Parse(
                                                                               ppr.Element("AVSize").Attribute(
                                                                                   "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.BSize, new PrinterProfileItem(
                                                                   ppr.Element("BSize").Value,
                                                                   bool.Parse(
                                                                       ppr.Element("BSize").Attribute(
                                                                           "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.CSize, new PrinterProfileItem(
                                                                   ppr.Element("CSize").Value,
                                                                   bool.Parse(
                                                                       ppr.Element("CSize").Attribute(
                                                                           "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.DSize, new PrinterProfileItem(
                                                                   ppr.Element("DSize").Value,
                                                                   bool.Parse(
                                                                       ppr.Element("DSize").Attribute(
                                                                           "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.ESize, new PrinterProfileItem(
                                                                   ppr.Element("ESize").Value,
                                                                   bool.Parse(
                                                                       ppr.Element("ESize").Attribute(
                                                                           "ScaleToFit").Value)));
                        pp1.SetProfile(PrinterPaperType.UserSizeDefault, new PrinterProfileItem(
                                                                             ppr.Element("UserSize").Value,
                                                                             bool.Parse(
                                                                                 ppr.Element("UserSize").Attribute(
                                                                                     "ScaleToFit").Value)));

                        pro.Add(pp1);
                    }

                }

                // Print jobs refer to their printer profile only by ID.
                var prj = data.Element("Root").Element("PrintJobs");
                if (prj != null)
                {
                    foreach (var bpj in prj.Elements())
                    {
                        // The black/white list is packed into one string: "W" when WhiteList is
                        // true, else "B", followed by the entry names joined with "@". For
                        // example, a white list naming A and B gives "WA@B", and an empty black
                        // list gives "B".
                        var pt = new PrintItem
                                     {
                                         JobID = new Guid(bpj.Element("JobID").Value),
                                         Name = bpj.Element("Name").Value,
                                         Description = bpj.Element("Description").Value,
                                         PrintModels = bool.Parse(bpj.Attribute("PrintModels").Value),
                                         PrintDrawings = bool.Parse(bpj.Attribute("PrintDrawings").Value),
                                         Profile =
                                             new PrinterProfile(new Guid(bpj.Element("ProfileID").Value)),
                                         PrintRange = bpj.Element("PrintRange").Value,
                                         BlackWhiteList = (bool.Parse(bpj.Attribute("WhiteList").Value)
                                                               ? "W"
                                                               : "B") +
                                                          string.Join("@", bpj.Element("BlackWhiteList").Elements()
                                                                               .Select(f => f.Attribute("Name").Value).
                                                                               ToArray())
                                     };
                        pri.Add(pt);
                    }
                }

                // Replace-template jobs carry only the IDs of the current and new drawing
                // templates; the templates themselves come from the DrawingTemplates section.
                var rtj = data.Element("Root").Element("ReplaceTemplateJobs");
                if (rtj != null)
                {
                    foreach (var rtm in rtj.Elements())
                    {
                        var rti = new ReplaceTemplateItem
                                      {
                                          JobID = new Guid(rtm.Element("JobID").Value),
                                          Name = rtm.Element("Name").Value,
                                          Description = rtm.Element("Description").Value,
                                          CurrentTemplate =
                                              new DrawingTemplateItem(
                                              new Guid(rtm.Element("CurrentTemplateID").Value)),
                                          NewTemplate =
                                              new DrawingTemplateItem(
                                              new Guid(rtm.Element("NewTemplateID").Value)),
                                          Operation = (ReplaceTemplateOperation)
                                                      Enum.Parse(typeof (ReplaceTemplateOperation),
                                                                 rtm.Element("Operation").Value, true),
                                      };
                        rep.Add(rti);
                    }
                }

                // Reads the section named SaveModelJob, in the singular; a file whose section uses
                // another name imports no save-model jobs.
                var smj = data.Element("Root").Element("SaveModelJob");
                if (smj != null)
                {
                    foreach (var smr in smj.Elements())
                    {
                        // Format extensions are joined with ";", so pdf and step give "pdf;step";
                        // a Formats element with no children gives an empty string.
                        var smi = new SaveModelAsItem
                                      {
                                          JobID = new Guid(smr.Element("JobID").Value),
                                          Name = smr.Element("Name").Value,
                                          Description = smr.Element("Description").Value,
                                          FilenameRule = smr.Element("Filename").Value,
                                          SaveLocation = smr.Element("SaveLocation").Value,
                                          SaveAsFormats = string.Join(";",
                                                                      smr.Element("Formats").Elements()
                                                                          .Select(f => f.Attribute("Extension").Value).
                                                                          ToArray()),
                                          SaveAllConfigurations =
                                              bool.Parse(smr.Attribute("SaveAllConfigurations").Value)
                                      };
                        sma.Add(smi);
                    }
                }

                var sdj = data.Element("Root").Element("SaveDrawingAsJobs");
                if (sdj != null)
                {
                    foreach (var sdr in sdj.Elements())
                    {
                        // Uses the same "W"/"B" plus "@"-joined packing for the black/white list
                        // as print jobs, and the same ";"-joined formats as save-model jobs.
                        var sdi = new SaveDrawingAsItem
                                      {
                                          JobID = new Guid(sdr.Element("JobID").Value),
                                          Name = sdr.Element("Name").Value,
                                          Description = sdr.Element("Description").Value,
                                          FilenameRule = sdr.Element("Filename").Value,
                                          SaveLocation = sdr.Element("SaveLocation").Value,
                                          SaveAsFormats = string.Join(";",
                                                                      sdr.Element("Formats").Elements()
                                                                          .Select(f => f.Attribute("Extension").Value).
                                                                          ToArray()),
                                          SaveSheetToSingleDXFDWG =
                                              bool.Parse(sdr.Attribute("SingleDXFDWG").Value),
                                          SaveSheetToSinglePDF = bool.Parse(sdr.Attribute("SinglePDF").Value),
                                          SaveSheetToSingleEDRW =
                                              bool.Parse(sdr.Attribute("SingleE").Value),
                                          BlackWhiteList = (bool.Parse(sdr.Attribute("WhiteList").Value)
                                                                ? "W"
                                                                : "B") +
                                                           string.Join("@",
                                                                       sdr.Element("BlackWhiteList").Elements()
                                                                           .Select(f => f.Attribute("Name").Value)
                                                                           .ToArray())
                                      };
                        sda.Add(sdi);
                    }
                }

                var rmj = data.Element("Root").Element("RunMacroJobs");
                if (rmj != null)
                {
                    foreach (var rmr in rmj.Elements())
                    {
                        // Method and Macro are copied as text; Macro becomes the item's Location.
                        var rmi = new RunMacroItem
                                      {
                                          JobID = new Guid(rmr.Element("JobID").Value),
                                          Name = rmr.Element("Name").Value,
                                          Description = rmr.Element("Description").Value,
                                          Group = rmr.Element("Group").Value,
                                          Method =rmr.Element("Method").Value,
                                          Location = rmr.Element("Macro").Value
                                      };
                        // Unlike custom property rules, these exclusion attributes are optional:
                        // each is negated into its ActOn flag only when present, and when absent
                        // the flag keeps the value the RunMacroItem had on construction.
                        if (rmr.Attribute("NoRunPart") != null)
                            rmi.ActOnPart = !bool.Parse(rmr.Attribute("NoRunPart").Value);
                        if (rmr.Attribute("NoRunDrawings") != null)
                            rmi.ActOnDrawing = !bool.Parse(rmr.Attribute("NoRunDrawings").Value);
                        if (rmr.Attribute("NoRunAssemblies") != null)
                            rmi.ActOnAssembly = !bool.Parse(rmr.Attribute("NoRunAssemblies").Value);

                        mac.Add(rmi);
                    }
                }

                // Drawing templates take both ID and Location from attributes, not child elements.
                var drt = data.Element("Root").Element("DrawingTemplates");
                if (drt != null)
                {
                    foreach (var drw in drt.Elements())
                        dwg.Add(new DrawingTemplateItem(new Guid(drw.Attribute("ID").Value),
                                                        drw.Attribute("Location").Value));
                }
            }
            catch
            {
                // Any failure in any section lands here with one generic message; the lists filled
                // so far are dropped and nothing is imported.
                MessageBox.Show(LocalizedResources.ImportDataInvalidData, LocalizedResources.ImportData,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The importer gets the store and all nine lists and is shown as a dialog owned by
            // this form; it is disposed when it closes.
            using (var dlg = new DataImporter(mDataStoreManager, mSettings, cpr, dwg, pro, mac, rep, sma, sda, pri, cus))
                dlg.ShowDialog(this);

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Forces the form to a specified item tab.
        /// </summary>
        /// <param name="tab">The active JobType.</param>
        private void SelectJobTypeTab(JobType tab)
        {
            // Select the item in the list
            var newTab = JobTypeListView.Items.Cast<ListViewItem>().First(lvi => String.Equals(tab.ToString(), lvi.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase));
            // Clearing first keeps MultiSelect's single selection. Each selection change raises
            // SelectedIndexChanged, so selecting the item reloads the job list for that type.
            JobTypeListView.SelectedItems.Clear();
            newTab.Selected = true;
            // First throws if no item's Tag matches the type name; every JobType named in the
            // constructor has an item, but None does not.
            UpdateUIButtons();
        }

        /// <summary>
        /// Enables/disables buttons from their current state.
        /// </summary>
        private void UpdateUIButtons()
        {
            // Browse mode: the buttons follow the type and the selected row. It also recomputes
            // mCurrentJob, so any handler that changes the selection must call this before relying
            // on that field.
            if (mCurrentHostControl == null)
            {
                bEditJob.Visible = true;

                if (mCurrentJobType == JobType.DownloadJobs)
                    bNewJob.Text = "Download";
                else
                    bNewJob.Text = "New Job";

                mCurrentJob = null;

                // Only local rows hold JobItem objects in their Tag; online rows hold address
                // strings, so the cast is skipped for the online type.
                if (mCurrentJobType != JobType.DownloadJobs && mCurrentJobType != JobType.None && JobListView.SelectedItems.Count != 0)
                    mCurrentJob = (JobItem) JobListView.SelectedItems[0].Tag;

                JobTypeListView.Enabled = true;
                // With a local job selected, Select and Edit are enabled and the Save button is
                // shown as Delete; with none selected, all three are off.
                bSelect.Enabled = bEditJob.Enabled = bSaveJob.Visible = mCurrentJob != null;
                // In browse mode the button always deletes, so it is enabled whenever visible; any
                // disabled state left by an editor's UpdateSaveState is undone here.
                bSaveJob.Enabled = true;
                bSaveJob.Text = "Delete";
                bCancel.Visible = false;
                // New Job needs a local type. For the online type, where it reads "Download", the
                // next line enables it only when a catalogue entry is selected.
                bNewJob.Enabled = (mCurrentJobType != JobType.None && mCurrentJobType != JobType.DownloadJobs);
                if (mCurrentJobType == JobType.DownloadJobs && JobListView.SelectedItems.Count != 0) bNewJob.Enabled = true;
            }
            else
            {
                // Edit mode: the type list is locked so the open editor cannot be swapped out, and
                // Save and Cancel are offered. The Save button's enabled state is left to the
                // editor's UpdateSaveState events.
                bSaveJob.Text = "Save";
                JobTypeListView.Enabled = false;
                bSaveJob.Visible = bCancel.Visible = true;
                bEditJob.Visible = false;
                bNewJob.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the form to browse mode on the Print type, hiding any editor left open and
        /// discarding its unsaved input.
        /// </summary>
        internal void ResetForm()
        {
            mCurrentHostControl = null;

            mPrintControl.Visible = false;
            mCustomPropertiesControl.Visible = false;
            mSaveModelAsControl.Visible = false;
            mSaveDrawingAsControl.Visible = false;
            mImportFileControl.Visible = false;
            mFileInfoControl.Visible = false;
            mReplaceTemplateControl.Visible = false;
            mRunMacroControl.Visible = false;

            // Selecting Print reloads its jobs, even if Print was already the selected type,
            // because the selection is cleared first.
            SelectJobTypeTab(JobType.PrintJobs);
        }

        /// <summary>
        /// Hides every editor, selects the given job's type and then opens that job in its editor,
        /// as Edit Job does, but using the passed job rather than the list selection. For the
        /// online type only the type is selected.
        /// </summary>
        internal void ResetForm(JobItem jobItem)
        {
            mCurrentHostControl = null;

            mPrintControl.Visible = false;
            mCustomPropertiesControl.Visible = false;
            mSaveModelAsControl.Visible = false;
            mSaveDrawingAsControl.Visible = false;
            mImportFileControl.Visible = false;
            mFileInfoControl.Visible = false;
            mReplaceTemplateControl.Visible = false;
            mRunMacroControl.Visible = false;

            // The job's Type string must be a JobType name, compared ignoring case; otherwise
            // Enum.Parse throws before anything else changes.
            var jobType = (JobType)Enum.Parse(typeof(JobType), jobItem.Type, true);

            SelectJobTypeTab(jobType);
            // Processes pending window messages, including those raised by the selection change,
            // before the editor is opened.
            Application.DoEvents();

            // This job is edited, not created, so saving passes true for an existing job.
            mNewJob = false;

            switch (jobType)
            {
                case JobType.PrintJobs:
                    mCurrentHostControl = mPrintControl;
                    break;

                case JobType.CustomPropertyJobs:
                    mCurrentHostControl = mCustomPropertiesControl;
                    break;

                case JobType.SaveDrawingJobs:
                    mCurrentHostControl = mSaveDrawingAsControl;
                    break;

                case JobType.SaveModelJobs:
                    mCurrentHostControl = mSaveModelAsControl;
                    break;

                case JobType.ImportFileJobs:
                    mCurrentHostControl = mImportFileControl;
                    break;

                case JobType.FileInfoJobs:
                    mCurrentHostControl = mFileInfoControl;
                    break;

                case JobType.ReplaceTemplateJobs:
                    mCurrentHostControl = mReplaceTemplateControl;
                    break;

                case JobType.MacroJobs:
                    mCurrentHostControl = mRunMacroControl;
                    break;

                case JobType.DownloadJobs:
                    // Do Nothing.
                    break;
            }

            if (mCurrentHostControl != null)
            {
                mCurrentHostControl.ClearItem();

                // Recorded before LoadItem so the job may keep its own name during validation.
                mOldName = jobItem.Name;

                mCurrentHostControl.BringToFront();
                // Loads the passed job directly; mCurrentJob, cleared by the reload, is not set to
                // it.
                mCurrentHostControl.LoadItem(jobItem);

                ((Control)mCurrentHostControl).Visible = true;

                UpdateUIButtons();
            }
        }

        #endregion
    }
}
