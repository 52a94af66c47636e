using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BatchProcess.Core;
using BatchProcess.SolidWorksIntegration;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace BatchProcess.Tests
{
    /// <summary>
    /// Hosts a pane for a test. While it runs, a listener holds the controller's port 127.0.0.1:6001, so that the pane
    /// takes it for a running controller and starts no controller process. Tests that use it join the
    /// "Controller ports" collection, so they never bind the controller's ports at the same time as the controller tests.
    /// </summary>
    internal static class PaneHost
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Runs the pane on its own thread, so that a dialog the pane opens on an error fails the test instead of hanging
        /// it. With an application the pane comes from the add-in (SwAddin.ConnectToSW) as SOLIDWORKS loads it; without
        /// one it is created and connected on its own.
        /// </summary>
        public static void WithPane(Action<BPTaskpane> action, SldWorks app = null)
        {
            var listener = new TcpListener(IPAddress.Loopback, 6001);
            try { listener.Start(); listener.BeginAcceptSocket(Accept, listener); }
            catch (SocketException) { listener = null; }
            try
            {
                OnOwnThread(() =>
                {
                    using (var form = new Form())
                    {
                        var addin = new SwAddin();
                        BPTaskpane pane;
                        if (app == null)
                            pane = new BPTaskpane();
                        else
                        {
                            addin.ConnectToSW(app, 1);
                            pane = (BPTaskpane)app.TaskpaneViews[0].Control;
                        }
                        pane.Dock = DockStyle.Fill;
                        form.Controls.Add(pane);
                        form.Show();
                        if (app == null)
                            pane.Connect(null, null);
                        Application.DoEvents();
                        try
                        {
                            action(pane);
                        }
                        finally
                        {
                            // The controller thread ends by enabling the settings buttons
                            var settings = Field<Button>(pane, "bSettings");
                            for (var wait = 0; pane.ProjectManager != null && !settings.Enabled && wait < 300; wait++)
                            {
                                Thread.Sleep(50);
                                Application.DoEvents();
                            }
                            if (app != null)
                                addin.DisconnectFromSW();
                        }
                    }
                });
            }
            finally
            {
                listener?.Stop();
            }
        }

        /// <summary>Runs the action on its own STA thread and fails when it does not finish within a minute.</summary>
        public static void OnOwnThread(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the pane did not finish (a dialog may be open)");
            if (error != null)
                throw new Exception("The pane failed", error);
        }

        static void Accept(IAsyncResult result)
        {
            var listener = (TcpListener)result.AsyncState;
            try
            {
                listener.EndAcceptSocket(result).Close();
                listener.BeginAcceptSocket(Accept, listener);
            }
            catch (Exception)
            {
                // stopped
            }
        }

        /// <summary>Starts the trial as a user does, through the licence panel's button.</summary>
        public static void StartTrial(BPTaskpane pane)
        {
            Field<Button>(pane, "FreeTrialButton").PerformClick();
            Application.DoEvents();
        }
    }
}
