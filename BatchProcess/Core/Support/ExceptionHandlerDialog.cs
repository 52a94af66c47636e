using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BatchProcess.Core.Support
{
    /// <summary>
    /// Tells the user an error occurred and shows the saved XML report, with its path, so it can be sent on
    /// </summary>
    public class ExceptionHandlerDialog : Form
    {
        public ExceptionHandlerDialog(string reportPath)
        {
            var message = new Label { Dock = DockStyle.Top, Height = 40, Text = "An error occurred. The report below was saved to:\n" + reportPath };
            var report = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = File.ReadAllText(reportPath) };
            var ok = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };

            Controls.Add(report);
            Controls.Add(message);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
            ClientSize = new Size(560, 360);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "BatchProcess error";
        }
    }
}
