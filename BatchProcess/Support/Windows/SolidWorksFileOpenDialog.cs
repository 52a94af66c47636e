using System.Windows.Forms;

namespace BatchProcess.Support.Windows
{
    /// <summary>
    /// Provides a SolidWorksFileOpenDialog class for easy viewing and selection of SolidWorks files.
    /// </summary>
    public class SolidWorksFileOpenDialog
    {
        readonly OpenFileDialog mOpenFileDialog = new OpenFileDialog();

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidWorksFileOpenDialog"/> class.
        /// </summary>
        /// <param name="allowPart">true to allow the dialog to show and manage part (.sldprt) files.</param>
        /// <param name="allowAsm">true to allow the dialog to show and manage assembly (.sldasm) files.</param>
        /// <param name="allowDrawing">true to allow the dialog to show and manage drawing (.slddrw) files.</param>
        /// <param name="filename">The filter filename.</param>
        public SolidWorksFileOpenDialog(bool allowPart, bool allowAsm, bool allowDrawing, string filename)
        {
            // Multiselect is on, so Filenames holds every chosen file while Filename holds only
            // the first.
            mOpenFileDialog.Multiselect = true;
            mOpenFileDialog.Title = "Open SolidWorks File";

            // Null leaves the dialog's default file name in place.
            if (filename != null)
                mOpenFileDialog.FileName = filename;

            // Builds one "label|patterns" entry, adding patterns in the order part, drawing,
            // assembly, each followed by ';'. For example, allowPart plus allowAsm gives
            // "SolidWorks File|*.sldprt;*.sldasm;".
            mOpenFileDialog.Filter = "SolidWorks File|";

            if (allowPart)
                mOpenFileDialog.Filter += "*.sldprt;";

            if (allowDrawing)
                mOpenFileDialog.Filter += "*.slddrw;";

            if (allowAsm)
                mOpenFileDialog.Filter += "*.sldasm;";
        }

        /// <summary>
        /// Opens the open file dialog's common dialog box.
        /// </summary>
        /// <param name="parent">Any object that implements System.Windows.Forms.IWin32Window (such as the Form class) and represents the top-level window that will own the modal dialog box.</param>
        /// <returns>DialogResult enum value indicating the user's action.</returns>
        public DialogResult ShowDialog(IWin32Window parent)
        {
            // With no owner, ShowDialog() uses the currently active window as the owner.
            if (parent != null)
                return mOpenFileDialog.ShowDialog(parent);

            return mOpenFileDialog.ShowDialog();
        }

        #region Properties

        /// <summary>
        /// Gets the selected filename.
        /// </summary>
        /// <value>The filename.</value>
        public string Filename
        {
            get { return mOpenFileDialog.FileName; }
        }

        /// <summary>
        /// Gets the filenames of the selected files in the dialog box.
        /// </summary>
        /// <value>The filenames.</value>
        public string[] Filenames
        {
            // Returns an empty array when nothing was selected.
            get { return mOpenFileDialog.FileNames; }
        }
        #endregion
    }
}
