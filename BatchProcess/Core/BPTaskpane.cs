using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BatchProcess.Core.Server;
using BatchProcess.Core.Support;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using BatchProcess.Jobs;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.Jobs;
using BatchProcess.Core.Settings;
using BatchProcess.Core.Support.IO;
using BatchProcess.CustomControls;
using Messir.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using BatchProcess.Support.Win32;
using BatchProcess.Core.Project;
using Microsoft.Win32;
using Newtonsoft.Json;
using BatchProcess.Core.PDM;
using BatchProcess.Core.Reports;

namespace BatchProcess.Core
{
    /// <summary>
    /// The SOLIDWORKS TaskPane for BatchProcess (and it's handling logic)
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("CC82D634-1BB7-47d3-BAD2-295F9D407A01")]
    [ProgId("BelnoTra.BatchProcess.2.Taskpane")]
    public partial class BPTaskpane : UserControl, IBatchProcessTaskpane
    {
        #region Constants

        /// <summary>
        /// The version of the templates embedded in this assembly
        /// </summary>
        private const int EMBEDDED_TEMPLATES_DATA_VERSION = 3;

        #endregion

        #region Public Getters & Setters

        /// <summary>
        /// Getter for the currently active Tab panel
        /// </summary>
        private EBPTab CurrentTab
        {
            // Project wins over Job when both panels are visible, and Review is only the fallback
            // when neither is, because SelectTab(EBPTab.Review) leaves both panel flags as they
            // were.
            get { return panelProject.Visible ? EBPTab.Project : panelJob.Visible ? EBPTab.Job : EBPTab.Review; }
        }

        /// <summary>
        /// Getter for the AutoReferenceMode checkbox
        /// </summary>
        /// <remarks>
        /// This is to allow the Controller to disable AutoReferenceMode
        /// </remarks>
        private bool IsAutoReferenceListMode { get { return cbReferenceMode.Checked; } }

        /// <summary>
        /// Getter that returns True if the SolidWorks Application is running and a document is open, otherwise False is being returned
        /// </summary>
        private bool HasModelOpen
        {
            get
            {
                // Both checks are needed: SolidWorksInstance stays null when Connect received no
                // add-in instance, and it is set back to null by Disconnect.
                return (SolidWorksInstance != null && SolidWorksInstance.ActiveDoc != null);
            }
        }

        /// <summary>
        /// Data store manager to allow storing / loading project lists and job stores
        /// </summary>
        public IDataStoreManager StoreManager { get; private set; }

        /// <summary>
        /// The Project Manager
        /// </summary>
        internal ProjectManager ProjectManager { get; private set; }

        /// <summary>
        /// Default settings for the Batch Process addin
        /// </summary>
        public SettingsStore SettingsStore { get; private set; }

        /// <summary>
        /// SolidWorks document manager for referencing for SolidWorks files
        /// </summary>
        public SWDocumentManager DocumentManager { get; private set; }

        /// <summary>
        /// True to indicate the trial period of BatchProcess
        /// </summary>
        public bool IsTrial { get; private set; }

        /// <summary>
        /// True to indicate the most recently opened file was already opened
        /// </summary>
        public bool LastFileWasAlreadyOpen { get; private set; }

        /// <summary>
        /// The current model being worked on in the taskpane
        /// </summary>
        public ModelDoc2 CurrentModel { get; private set; }

        /// <summary>
        /// The ModelDoc2 Extension object of the currently active model
        /// </summary>
        public ModelDocExtension CurrentModelExtension { get; private set; }

        /// <summary>
        /// The current assembly open (if the <see cref="CurrentModel" /> is an assembly (otherwise this value is null)
        /// </summary>
        public AssemblyDoc CurrentAssembly { get; private set; }

        /// <summary>
        /// The vault information for the PDM instance
        /// </summary>
        /// <remarks>
        /// If the Vault is not null, we have PDM information
        /// </remarks>
        internal PDMVaultInformation PDMVault { get { return mVault; } }

        /// <summary>
        /// The current instance of SolidWorks running
        /// </summary>
        public SldWorks SolidWorksInstance { get; private set; }

        /// <summary>
        /// Getter / Setter for the Automatic Reference List checkbox
        /// </summary>
        public bool AutoReferenceListMode
        {
            get
            {
                // This reads the same checkbox as IsAutoReferenceListMode; the public setter is
                // what lets outside callers switch the mode.
                return cbReferenceMode.Checked;
            }
            set
            {
                cbReferenceMode.Checked = value;
            }
        }

        #endregion

        #region Private SolidWorks Handles

        /// <summary>
        /// True if the currently active model has been saved (has a path)
        /// </summary>
        private bool mIsModelSaved;

        /// <summary>
        /// The current SolidWorks object of the currently active drawing doc
        /// </summary>
        private DrawingDoc mSWDrawing = default(DrawingDoc);

        /// <summary>
        /// The current SolidWorks object of the currently active part doc
        /// </summary>
        private PartDoc mSWPart = default(PartDoc);

        /// <summary>
        /// The full file path of the currently active model
        /// </summary>
        private string mSWModelPath = default(string);

        /// <summary>
        /// The file type of the currently active model
        /// </summary>
        private ProjectFileType mSWModelType = default(ProjectFileType);

        /// <summary>
        /// The active Configurtion of the currently active model
        /// </summary>
        private Configuration mSWModelActiveConfig = default(Configuration);

        /// <summary>
        /// The active (root) component of the currently active model
        /// </summary>
        private Component2 mSWModelComponent = default(Component2);

        /// <summary>
        /// The selection manager of the currently active model to help with tracking the selected entities in the model
        /// </summary>
        private SelectionMgr mSWSelectionManager = default(SelectionMgr);

        #endregion

        #region Private Management

        /// <summary>
        /// The number of days left in the trial
        /// </summary>
        private int mTrialDaysLeft;

        /// <summary>
        /// Stays null until ConnectSetup runs, so CheckAutoRunJob and InitialUISetup depend on
        /// ConnectSetup having run before them.
        /// </summary>
        private JobManager mJobStoreManager = default(JobManager);

        private IBatchProcessAddin mIntegration = default(IBatchProcessAddin);
        private TaskpaneView mSWTaskpane = default(TaskpaneView);
        private JobSelectorForm mJobSelectorForm;
        private RulesEngine mRulesEngine = default(RulesEngine);
        /// <summary>
        /// Assigned on the EnsureController background thread only after the controller process is
        /// found or started, so it can still be null while the UI is already in use.
        /// </summary>
        private AgentService mAgentService = default(AgentService);
        private ProgressReportDialog mJobReportProgressForm = default(ProgressReportDialog);

        /// <summary>
        /// Handles PDM methods
        /// </summary>
        private PDMVaultInformation mVault;

        /// <summary>
        /// The Form that handles the settings
        /// </summary>
        private Settings.SettingsForm mSettingsForm;

        /// <summary>
        /// The Form that handles the setup of PDM
        /// </summary>
        PDMImportForm mPDMImportForm;

        /// <summary>
        /// The SolidWorks interaction settings
        /// </summary>
        private readonly Settings.SolidWorksInteractionSettings mInteractionSettings = new Settings.SolidWorksInteractionSettings();

        /// <summary>
        /// The context menu for macros
        /// </summary>
        private readonly ContextMenuStrip mMacroContextMenu = new ContextMenuStrip();

        /// <summary>
        /// Temporary folders used for external files
        /// </summary>
        private readonly Dictionary<string, string> mTempExternalFilesFolders = new Dictionary<string, string>();

        #endregion

        #region Designer Controls

        private System.ComponentModel.IContainer components = null;
        private GlassButton bCreateJob;
        private DataGridView ProjectList;
        private CheckBox cbReferenceMode;
        private GlassButton bImportDocumentsTitle;
        private GlassButton bImportFile;
        private GlassButton bImportFolder;
        private GlassButton bImportModel;
        private GlassButton bImportRecent;
        private GlassButton bProjectSave;
        private GlassButton bProjectOpen;
        private GlassButton bProjectNew;
        private GlassButton bProjectTitle;
        private Label lQuickTasks;
        private GlassButton bQuickFileReferencer;
        private GlassButton bQuickRunMacro;
        private GlassButton bQuickCustomProperties;
        private GlassButton bQuickTasksTitle;
        private Label lImportLabel;
        private Label lCreateJob;
        private TabStrip tabStripProjectList;
        private ToolStripButton toolPreview;
        private ToolStripButton toolOpenFolder;
        private ToolStripButton toolOpenDrawing;
        private ToolStripButton toolPrint;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton toolOpenFile;
        private ToolStripButton toolDeleteFromList;
        private ToolStripSeparator toolStripSeparator1;
        private GlassButton bSettings;
        private Panel panelProject;
        private Panel panelJob;
        private GlassButton bJobListTitle;
        private TreeView tvJobList;
        private GlassButton bJobNew;
        private GlassButton bJobOpen;
        private GlassButton bJobTitle;
        private GlassButton bJobSave;
        private GlassButton glassButton1;
        private GlassButton bJobListRemove;
        private GlassButton bJobListAdd;
        private CheckBox cbJobOptionZoomToFit;
        private GlassButton bSpecifyProject;
        private GlassButton bRunJob;
        private CheckBox cbSaveFilesBeforeClose;
        private GlassButton bSettings2;
        private ImageList imageListJobList;
        private ToolStripSeparator toolStripSeparator3;
        private PictureBox previewPictureBox;
        private GlassButton bJobMoveDown;
        private GlassButton bJobMoveUp;
        private DataGridViewImageColumn dgcImg;
        private DataGridViewTextBoxColumn dgcName;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusProject;
        private ToolStripButton toolAddRef;
        private ToolStripButton toolAddDrawings;
        private Panel LicensePanel;
        private Label label2;
        private GlassButton glassButton3;
        private Label label1;
        private GlassButton ActivateLicenseButton;
        private TextBox CustomerIDText;
        private Label TrialExpiredLabel;
        private Label TrialDaysLabel;
        private Label TrialDaysLeftLabel;
        private Panel TrialPanel;
        private GlassButton FreeTrialButton;
        private GlassButton bImportPDM;
        private CheckBox cbPDMCheckin;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolPDMCheckout;
        private ToolStripButton toolPDMCheckin;
        private ContextMenuStrip ProjectListContextMenu;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem selectDrawingsToolStripMenuItem;
        private ToolStripMenuItem selectPartsToolStripMenuItem;
        private ToolStripMenuItem selectAssembliesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem deleteSelectedToolStripMenuItem;
        private CheckBox cbOpenFilesQuickView;
        private Panel MainPanel;
        private TableLayoutPanel MasterLayoutPanel;
        private Label NoControllerInstalledLabel;
        private Label ControllerCommunicationFaultLabel;
        private Panel SubPanel;
        private Label UnableToStartControllerLabel;
        private Label NoServerWarning;
        private ToolStripStatusLabel versionNumberToolstripLabel;
        private Label ControllerRemoteNotAllowedLabel;
        private GlassButton bJobListEdit;
        private ToolStripSeparator toolStripSeparator4;
        private Label SolidWorksUnavailableWarning;
        private GlassButton bImportExternalFormats;
        private ContextMenuStrip ExternalFilesContextMenuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem folderToolStripMenuItem;
        private GlassButton bQuickToolsAssemblyReporter;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public BPTaskpane()
        {
            InitializeComponent();
        }

        #endregion

        #region Loading

        /// <summary>
        /// Just before showing the form, ensure the current tab is being selected (otherwise we see the centre Job
        /// panel for each split second while creating the UI), and read any initial job to run
        /// </summary>
        private void BPTaskpane_Load(object sender, EventArgs e)
        {
            // Setup tab
            SelectTab(EBPTab.Project);

            // See if we have an initial job to start
            using (RegistryKey subkey = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcess\Controller"))
            {
                // No controller key means no startup job, and mInitialStartupJob stays null.
                if (subkey == null)
                    return;

                // Get initial job
                if (subkey.GetValue("InitialJob") != null)
                {
                    // The registry value is read as a string; any other value kind gives null,
                    // which the deserializer does not turn into a job.
                    string jobInfo = subkey.GetValue("InitialJob") as string;

                    // A malformed stored job is ignored so the pane still loads;
                    // mInitialStartupJob then stays null and nothing auto-runs.
                    try
                    {
                        mInitialStartupJob = JsonConvert.DeserializeObject<JobData>(jobInfo);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Holds the job read from the registry on Load, until CheckAutoRunJob consumes it.
        /// </summary>
        JobData mInitialStartupJob = null;
        /// <summary>
        /// Set on the first CheckAutoRunJob call, so the startup job is attempted at most once per
        /// pane, even if the controller state event fires many times.
        /// </summary>
        bool mInitialChecked = false;

        /// <summary>
        /// Check if we are to auto run a job
        /// </summary>
        private void CheckAutoRunJob()
        {
            // If we are already checked, ignore
            if (mInitialChecked)
                return;

            // Ensure we only do this once
            mInitialChecked = true;

            // CheckAutoRunJob is reached from the controller state callback, which is not on the
            // UI thread, and the body below touches registry-backed UI state and the project list
            // control, so it runs on the UI thread.
            Invoke((MethodInvoker)(() =>
            {
                // If we have a startup job...
                if (mInitialStartupJob != null)
                {
                    // Get last auto run date
                    DateTime lastAutoRun = GetLastAutoRunDate();

                    // Remove this so we do not run this again
                    using (RegistryKey subkey = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcess\Controller", true))
                    {
                        // The value is deleted before the job is built or queued, so a job that
                        // later fails to load or queue is still not retried on the next start.
                        if (subkey != null && subkey.GetValue("InitialJob") != null)
                        {
                            try
                            {
                                // A failure to delete is ignored; the in-memory mInitialChecked
                                // flag still keeps it from running twice in this session.
                                subkey.DeleteValue("InitialJob");
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Add the files to the project list first, in the directories specified, (with external or not as specified)
                    foreach (string dir in mInitialStartupJob.Folders)
                        AddFiles(dir, mInitialStartupJob.IncludeExternalFiles);

                    // Get job store wanted in the savefile
                    Guid? loadJobStoreID = StoreManager.JobStoreIdFromName(mInitialStartupJob.JobStoreName);

                    // If job store is invalid, ignore
                    if (!loadJobStoreID.HasValue)
                        return;

                    // Load job store
                    BatchProcess.Core.Project.JobStore loadedJobStore;

                    // Load job store
                    loadedJobStore = StoreManager.LoadJobStore(loadJobStoreID.Value);

                    // If not loaded properly, ignore
                    if (loadedJobStore == null)
                        return;

                    // Load job items from job store into JobManager
                    mJobStoreManager.InsertSavedJobItems(loadedJobStore.JobItemsInOrder);

                    // Update save file prefs
                    UpdateJobSaveFileState(loadedJobStore.JobItemsInOrder.Any(n => n.IsSpecial && string.Equals("Save", n.Type, StringComparison.InvariantCultureIgnoreCase)));

                    // Kick start server job (in background thread)
                    new Thread(new ThreadStart(()=>
                    {
                        // Create new job with the loaded job items and project manager for the documents we want to process
                        object[] jobItemsInOrderLoaded = StoreManager.GetSpecificJobs(mJobStoreManager.JobItemsInOrder);

                        // Queue new job (it will create a new guid for us to check if the job was a success)
                        string initiatorName = Environment.MachineName;

                        // Read on the worker thread after the files from the startup folders were
                        // added on the UI thread above, so the queued job contains those files.
                        RawProjectFile[] files = ProjectManager.RawProjectFiles;

                        // Queue job
                        var guid = mAgentService.Proxy.QueueNewJobToServer(initiatorName, new RunJobDetails(initiatorName, files, jobItemsInOrderLoaded, mInitialStartupJob.Options), true);

                        // If queued on another computer, let the user know
                        if (!string.Equals(SettingsStore.WCF_ServerName, initiatorName, StringComparison.InvariantCultureIgnoreCase) &&
                            !string.Equals(SettingsStore.WCF_ServerName, "localhost"))
                        {
                            // Let the user know the job was successfully added for the other PC
                            MessageBox.Show(string.Format(LocalizedResources.JobSentToServer, SettingsStore.WCF_ServerName), LocalizedResources.ServerJob, MessageBoxButtons.OK, MessageBoxIcon.Information);

                            // Show settings tab
                            BSpecifyProject_Click(null, null);
                        }

                    })).Start();
                }
            }));
        }

        /// <summary>
        /// Returns the DateTime of the last auto run
        /// </summary>
        /// <returns></returns>
        private DateTime GetLastAutoRunDate()
        {
            // DateTime.MinValue is returned when the key or value is missing or does not parse, so
            // callers see "never run".
            DateTime value = DateTime.MinValue;

            // Opened writable, although only read here; a missing key returns null rather than
            // being created.
            using (RegistryKey subkey = Registry.CurrentUser.OpenSubKey(@"Software\BatchProcess\Controller", true))
            {
                if (subkey == null)
                    return value;

                // Get last auto run date
                if (subkey.GetValue("LastAutoRun") != null)
                {
                    try
                    {
                        // TryParse leaves value as DateTime.MinValue on failure; the value is read
                        // as a string, so a non-string registry entry also yields MinValue.
                        DateTime.TryParse(subkey.GetValue("LastAutoRun") as string, out value);
                    }
                    catch
                    {
                    }
                }
            }

           // Always returns a value; parse errors are never thrown to the caller.
           return value;
        }

        /// <summary>
        /// Set up
        /// </summary>
        private void InitialUISetup()
        {
            // Hooked here rather than in the designer, so the double-click handler only exists
            // once ConnectSetup has created the ProjectManager it relies on.
            ProjectList.DoubleClick += DgvProjectList_DoubleClick;

            // Synchronize buttons
            SynchronizeProjectListSensitiveUI();

            // Disable SolidWorks interactions
            if (SolidWorksInstance == null)
            {
                // Reference mode and model or recent imports need a running SolidWorks, so they
                // stay disabled when Connect got no add-in instance.
                cbReferenceMode.Enabled = false;
                // Chained assignment: both buttons are disabled together.
                bImportModel.Enabled = bImportRecent.Enabled = false;
            }

            // Create new job store automatically
            mJobStoreManager.NewStore();

            // Handle visible panels
            panelProject.Dock = DockStyle.Fill;
            // Both panels fill the same space; which one shows is decided only by Visible in
            // SelectTab.
            panelJob.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// When we connect from the SolidWorks side
        /// </summary>
        /// <param name="instance">The instance of BatchProcess</param>
        public void Connect(IBatchProcessAddin instance, TaskpaneView taskpaneView)
        {
            // Create some objects we need first
            mVault = new PDMVaultInformation(this);

            // Create a new settings object, which will load from the registry
            SettingsStore = new SettingsStore();

            // Create our store manager
            StoreManager = new LocalDataStoreManager(this, ref mVault);

            // Set some objects retrieved from the connection
            mIntegration = instance;

            // A null add-in instance leaves SolidWorksInstance and DocumentManager null, and the
            // UI later disables SolidWorks-dependent actions.
            if (mIntegration != null)
            {
                SolidWorksInstance = mIntegration.SolidWorksInstance;
                DocumentManager = new SWDocumentManager(mIntegration.SolidWorksInstance);
            }

            // The taskpane view is kept so it can be released in Disconnect.
            mSWTaskpane = taskpaneView;

            // Create the rules engine
            mRulesEngine = new RulesEngine();

            // Add pre-defined rules
            mRulesEngine.AddRule("CustomProperty", 1, new RuleMethodCallback(Rule_CustomProperty));
            // The number is the rule's argument count, for example ConfigProperty takes two
            // (configuration and property) while CustomProperty takes one.
            mRulesEngine.AddRule("ConfigProperty", 2, new RuleMethodCallback(Rule_ConfigProperty));
            mRulesEngine.AddRule("OriginalFilename", 1, new RuleMethodCallback(Rule_OriginalFilename));
            // OriginalFilenameSubstring takes two arguments, unlike OriginalFilename, which takes
            // one.
            mRulesEngine.AddRule("OriginalFilenameSubstring", 2, new RuleMethodCallback(Rule_OriginalFilenameSubstring));
            mRulesEngine.AddRule("ConfigurationName", 1, new RuleMethodCallback(Rule_ConfigurationName));
            mRulesEngine.AddRule("SheetName", 1, new RuleMethodCallback(Rule_SheetName));

            // Licensing is checked before anything else is built from ConnectSetup, which sets
            // IsTrial and mTrialDaysLeft used there.
            CheckLicensing();

            // Runs on every connect, but only writes files when the stored template version is
            // older than EMBEDDED_TEMPLATES_DATA_VERSION.
            ExtractReportTemplates();

            // Get version number
            var version = typeof(BPTaskpane).Assembly.GetName().Version;

            // Add into UI
            versionNumberToolstripLabel.Text = string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
        }

        /// <summary>
        /// Second half of connection
        /// </summary>
        private void ConnectSetup()
        {
            // Start our controller if needed
            EnsureController();

            // Hide license panel
            LicensePanel.Visible = false;

            // Set up license panel
            if (IsTrial)
            {
                // mTrialDaysLeft is shown as is, for example 14 gives "14 days remaining".
                TrialDaysLeftLabel.Text = mTrialDaysLeft.ToString() + " days remaining";
                // The trial panel only appears in trial mode; the license panel is hidden in both
                // cases.
                TrialPanel.Visible = true;
            }

            // If we did not crash, create our project manager...
            ProjectManager = new ProjectManager(this, ProjectList, StoreManager, ref mVault);

            // and our job manager
            mJobStoreManager = new JobManager(this, tvJobList, StoreManager);

            // Create out job selection list
            mJobSelectorForm = new JobSelectorForm(StoreManager, SolidWorksInstance, SettingsStore);

            // Do some initial work
            InitialUISetup();
            // Event handlers are attached after InitialUISetup, so the NewStore and
            // synchronization calls there do not fire handlers early.
            SetupEventHandlers();

            // Create our settings form
            mSettingsForm = new Settings.SettingsForm(this, SettingsStore);

            // PDM is set up last, after the settings form exists, because it reads the stored
            // vault settings and reports errors itself.
            PDMSetup();
        }

        /// <summary>
        /// Extracts any report templates compiled with the add-in (only extracts on the first run, when the app is upgraded, or until an extraction succeeds)
        /// </summary>
        private void ExtractReportTemplates()
        {
            // CreateSubKey opens the key or creates it, so subkey is never null here, unlike the
            // OpenSubKey calls elsewhere.
            using (RegistryKey subkey = Registry.CurrentUser.CreateSubKey(@"Software\BatchProcess\Reporter"))
            {
                // Get version number of templates already extracted
                int templatesVersion = 0;
                // A missing or non-numeric version leaves templatesVersion at 0, which forces
                // extraction.
                if (subkey.GetValue("TemplatesExtracted") != null)
                    int.TryParse(subkey.GetValue("TemplatesExtracted").ToString(), out templatesVersion);

                // If no templates, or we are out of date, extract them now
                if (templatesVersion < EMBEDDED_TEMPLATES_DATA_VERSION)
                {
                    // Get current assembly
                    var assembly = typeof(BPTaskpane).Assembly;

                    // Get all resources names
                    var resources = assembly.GetManifestResourceNames();
                    var extracted = true;

                    // Extract any found report templates
                    foreach (string resource in resources)
                    {
                        // Check if it's an embedded template
                        if (resource.StartsWith("BatchProcess.Core.Reports.Templates.") || resource.StartsWith("BatchProcess.Core.Reports.Styles.") || resource.StartsWith("BatchProcess.Core.Reports.Assets."))
                        {
                            // Get stream
                            var stream = assembly.GetManifestResourceStream(resource);

                            // A failure on one resource is skipped so the rest are still
                            // extracted; the version is then not recorded, so the next connect
                            // extracts them again.
                            try
                            {
                                // Get official name
                                string fileName = resource;
                                // Keeps the last name segment plus the extension. For example
                                // "BatchProcess.Core.Reports.Styles.main.css" drops the extension
                                // ".css", finds the dot before "main", and yields "main.css",
                                // whatever the extension's length.
                                if (fileName.Contains("."))
                                    fileName = fileName.Substring(fileName.Substring(0, fileName.LastIndexOf('.')).LastIndexOf('.') + 1);

                                // All three resource groups, templates, styles and assets, land
                                // flat in the same folder, so equal short names overwrite each
                                // other.
                                string file = Path.Combine(EXTERNAL_REPORT_TEMPLATE_FOLDER, fileName);

                                // Ensure the directory exists
                                if (!Directory.Exists(Path.GetDirectoryName(file)))
                                    Directory.CreateDirectory(Path.GetDirectoryName(file));

                                // Extract
                                var newStream = new FileStream(file, FileMode.Create);
                                // The target is opened with FileMode.Create, so an existing file
                                // of the same name is replaced.
                                FileHelper.ReadWriteStream(stream, newStream);
                            }
                            catch
                            {
                                extracted = false;
                            }
                        }
                    }

                    // Set extracted version number
                    if (extracted)
                        subkey.SetValue("TemplatesExtracted", EMBEDDED_TEMPLATES_DATA_VERSION);
                }
            }
        }

        /// <summary>
        /// Ensures the controller service is available first
        /// </summary>
        private void EnsureController()
        {
            // Runs on a background thread because it can sleep for ten seconds or more per
            // attempt; every UI change goes through Invoke.
            new Thread(new ThreadStart(() =>
            {
                try
                {
                    // Start the controller if it is not currently running
                    string file = typeof(BatchProcess.Core.BPTaskpane).Assembly.Location;
                    file = Path.Combine(Path.GetDirectoryName(file), "BatchProcess.Controller.exe");

                    // If the file does not exist, the plugin is probably installed wrong
                    if (!File.Exists(file))
                    {
                        // When the executable is missing nothing is started and no agent service
                        // is created, but the finally block still enables the settings buttons.
                        Invoke((MethodInvoker)(() =>
                        {
                            // Make label visible
                            NoControllerInstalledLabel.Visible = true;
                        }));
                        // Returning here skips StartAgentService, so mAgentService stays null.
                        return;
                    }
                    else
                    {
                        // Clears the warning from an earlier run in case the controller was
                        // installed since.
                        Invoke((MethodInvoker)(() =>
                        {
                            // Make label not visible
                            NoControllerInstalledLabel.Visible = false;
                        }));
                    }

                    // The controller started here, if any
                    Process proc = null;

                    // Keep trying until the controller is running
                    while (true)
                    {
                        // Under Mono the controller runs as "mono-sgen", so a controller this pane
                        // started and is still alive, or one that answers on its agent port, counts
                        // as running too.
                        var process = Process.GetProcessesByName("BatchProcess.Controller");

                        // If it is not running...
                        if ((process == null || process.Length == 0) && (proc == null || proc.HasExited) && !IsControllerListening())
                        {
                            // Start the process
                            proc = Process.Start(file);

                            // Wait up to 10 seconds for the controller to listen (so we know it started properly)
                            int attempts = 10;

                            // Polls once a second for up to 10 tries (MainWindowHandle is always
                            // zero under Mono, so the agent port is asked instead).
                            while (!IsControllerListening() && attempts-- > 0)
                                Thread.Sleep(1000);

                            // If it's sat still, something went wrong, but still try again
                            if (!IsControllerListening())
                            {
                                // A controller that does not listen is reported; the loop starts it
                                // again only once the process has exited.
                                Invoke((MethodInvoker)(() =>
                                {
                                    // Make label visible
                                    UnableToStartControllerLabel.Visible = true;
                                }));

                                // Wait a little
                                Thread.Sleep(1000);
                                // Loops back to the process check, which finds the started process
                                // if it is still alive and so ends the loop.
                                continue;
                            }
                            else
                            {
                                // We are good, end loop
                                break;
                            }
                        }
                        else
                        {
                            // It's started and running, all good
                            Invoke((MethodInvoker)(() =>
                            {
                                // Make label invisible
                                UnableToStartControllerLabel.Visible = false;
                            }));

                            // Break as we're done
                            break;
                        }
                    }

                    // Start the agent service so we can communicate
                    StartAgentService();
                }
                finally
                {
                    // The settings buttons are enabled whether the controller started, was missing
                    // or the start threw.
                    Invoke((MethodInvoker)(() =>
                    {
                        // Enable buttons at the bottom
                        bSettings.Enabled = bSettings2.Enabled = true;
                    }));
                }
            })).Start();
        }

        #endregion

        #region COM Registration
        /// <summary>
        /// When we disconnect, save settings
        /// </summary>
        public void Disconnect()
        {
            // Save settings
            SettingsStore.Save();

            // Stop looking for the controller
            mAgentService?.Stop(false);

            // Clear up data
            mIntegration = null;
            // After Disconnect, StoreManager, SolidWorksInstance and the rules engine are null, so
            // callers must not use the pane again without a new Connect.
            StoreManager = null;

            // Clear up SolidWorks
            mSWTaskpane = null;
            // HasModelOpen returns false from here on.
            SolidWorksInstance = null;

            // Clear up rules
            mRulesEngine = null;
        }

        #endregion

        #region PDM
        /// <summary>
        /// Handles PDM setup
        /// </summary>
        void PDMSetup()
        {
            // First ensure we have a valid connection that can open files, etc. if not, it is just disabled
            try
            {
                // Create the PDM Import dialog
                mPDMImportForm = new PDMImportForm(this);

                // Connect to vault and store connection
                if (mVault.Vault != null)
                {
                    // If no vault stored, ignore
                    if (SettingsStore.PDM_Vault == null || SettingsStore.PDM_Vault == string.Empty)
                    {

                    }
                    else
                    {
                        // Login automatically
                        mVault.TryLogin(SettingsStore.PDM_Vault, SettingsStore.PDM_Username, SettingsStore.PDM_Password, true, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // PDM Is probably not installed
                MessageBox.Show(ex.Message);
            }

        }

        #endregion

        #region Agent Service

        /// <summary>
        /// Starts our controller service
        /// </summary>
        private void StartAgentService()
        {
            // Create our agent service a instance of our taskpane
            this.mAgentService = new AgentService(this);

            // Listen to state change
            this.mAgentService.StateChanged += MAgentService_StateChanged;

            // Listen to Controller state change
            this.mAgentService.RemoteServerStateChanged += MAgentService_RemoteServerStateChanged;

            // Listen to do job event
            this.mAgentService.DoJob += MAgentService_DoJob;

            // Listen to cancel job event
            this.mAgentService.CancelJob += MAgentService_CancelJob;

            // Start it
            this.mAgentService.Start();
        }

        /// <summary>
        /// Handles when the Cancel Job event is fired from the Controller
        /// </summary>
        private void MAgentService_CancelJob(object sender, EventArgs e)
        {
            // Cancel the local server job window (if any)
            if (mJobReportProgressForm != null)
                mJobReportProgressForm.Cancelled = true;
        }

        /// <summary>
        /// Handles when the Controller state changes
        /// </summary>
        private void MAgentService_RemoteServerStateChanged(bool connected, RemoteServerState state)
        {
            // Update the UI on the UI Thread
            Invoke((MethodInvoker)(() =>
            {
                // If not there...
                ControllerRemoteNotAllowedLabel.Visible = connected && !state.RemoteAllowed;
                // The SolidWorks warning only shows when remote access is allowed, so it never
                // stacks with the remote-not-allowed label.
                SolidWorksUnavailableWarning.Visible = connected && state.RemoteAllowed && !state.SolidWorksIsAvailable;
                // The run button depends only on the reported state, not on connected.
                bRunJob.Enabled = state.RemoteAllowed && state.SolidWorksIsAvailable;

                // Shown only while disconnected.
                NoServerWarning.Visible = !connected;

                // Check if we need to run a job
                if (state.RemoteAllowed && state.SolidWorksIsAvailable)
                    CheckAutoRunJob();
            }));
        }

        /// <summary>
        /// Handles when the connection state changes to update the UI
        /// </summary>
        private void MAgentService_StateChanged(object sender, EventArgs e)
        {
            // Update the UI on the UI Thread
            Invoke((MethodInvoker)(() =>
            {
                // If faulted...
                bool faulted = (mAgentService == null || mAgentService.State != ClientState.Connected);

                // Update UI
                ControllerCommunicationFaultLabel.Visible = faulted;

                // On a fault only the fault label changes; the proxy is not touched because it may
                // be unusable.
                if (faulted)
                {
                }
                else
                {
                    // Each reconnect tells the controller which server to use, taken from the
                    // current settings.
                    mAgentService.Proxy.SetServer(SettingsStore.WCF_ServerName);
                    // Cleared on connect; the remote server state event sets it again if needed.
                    ControllerRemoteNotAllowedLabel.Visible = false;
                }
            }));
        }

        /// <summary>
        /// Handles when the contruller wants us to do a job
        /// </summary>
        /// <param name="projectFiles">The files associated with the job</param>
        /// <param name="jobs">The job items</param>
        /// <param name="jobOptions">Job options</param>
        private string MAgentService_DoJob(RawProjectFile[] projectFiles, object[] jobs, QuickJobOptions jobOptions)
        {
            // Returns whatever DoJob returns to the controller.
            return DoJob(projectFiles, jobs, jobOptions);
        }

        #endregion

        #region SolidWorks Event Handlers

        /// <summary>
        /// Current file we are opening
        /// </summary>
        string mFileLoading = null;

        /// <summary>
        /// When a file is opening
        /// </summary>
        /// <param name="FileName">File name of file being opened</param>
        private int MSolidWorks_FileOpenPreNotify(string FileName)
        {
            // Is not already set, set it
            if (mFileLoading == null)
                mFileLoading = FileName;

            // Success code
            return 0;
        }

        /// <summary>
        /// When a file is open
        /// </summary>
        /// <param name="FileName">File name of file being opened</param>
        private int MSolidWorks_FileOpenPostNotify(string FileName)
        {
            // Errors go to OnException so the notification still returns success to SolidWorks.
            try
            {
                // Check if we have been waiting for this
                if (string.Equals(FileName, mFileLoading, StringComparison.OrdinalIgnoreCase))
                {
                    // No longer loading a file
                    mFileLoading = null;

                    // Reload the handles so our ModelDoc is correct, rules are solidworks sensitive and need an updated handle
                    ReloadSolidWorksHandles();
                }
            }
            catch (Exception ex)
            {
                // OnException is used so one failing handler does not break SolidWorks
                // notifications.
                OnException(ex);
            }

            // Success code
            return 0;
        }

        /// <summary>
        /// When the active SolidWorks document changes
        /// </summary>
        private int MSolidWorks_ActiveModelDocChangeNotify()
        {
            // Always returns 0 even when handling failed, so SolidWorks is never told the
            // notification failed.
            try
            {
                // If we have filename stored, that means we attempting to load a document
                // and when there is no current Active document there are odd situations
                // whereby the notification gets called (and we lose our ModelDoc handles)
                // just because a document is not longer active (but still opening)
                //
                // Save will always keep this as null as we are handling that notify properly
                if (mFileLoading != null)
                {
                    // Before we can ignore this, check the currently active document name
                    // matches the one we think is still being worked on
                    //
                    // This is incase the filename we are loading is invalid and fails to load
                    // but we dont notify finish, hince this notification will be lost
                    // and we will be in limbo with a correct but out-of-scope ModelDoc!
                    //
                    ModelDoc2 newModel = (ModelDoc2)SolidWorksInstance.ActiveDoc;

                    // The active document handle is released in finally on both the early return
                    // and the fall-through path.
                    try
                    {
                        // Returning here keeps the current handles while the document being opened
                        // is already active; FileOpenPostNotify does the reload for it.
                        if (newModel != null && string.Equals(mFileLoading, newModel.GetPathName(), StringComparison.OrdinalIgnoreCase))
                            return 0;
                    }
                    finally
                    {
                        // This is a separate reference from CurrentModel, so releasing it does not
                        // touch the stored handles.
                        if (newModel != null)
                            ComObjects.Release(newModel);
                    }
                }

                // Update UI if the document changes to ensure UI is still in sync
                ReloadSolidWorksHandles();
            }
            catch (Exception ex)
            {
                // Errors are reported, but the notification still returns success.
                OnException(ex);
            }

            // 0 is the success code for SolidWorks notifications.
            return 0;
        }

        /// <summary>
        /// Called when the configuration changes, so we can pick up any configuration specific changes in our UI
        /// </summary>
        private int MSWAssembly_ActiveConfigChangePostNotify()
        {
            // Configuration handles held by this pane are stale after a configuration change, so
            // all handles are rebuilt.
            try
            {
                // Refresh our handles as they're changed now
                ReloadSolidWorksHandles();
            }
            catch (Exception ex)
            {
                // Reported instead of thrown, so SolidWorks still receives a return value.
                OnException(ex);
            }

            // 0 is the success code for SolidWorks notifications.
            return 0;
        }

        /// <summary>
        /// Called when the assembly is destroyed
        /// </summary>
        private int MSWAssembly_DestroyNotify()
        {
            // Handles are released before cleanup so nothing uses a destroyed document.
            try
            {
                // Release our handles so no application crashes due to invalid handles
                ReleaseHandles();

                // Cleanup
                DocumentClosed();
            }
            catch (Exception ex)
            {
                // Reported instead of thrown, so SolidWorks still receives a return value.
                OnException(ex);
            }

            // 0 is the success code for SolidWorks notifications.
            return 0;
        }

        /// <summary>
        /// Called when the drawing is destroyed
        /// </summary>
        private int MSWDrawing_DestroyNotify()
        {
            // Same order as the assembly case: release the handles first, then clean up.
            try
            {
                // Release our handles so no application crashes due to invalid handles
                ReleaseHandles();

                // Cleanup
                DocumentClosed();
            }
            catch (Exception ex)
            {
                // Reported instead of thrown, so SolidWorks still receives a return value.
                OnException(ex);
            }

            // 0 is the success code for SolidWorks notifications.
            return 0;
        }

        /// <summary>
        /// Called when the part is destroyed
        /// </summary>
        private int MSWPart_DestroyNotify()
        {
            // Same order as the assembly case: release the handles first, then clean up.
            try
            {
                // Release our handles so no application crashes due to invalid handles
                ReleaseHandles();

                // Cleanup
                DocumentClosed();
            }
            catch (Exception ex)
            {
                // Reported instead of thrown, so SolidWorks still receives a return value.
                OnException(ex);
            }

            // 0 is the success code for SolidWorks notifications.
            return 0;
        }

        /// <summary>
        /// When the drawing is saved (must refresh handles due to Save As possibility...)
        /// </summary>
        private int MSWDrawing_FileSavePostNotify(int saveType, string FileName)
        {
            // If we have already done a handle refresh, don't do it again
            if (mIsModelSaved == false)
                ReloadSolidWorksHandles();

            // An already saved model keeps its handles. Only the first save of an unsaved model,
            // which gains a path, triggers a reload.
            return 0;
        }

        /// <summary>
        /// When the part is saved (must refresh handles due to Save As possibility...)
        /// </summary>
        private int MSWPart_FileSavePostNotify(int saveType, string FileName)
        {
            // If we have already done a handle refresh, don't do it again
            if (mIsModelSaved == false)
                ReloadSolidWorksHandles();

            // Same rule as the drawing save: only the first save of an unsaved model triggers a
            // reload.
            return 0;
        }

        /// <summary>
        /// When the assembly is saved (must refresh handles due to Save As possibility...)
        /// </summary>
        private int MSWAssembly_FileSavePostNotify(int saveType, string FileName)
        {
            // If we have already done a handle refresh, don't do it again
            if (mIsModelSaved == false)
                ReloadSolidWorksHandles();

            // Same rule as the drawing save: only the first save of an unsaved model triggers a
            // reload.
            return 0;
        }

        /// <summary>
        /// Called when the Document is closed
        /// </summary>
        private void DocumentClosed()
        {
        }

        /// <summary>
        /// Updates the SolidWorks handles to their latest versions (used when the document has been saved
        /// to ensure all our handles are sync'd with SolidWorks components and we can ensure good data
        /// for Custom Properties rules for example)
        /// </summary>
        private void ReloadSolidWorksHandles()
        {
            // Errors go to OnException, so callers from SolidWorks notifications never see an
            // exception.
            try
            {
                // Without SolidWorks the handles are left as they are and the UI is not resynced.
                if (SolidWorksInstance == null)
                    return;

                // Old handles are released before new ones are taken, so a failure below leaves no
                // stale handles behind.
                ReleaseHandles();

                // Get a fresh active document
                var activeModel = SolidWorksInstance.IActiveDoc2;

                // If none we are done
                if (activeModel == null)
                {
                    // With no active document the UI is still resynced, so it shows the empty
                    // state.
                    SynchronizeUI();
                    // Returns before any handle is set, so the type-specific handles stay
                    // released.
                    return;
                }

                // Update model handle
                CurrentModel = activeModel;

                // Get path
                string modelPath = CurrentModel.GetPathName();
                // A new, never-saved document has an empty path; mIsModelSaved drives the save
                // handlers above.
                mIsModelSaved = !string.IsNullOrEmpty(modelPath);

                // Get handle type
                mSWModelType = (ProjectFileType)CurrentModel.GetType();

                // Get model path
                mSWModelPath = mIsModelSaved ? modelPath : string.Empty;

                // Get ModelDoc2 Extension object for the current model
                CurrentModelExtension = CurrentModel.Extension;

                // Get type specific handles..
                switch (mSWModelType)
                {
                    // Only assemblies get a root component; parts and drawings leave
                    // mSWModelComponent unset.
                    case ProjectFileType.swDocASSEMBLY:

                        // Set assembly
                        CurrentAssembly = (AssemblyDoc)CurrentModel;

                        // Set config
                        mSWModelActiveConfig = CurrentModel.IGetActiveConfiguration();

                        // Set component
                        mSWModelComponent = mSWModelActiveConfig.IGetRootComponent2();

                        // CurrentAssembly is set only in this branch, matching its documented null
                        // for non-assemblies.
                        break;

                    // Parts set only the part handle and configuration.
                    case ProjectFileType.swDocPART:

                        // Set part
                        mSWPart = (PartDoc)CurrentModel;

                        // Set config
                        mSWModelActiveConfig = activeModel.IGetActiveConfiguration();

                        // End of the part branch; other document types do not get a part handle.
                        break;

                    // Drawings also read an active configuration through the same call.
                    case ProjectFileType.swDocDRAWING:

                        // Set drawing
                        mSWDrawing = (DrawingDoc)CurrentModel;

                        // Set config
                        mSWModelActiveConfig = activeModel.IGetActiveConfiguration();

                        // Any other document type gets no type-specific handle or configuration.
                        break;
                }

                // Get Selection manager
                mSWSelectionManager = CurrentModel.ISelectionManager;

                // Request any IModelDoc2 extra assignments
                SetupModelEventHandlers();

                // Update UI
                SynchronizeUI();
            }
            catch (Exception ex)
            {
                // Reported instead of thrown; handles may be partly set when this happens.
                OnException(ex);
            }
        }

        #endregion

        #region Tabs

        /// <summary>
        /// Select a certain tab
        /// </summary>
        /// <param name="tab"></param>
        private void SelectTab(EBPTab tab)
        {
            // Lock the window (speed up)
            DllImports.LockWindowUpdate(this.Handle);

            // Window updates stay locked while panel visibility flips, so only the final state is
            // drawn.
            switch (tab)
            {
                // Shows the Project panel and hides the Job panel.
                case EBPTab.Project:
                    // Made visible first, so the CurrentTab getter reports Project.
                    panelProject.Visible = true;
                    // Hidden so the two panels do not both show in the shared space.
                    panelJob.Visible = false;
                    // Leaves the switch; the lock is released after it.
                    break;
                // Shows the Job panel and hides the Project panel.
                case EBPTab.Job:
                    // Hidden first, so CurrentTab falls through to the Job check.
                    panelProject.Visible = false;
                    // Made visible so CurrentTab reports Job.
                    panelJob.Visible = true;
                    // Leaves the switch; the lock is released after it.
                    break;
                // Review changes no panel, so the previous panel stays shown.
                case EBPTab.Review:
                    // Leaves the switch with both panel flags unchanged.
                    break;
                // Any value outside the three tabs is rejected.
                default:
                    // The lock is released before throwing; otherwise the window would stay
                    // frozen.
                    DllImports.LockWindowUpdate(IntPtr.Zero);
                    // Thrown after the unlock so the window repaints normally.
                    throw new ArgumentOutOfRangeException("tab");
            }

            // Unlock the window
            DllImports.LockWindowUpdate(IntPtr.Zero);
        }
        #endregion
    }
}
