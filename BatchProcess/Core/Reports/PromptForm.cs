/*
 * Lays out a fixed-size dialog with an empty ControlHost panel for the caller's input control. OK
 * closes it with DialogResult.OK. No CancelButton is set, so Escape does not close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Modal dialog that asks for one report prompt: a description, the labelled input control that
    /// the reporter puts in ControlHost, and an optional reason for the change.
    /// </summary>
    internal class PromptForm : Form
    {
        internal Label DescriptionLabel;
        internal Label InputLabel;
        internal Panel ControlHost;
        internal Label ReasonForChangeLabel;
        internal TextBox ReasonForChangeText;
        private Button OKButton;

        public PromptForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.DescriptionLabel = new Label();
            this.InputLabel = new Label();
            this.ControlHost = new Panel();
            this.ReasonForChangeLabel = new Label();
            this.ReasonForChangeText = new TextBox();
            this.OKButton = new Button();
            this.SuspendLayout();
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Location = new Point(12, 9);
            this.DescriptionLabel.Size = new Size(360, 40);
            // 
            // InputLabel
            // 
            this.InputLabel.Location = new Point(12, 55);
            this.InputLabel.Size = new Size(110, 21);
            // 
            // ControlHost
            // 
            this.ControlHost.Location = new Point(128, 52);
            this.ControlHost.Size = new Size(244, 24);
            // 
            // ReasonForChangeLabel
            // 
            this.ReasonForChangeLabel.Location = new Point(12, 85);
            this.ReasonForChangeLabel.Size = new Size(360, 18);
            this.ReasonForChangeLabel.Text = "Reason for change:";
            // 
            // ReasonForChangeText
            // 
            this.ReasonForChangeText.Location = new Point(12, 106);
            this.ReasonForChangeText.Multiline = true;
            this.ReasonForChangeText.Size = new Size(360, 60);
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(297, 174);
            this.OKButton.Size = new Size(75, 25);
            this.OKButton.Text = "OK";
            // 
            // PromptForm
            // 
            this.AcceptButton = this.OKButton;
            this.ClientSize = new Size(384, 211);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.InputLabel);
            this.Controls.Add(this.ControlHost);
            this.Controls.Add(this.ReasonForChangeLabel);
            this.Controls.Add(this.ReasonForChangeText);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
