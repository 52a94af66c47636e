/*
 * Starts the controller window unless another instance already holds the named mutex; in that case
 * it shows a message and exits without creating the window.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BatchProcess.SolidWorksIntegration.Controller
{
    static class Program
    {
        /// <summary>
        /// One controller per user session: a second start shows MutexAlreadyRunning and exits.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool createdNew;
            // createdNew is false when another process already has this name; the using block
            // keeps the mutex alive until Application.Run returns.
            using (var mutex = new Mutex(true, "BatchProcess.Controller", out createdNew))
            {
                if (!createdNew)
                {
                    MessageBox.Show(LocalizedResources.MutexAlreadyRunning, LocalizedResources.BatchProcessController,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new ControllerForm());
            }
        }
    }
}
