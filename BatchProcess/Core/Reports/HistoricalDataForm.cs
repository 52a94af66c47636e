/*
 * Shows a read-only table of the report records that a log database holds for one assembly.
 * LoadAndShow rebuilds every row on each call and then blocks in ShowDialog until the dialog is
 * closed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Lists the saves and prints of an assembly's reports that the template's log database holds,
    /// with the prompt answers given for each.
    /// </summary>
    internal class HistoricalDataForm : Form
    {
        internal ListView ReportList;
        private Button CloseButton;

        public HistoricalDataForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the list with the logged reports of the assembly, newest first, and shows it modally.
        /// </summary>
        public void LoadAndShow(string assemblyPath, LogDatabase log)
        {
            ReportList.Items.Clear();
            foreach (ReportResult report in log.GetReports(assemblyPath).OrderByDescending(r => r.CreationDate))
            {
                // Each prompt becomes "Name=Value", with " (Reason)" added only when a reason
                // exists; for example, "Rev=B (new drawing); Qty=2".
                string prompts = string.Join("; ", report.Prompts.Select(p => String.IsNullOrEmpty(p.Reason) ? p.Name + "=" + p.Value : p.Name + "=" + p.Value + " (" + p.Reason + ")"));
                // Cells follow the column order set in InitializeComponent. "g" gives the short
                // date and time in the current culture.
                ReportList.Items.Add(new ListViewItem(new string[] { report.CreationDate.ToString("g"), report.Type.ToString(), report.UserName, report.MachineName, prompts, report.Location }));
            }
            ShowDialog();
        }

        private void InitializeComponent()
        {
            this.ReportList = new ListView();
            this.CloseButton = new Button();
            this.SuspendLayout();
            // 
            // ReportList
            // 
            this.ReportList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ReportList.Columns.Add("Date", 120);
            this.ReportList.Columns.Add("Type", 50);
            this.ReportList.Columns.Add("User", 90);
            this.ReportList.Columns.Add("Machine", 90);
            this.ReportList.Columns.Add("Prompts", 180);
            this.ReportList.Columns.Add("Location", 200);
            this.ReportList.FullRowSelect = true;
            this.ReportList.Location = new Point(12, 12);
            this.ReportList.Size = new Size(736, 300);
            this.ReportList.View = View.Details;
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.CloseButton.DialogResult = DialogResult.OK;
            this.CloseButton.Location = new Point(673, 320);
            this.CloseButton.Size = new Size(75, 25);
            this.CloseButton.Text = "Close";
            // 
            // HistoricalDataForm
            // 
            this.AcceptButton = this.CloseButton;
            this.ClientSize = new Size(760, 357);
            this.Controls.Add(this.ReportList);
            this.Controls.Add(this.CloseButton);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Historical Data";
            this.ResumeLayout(false);
        }
    }
}
