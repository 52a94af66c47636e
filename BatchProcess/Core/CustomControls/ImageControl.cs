using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace BatchProcess.Core.CustomControls
{
    /// <summary>
    /// A generic control that holds an image to support TransparencyKey dragging on the Taskpane host control
    /// </summary>
    [
        ComVisible(true),
        ProgId(Constants.IMAGECONTROL_PROG_ID),
        Guid(Constants.IMAGECONTROL_CLASS_ID)
    ]

    public class ImageControl : UserControl
    {
        /// <summary>
        /// The image for the control to host
        /// </summary>
        public Image BackImage { get; set; }

        /// <summary>
        /// Constructor for custom UserControl
        /// </summary>
        public ImageControl()
        {
            // Double buffering with all painting done in WM_PAINT lets the background image and
            // the foreground be drawn in one pass, so the image does not flicker while the control
            // is dragged or resized.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Paint the background with our defined image
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base call paints BackColor first, so any area the image leaves uncovered shows
            // the back colour and no stale pixels.
            base.OnPaintBackground(e);

            // With no image set, only the back colour is painted.
            if (BackImage != null)
                e.Graphics.DrawImageUnscaled(BackImage, Point.Empty);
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
            if (disposing)
            {
            }
        }
    }
}
