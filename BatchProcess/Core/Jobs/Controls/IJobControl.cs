using System.Windows.Forms;
using BatchProcess.Jobs;

namespace BatchProcess.Core.Jobs.Controls
{
    #region Delegates

    /// <summary>
    /// Defines a delegate for validating a job name
    /// </summary>
    /// <param name="name">The name to validate</param>
    /// <returns>True if the name is free (or the job's own), false if another job has it</returns>
    internal delegate bool ValidateNameEventHandler(string name);

    /// <summary>
    /// Defines a delegate for updating the save state of a control
    /// </summary>
    /// <param name="canSave">Whether the control can save or not</param>
    /// <param name="overwrite">If the save will overwrite an existing object</param>
    internal delegate void UpdateSaveStateEventHandler(bool canSave, bool overwrite);

    #endregion

    /// <summary>
    /// Defines a common interface for all job controls
    /// </summary>
    interface IJobControl
    {
        /// <summary>
        /// Clears all controls
        /// </summary>
        void ClearItem();

        /// <summary>
        /// Loads the given item into the control
        /// </summary>
        /// <param name="item">The item to load</param>
        void LoadItem(JobItem item);

        /// <summary>
        /// Defines a function to validate a name
        /// </summary>
        event ValidateNameEventHandler ValidateName;

        /// <summary>
        /// Defines a function to update the save state of the control
        /// </summary>
        event UpdateSaveStateEventHandler UpdateSaveState;

        /// <summary>
        /// Saves the current item in the control
        /// </summary>
        /// <param name="update"></param>
        /// <param name="oldName"></param>
        void SaveItem(bool update, string oldName);

        /// <summary>
        /// Brings the object to the front
        /// </summary>
        void BringToFront();
    }
}
