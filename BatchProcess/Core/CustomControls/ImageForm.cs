using System.Drawing;
using System.Windows.Forms;

namespace BatchProcess.Core.CustomControls
{
    /// <summary>
    /// A form that can display an image in the background
    /// </summary>
    public class ImageForm : Form
    {
        #region Properties

        /// <summary>
        /// The image to display on the back
        /// </summary>
        public Image FormImage { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// A form that can display an image in the background
        /// </summary>
        public ImageForm()
        {
            // These styles match ImageControl: the back image is drawn into the same buffered pass
            // as the rest of the form, which avoids flicker on resize.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Paint the background with our defined image
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base fill goes first so any area outside the image shows the form's back colour.
            base.OnPaintBackground(e);

            if (FormImage != null)
                e.Graphics.DrawImageUnscaled(FormImage, Point.Empty);
        }

        /// <summary>
        /// Dispose of control
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Call base dispose
            base.Dispose(disposing);

            // Dispose
            if (disposing && FormImage != null)
            {
                // The form disposes FormImage, so a caller must not give the same Image to another
                // owner that also disposes it.
                FormImage.Dispose();
            }
        }

        #endregion
    }
}
