/*
 * Shows the controller's state, its agent, its server and the jobs it has queued, and forwards the
 * window's buttons to the Controller. The constructor subscribes to the Controller's events before
 * Load calls Setup and StartServer. Those events arrive on other threads, so every handler hands
 * its UI work to UI, which queues it onto the window's thread. mJobRows maps each queued job ID to
 * its list row, so later state and report events can find that row. FormClosing asks before
 * discarding jobs still shown as queued, and FormClosed disposes the Controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BatchProcess.Core;

namespace BatchProcess.SolidWorksIntegration.Controller
{
    /// <summary>
    /// The controller's window: the coordinator (agent host) state, the agent state, the server it queues to, its
    /// own server and the jobs that server holds. It owns the Controller from Load to FormClosed.
    /// </summary>
    internal class ControllerForm : Form
    {
        /// <summary>
        /// Built with the form, so its events can be hooked in the constructor before Load starts
        /// anything.
        /// </summary>
        private readonly Controller mController = new Controller();

        /// <summary>
        /// The rows of the jobs list by queued job ID
        /// </summary>
        private readonly Dictionary<Guid, ListViewItem> mJobRows = new Dictionary<Guid, ListViewItem>();

        public ControllerForm()
        {
            // Must run first: the lines below set text on the labels it creates.
            InitializeComponent();

            Text = LocalizedResources.BatchProcessController;
            lAgentState.Text = LocalizedResources.AwaitingAgentConnection;
            ShowControllerState(ServiceState.Closed);
            ShowServerName(string.Empty);

            mController.JobQueued += Controller_JobQueued;
            mController.JobStateChanged += Controller_JobStateChanged;
            mController.JobReportCompleted += Controller_JobReportCompleted;
            mController.ServerNameChanged += name => UI(() => ShowServerName(name));
            mController.SolidWorksNotInstalled += (sender, e) => UI(() => lAgentState.Text = "SOLIDWORKS is not installed");
            mController.AgentStateChanged += state => UI(() => lAgentState.Text = state);
            mController.ControllerStateChanged += state => UI(() => ShowControllerState(state));
        }

        /// <summary>
        /// The controller raises its events on its worker and WCF threads
        /// </summary>
        private void UI(MethodInvoker action)
        {
            // Before the handle exists or after disposal, BeginInvoke would throw, so such updates
            // are dropped; BeginInvoke does not wait, so the controller's threads never block on
            // the window.
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(action);
        }

        private void ShowControllerState(ServiceState state)
        {
            lControllerState.Text = LocalizedResources.ControllerState + ": " + state;
        }

        private void ShowServerName(string name)
        {
            lServer.Text = LocalizedResources.Server + ": " + name;
        }

        private void ShowOwnServerState()
        {
            lOwnServer.Text = "Own server: " + mController.OwnServerState;
            // The two buttons are kept opposite, so exactly one of them is enabled.
            bStartServer.Enabled = mController.OwnServerState != ServiceState.Opened;
            bStopServer.Enabled = !bStartServer.Enabled;
        }

        /// <summary>
        /// FormClosing finds queued jobs by comparing the state column with
        /// LocalizedResources.Queued, so Queued must keep mapping to that text; states other than
        /// Queued and Done show their enum name.
        /// </summary>
        private static string StateText(QueuedJobState state)
        {
            switch (state)
            {
                case QueuedJobState.Queued:
                    return LocalizedResources.Queued;
                case QueuedJobState.Done:
                    return LocalizedResources.Done;
                default:
                    return state.ToString();
            }
        }

        #region Controller events

        private void Controller_JobQueued(Guid queuedJobID, RunJobDetails details)
        {
            UI(() =>
            {
                // Columns are ID, agent, file count, state and report; the state and report
                // handlers write sub-items 3 and 4 by index, so this order must match them. A null
                // ProjectFiles counts as 0 files.
                var row = new ListViewItem(new[]
                {
                    queuedJobID.ToString(),
                    details.AgentName,
                    (details.ProjectFiles == null ? 0 : details.ProjectFiles.Length).ToString(),
                    LocalizedResources.Queued,
                    string.Empty
                }) { Tag = queuedJobID };
                mJobRows[queuedJobID] = row;
                lvJobs.Items.Add(row);
            });
        }

        private void Controller_JobStateChanged(QueuedAgentDetails agentDetails)
        {
            // Copied on the calling thread, so the queued UI work does not read agentDetails
            // later.
            var id = agentDetails.QueuedJobID;
            var state = agentDetails.State;
            UI(() =>
            {
                ListViewItem row;
                if (mJobRows.TryGetValue(id, out row))
                    row.SubItems[3].Text = StateText(state);
            });
        }

        /// <summary>
        /// The report of a job this controller queued, from whichever server ran it: it is written to a file and
        /// opened. A job that failed or was cancelled comes back without one.
        /// </summary>
        private void Controller_JobReportCompleted(Guid queuedJobID, string report)
        {
            // One file per job ID in the temp folder, so a second report for the same job
            // overwrites the first. The file is written on the event's thread before the row is
            // updated, and a null report writes the failed-job page instead.
            var file = Path.Combine(Path.GetTempPath(), "BatchProcess Report " + queuedJobID + ".htm");
            File.WriteAllText(file, report ?? LocalizedResources.JobFailedHTMLReport);

            UI(() =>
            {
                ListViewItem row;
                if (mJobRows.TryGetValue(queuedJobID, out row))
                    row.SubItems[4].Text = file;
                lMessage.Text = file;
            });

            // Runs after the write, so the file exists when it is opened.
            try { Process.Start(file); }
            catch { } // no program to show it: the path stays in the window
        }

        #endregion

        #region UI Event Handlers

        private void ControllerForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Setup must come first; if it throws, StartServer is skipped and the same error
                // box is shown for either failure.
                mController.Setup();
                mController.StartServer();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format(LocalizedResources.ServerStartError, ex.Message),
                    LocalizedResources.ServerErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs whether or not starting worked, so the buttons reflect the server's real state.
            ShowOwnServerState();
        }

        private void ControllerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Queued jobs live only in this process
            foreach (ListViewItem row in lvJobs.Items)
            {
                // Only the first row still showing Queued prompts, then the loop stops; with no
                // such row the window closes without asking, and choosing Cancel keeps it open.
                if (row.SubItems[3].Text != LocalizedResources.Queued)
                    continue;

                if (MessageBox.Show(this, LocalizedResources.QueuedJobsWillBeRemoved, LocalizedResources.BatchProcessController,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                    e.Cancel = true;
                break;
            }
        }

        private void ControllerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs only once closing can no longer be cancelled.
            mController.Dispose();
        }

        private void bStartServer_Click(object sender, EventArgs e)
        {
            try
            {
                mController.StartServer();
                lMessage.Text = LocalizedResources.ServerStartedSuccessfully;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format(LocalizedResources.ServerStartError, ex.Message),
                    LocalizedResources.ServerErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Refreshes after success or failure alike.
            ShowOwnServerState();
        }

        private void bStopServer_Click(object sender, EventArgs e)
        {
            try
            {
                mController.StopServer();
                lMessage.Text = LocalizedResources.ServerStoppedSuccessfully;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format(LocalizedResources.ServerStopError, ex.Message),
                    LocalizedResources.ServerErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowOwnServerState();
        }

        private void cbAllowRemote_CheckedChanged(object sender, EventArgs e)
        {
            // Applied at once on the Controller; the message only tells the user about the
            // restart.
            mController.SetAllowRemote(cbAllowRemote.Checked);
            // Agents hear of it with the next server state they are sent
            lMessage.Text = LocalizedResources.RestartServerForChanges;
        }

        private void bCancelJob_Click(object sender, EventArgs e)
        {
            // Each Tag holds the Guid set in Controller_JobQueued; with nothing selected no job is
            // cancelled, and the row changes only when a state event arrives.
            foreach (ListViewItem row in lvJobs.SelectedItems)
                mController.CancelJob((Guid)row.Tag);
        }

        #endregion

        #region Windows Form Designer generated code

        private Label lControllerState;
        private Label lAgentState;
        private Label lServer;
        private Label lOwnServer;
        private Label lMessage;
        private ListView lvJobs;
        private ColumnHeader colID;
        private ColumnHeader colAgent;
        private ColumnHeader colFiles;
        private ColumnHeader colState;
        private ColumnHeader colReport;
        private FlowLayoutPanel panel1;
        private Button bStartServer;
        private Button bStopServer;
        private CheckBox cbAllowRemote;
        private Button bCancelJob;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lControllerState = new System.Windows.Forms.Label();
            this.lAgentState = new System.Windows.Forms.Label();
            this.lServer = new System.Windows.Forms.Label();
            this.lOwnServer = new System.Windows.Forms.Label();
            this.lMessage = new System.Windows.Forms.Label();
            this.lvJobs = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colAgent = new System.Windows.Forms.ColumnHeader();
            this.colFiles = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.colReport = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bStartServer = new System.Windows.Forms.Button();
            this.bStopServer = new System.Windows.Forms.Button();
            this.cbAllowRemote = new System.Windows.Forms.CheckBox();
            this.bCancelJob = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lControllerState
            // 
            this.lControllerState.Dock = System.Windows.Forms.DockStyle.Top;
            this.lControllerState.Name = "lControllerState";
            this.lControllerState.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lControllerState.Size = new System.Drawing.Size(584, 22);
            this.lControllerState.TabIndex = 0;
            // 
            // lAgentState
            // 
            this.lAgentState.Dock = System.Windows.Forms.DockStyle.Top;
            this.lAgentState.Name = "lAgentState";
            this.lAgentState.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lAgentState.Size = new System.Drawing.Size(584, 22);
            this.lAgentState.TabIndex = 1;
            // 
            // lServer
            // 
            this.lServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lServer.Name = "lServer";
            this.lServer.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lServer.Size = new System.Drawing.Size(584, 22);
            this.lServer.TabIndex = 2;
            // 
            // lOwnServer
            // 
            this.lOwnServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lOwnServer.Name = "lOwnServer";
            this.lOwnServer.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lOwnServer.Size = new System.Drawing.Size(584, 22);
            this.lOwnServer.TabIndex = 3;
            // 
            // lvJobs
            // 
            this.lvJobs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colAgent,
            this.colFiles,
            this.colState,
            this.colReport});
            this.lvJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvJobs.FullRowSelect = true;
            this.lvJobs.HideSelection = false;
            this.lvJobs.Name = "lvJobs";
            this.lvJobs.TabIndex = 4;
            this.lvJobs.View = System.Windows.Forms.View.Details;
            // 
            // colID
            // 
            this.colID.Text = "Job";
            this.colID.Width = 230;
            // 
            // colAgent
            // 
            this.colAgent.Text = "From";
            this.colAgent.Width = 80;
            // 
            // colFiles
            // 
            this.colFiles.Text = "Files";
            this.colFiles.Width = 40;
            // 
            // colState
            // 
            this.colState.Text = "State";
            this.colState.Width = 90;
            // 
            // colReport
            // 
            this.colReport.Text = "Report";
            this.colReport.Width = 300;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.bStartServer);
            this.panel1.Controls.Add(this.bStopServer);
            this.panel1.Controls.Add(this.cbAllowRemote);
            this.panel1.Controls.Add(this.bCancelJob);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.TabIndex = 5;
            // 
            // bStartServer
            // 
            this.bStartServer.AutoSize = true;
            this.bStartServer.Name = "bStartServer";
            this.bStartServer.TabIndex = 0;
            this.bStartServer.Text = "Start server";
            this.bStartServer.Click += new System.EventHandler(this.bStartServer_Click);
            // 
            // bStopServer
            // 
            this.bStopServer.AutoSize = true;
            this.bStopServer.Name = "bStopServer";
            this.bStopServer.TabIndex = 1;
            this.bStopServer.Text = "Stop server";
            this.bStopServer.Click += new System.EventHandler(this.bStopServer_Click);
            // 
            // cbAllowRemote
            // 
            this.cbAllowRemote.AutoSize = true;
            this.cbAllowRemote.Name = "cbAllowRemote";
            this.cbAllowRemote.Padding = new System.Windows.Forms.Padding(6, 4, 0, 0);
            this.cbAllowRemote.TabIndex = 2;
            this.cbAllowRemote.Text = "Allow jobs from other machines";
            this.cbAllowRemote.CheckedChanged += new System.EventHandler(this.cbAllowRemote_CheckedChanged);
            // 
            // bCancelJob
            // 
            this.bCancelJob.AutoSize = true;
            this.bCancelJob.Name = "bCancelJob";
            this.bCancelJob.TabIndex = 3;
            this.bCancelJob.Text = "Cancel job";
            this.bCancelJob.Click += new System.EventHandler(this.bCancelJob_Click);
            // 
            // lMessage
            // 
            this.lMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lMessage.Name = "lMessage";
            this.lMessage.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.lMessage.Size = new System.Drawing.Size(584, 22);
            this.lMessage.TabIndex = 6;
            // 
            // ControllerForm
            // 
            this.ClientSize = new System.Drawing.Size(784, 361);
            this.Controls.Add(this.lvJobs);
            this.Controls.Add(this.lMessage);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lOwnServer);
            this.Controls.Add(this.lServer);
            this.Controls.Add(this.lAgentState);
            this.Controls.Add(this.lControllerState);
            this.Name = "ControllerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.ControllerForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ControllerForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ControllerForm_FormClosed);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
