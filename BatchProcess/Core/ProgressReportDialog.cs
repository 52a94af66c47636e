/*
 * Builds a small modeless progress window entirely in code and leaves its labels, pictures and
 * progress bar as public fields, so the code driving a run writes to them directly. Nothing here
 * moves the bar or closes the window. The Cancel button does not stop any work: it records the
 * request in Cancelled and disables itself. The run sees the request only when it next reads that
 * flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BatchProcess.Core
{
    /// <summary>
    /// Modeless progress window shown while jobs run; its Cancel button (or the controller) sets Cancelled, which the
    /// run checks before each job
    /// </summary>
    public class ProgressReportDialog : Form
    {
        public Label TitleLabel;
        public Label DescriptionLabel;
        public PictureBox DescriptionPicture;
        public PictureBox FileTypePicture;
        public ProgressBar progressBar1;
        public Label ProgressLabel;
        Button bCancel;

        /// <summary>
        /// Set when the user or the controller cancels the run
        /// </summary>
        public bool Cancelled { get; set; }

        public ProgressReportDialog()
        {
            FileTypePicture = new PictureBox { Location = new Point(8, 8), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom };
            // Makes a bold copy of the form's own current font, so the title keeps the form's face
            // and size.
            TitleLabel = new Label { Location = new Point(48, 8), Size = new Size(300, 18), Font = new Font(Font, FontStyle.Bold) };
            DescriptionPicture = new PictureBox { Location = new Point(48, 30), Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.Zoom };
            DescriptionLabel = new Label { Location = new Point(68, 30), Size = new Size(280, 34) };
            progressBar1 = new ProgressBar { Location = new Point(8, 70), Size = new Size(270, 20) };
            ProgressLabel = new Label { Location = new Point(8, 94), Size = new Size(270, 18) };
            bCancel = new Button { Location = new Point(284, 70), Size = new Size(66, 24), Text = "Cancel" };
            bCancel.Click += BCancel_Click;

            Controls.AddRange(new Control[] { FileTypePicture, TitleLabel, DescriptionPicture, DescriptionLabel, progressBar1, ProgressLabel, bCancel });
            ClientSize = new Size(358, 118);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // With Manual placement the form opens at its Location, so the caller sets that before
            // showing it.
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            Text = "BatchProcess";
        }

        void BCancel_Click(object sender, EventArgs e)
        {
            Cancelled = true;
            // Disabling the button stops repeat clicks. Nothing in this class clears Cancelled, so
            // a reused dialog stays cancelled until the caller resets the flag.
            bCancel.Enabled = false;
        }
    }
}
