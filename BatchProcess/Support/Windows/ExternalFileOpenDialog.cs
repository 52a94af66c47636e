using System.Windows.Forms;

namespace BatchProcess.Support.Windows
{
    /// <summary>
    /// Provides an ExternalFileOpenDialog class for easy selection of external files (PDF, DWG, etc.).
    /// </summary>
    public class ExternalFileOpenDialog
    {
        readonly OpenFileDialog mOpenFileDialog = new OpenFileDialog();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFileOpenDialog"/> class.
        /// </summary>
        /// <param name="title">The dialog title.</param>
        /// <param name="filename">The selected filename.</param>
        /// <param name="filter">The filter to use to search for files.</param>
        public ExternalFileOpenDialog(string title, string filename, string filter)
        {
            mOpenFileDialog.Title = title;
            // Multiselect is on, so callers should read Filenames. Filename returns only the first
            // selection.
            mOpenFileDialog.Multiselect = true;
            if (filename != null)
                mOpenFileDialog.FileName = filename;

            // Passed straight to the dialog. The filter must be "label|pattern" pairs such as
            // "Text|*.txt", and the setter throws ArgumentException for a malformed string.
            mOpenFileDialog.Filter = filter;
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
