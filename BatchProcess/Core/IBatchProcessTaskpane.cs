using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using BatchProcess.Core.Support;

namespace BatchProcess.Core
{
    /// <summary>
    /// Defines a common Taskpane interface between .NET and C++ interpretations
    /// </summary>
    public interface IBatchProcessTaskpane
    {
        /// <summary>
        /// Called when the Add-In and Taskpane enviroment is ready to connect
        /// </summary>
        /// <param name="instance">The instance of the add-in</param>
        /// <param name="taskpaneView">SOLIDWORKS Taskpane window</param>
        void Connect(BatchProcess.Core.Support.IBatchProcessAddin instance, TaskpaneView taskpaneView);

        /// <summary>
        /// Called when the Add-In and Taskpane enviroment disconnects
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Called when there is an exception
        /// </summary>
        /// <param name="source">Caller of exception</param>
        /// <param name="ex">The exception object</param>
        void OnException(string source, Exception ex);

        /// <summary>
        /// The settings store
        /// </summary>
        SettingsStore SettingsStore { get; }

        /// <summary>
        /// Updates the PDM user interface
        /// </summary>
        void UpdatePDMUI();

        /// <summary>
        /// The Taskpane window HWND (Windows handle)
        /// </summary>
        int UIHandle { get; }
    }
}
