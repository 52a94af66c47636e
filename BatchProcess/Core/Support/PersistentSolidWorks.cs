using System;
using System.Diagnostics;
using System.IO;
using BatchProcess.Core.Support.IO;
using SolidWorks.Interop.sldworks;
using System.Runtime.InteropServices;
using System.Threading;

namespace BatchProcess.Core.Support
{
    /// <summary>
    /// Tracks one CAD process and its COM application object for a given executable path so jobs
    /// can reuse it.
    /// </summary>
    public class PersistentSolidWorks
    {
        readonly string mSWPath;
        readonly Version mSolidWorksVersion;
        readonly string mSWProgID;

        Process mSWProcess;
        SldWorks mSWApp;

        public Version SolidWorksVersion { get { return mSolidWorksVersion; } }
        public Process SolidWorksProcess { get { return mSWProcess; } }
        public SldWorks SolidWorksApplication { get { return mSWApp; } }

        public PersistentSolidWorks(string path)
        {
            mSWPath = path;
            mSolidWorksVersion = FileHelper.GetFileVersion(mSWPath);
            // The ProgID comes from the major file version. For example, major 25 gives
            // "SldWorks.Application.25", so only that version's running instance is bound.
            mSWProgID = "SldWorks.Application." + mSolidWorksVersion.Major;
        }

        /// <summary>
        /// Returns the tracked application, adopting a running instance or starting a new one when
        /// none is tracked, or the tracked process has no application object. Null if starting fails.
        /// </summary>
        public SldWorks GetSolidWorks()
        {
            // Drops the tracked process and object when they are dead, so the null check below
            // rebuilds them.
            SolidWorksIsResponsive();

            if (mSWProcess == null || mSWApp == null)
            {
                // A process tracked without its application object is looked up again below
                mSWProcess = null;

                //Catch any unknown instances of SLDWORKS.EXE
                //Kill instances that we don't know about
                //Use previous running instances
                Process firstProcess = null;

                // Only the first instance with a matching path is kept, and every other CAD
                // process is ended. Processes whose module path cannot be read are left running.
                foreach (var swProcess in Process.GetProcessesByName("SLDWORKS"))
                {
                    try
                    {
                        //get file path
                        var swfile = Path.GetFullPath(swProcess.MainModule.FileName);

                        //only use the first matching instance, kill all others
                        if (firstProcess == null && String.Equals(swfile, mSWPath, StringComparison.OrdinalIgnoreCase))
                            firstProcess = swProcess;
                        else
                            ProcessThreading.KillProcess(swProcess);
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        //File probably running as administrator
                        //Cannot read main module file name (Permission Denied)
                    }
                }

                if (firstProcess != null)
                {
                    mSWApp = null;

                    // The active object may belong to a different process than firstProcess, hence
                    // the process id comparison below.
                    try { mSWApp = (SldWorks)Marshal.GetActiveObject(mSWProgID); }
                    catch { } //ignored

                    //Make sure we are referencing the same process
                    if (mSWApp == null)
                    {
                        // Without a COM object the process cannot be driven, so it is ended and a
                        // new one is started below.
                        ProcessThreading.KillProcess(firstProcess);
                    }
                    else if (mSWApp.GetProcessID() != firstProcess.Id)
                    {
                        //Kill the process we found
                        ProcessThreading.KillProcess(firstProcess);

                        //Use the detected SolidWorks Application instance, unless its process was ended above
                        try { mSWProcess = Process.GetProcessById(mSWApp.GetProcessID()); }
                        catch { mSWApp = null; }
                    }
                    else
                    {
                        mSWProcess = firstProcess;
                    }
                }

                //Check an instance was found or started appropriately, otherwise create a new instance
                if (mSWProcess == null)
                    StartNewSolidWorks(200);
            }

            return mSWApp;
        }

        public void CloseSolidWorks()
        {
            if (mSWProcess == null)
                return;

            // A COM call into a hung instance can block indefinitely, so the probe runs on its own
            // thread with a 3 second limit.
            var isResponsive = false;
            var responsive = ProcessThreading.TryRunThread("SolidWorksIsResponsive", TimeSpan.FromSeconds(3), delegate {
                                                                                                                            try { isResponsive = SolidWorksIsResponsive(); }
                                                                                                                            catch (Exception) { } });

            // When unresponsive, or when closing fails or times out, control falls through to the
            // kill below.
            if (responsive && isResponsive)
            {
                //Try close
                var closed = ProcessThreading.TryRunThread("SolidWorksClosing", TimeSpan.FromSeconds(200),
                delegate
                {
                    try
                    {
                        mSWApp.CloseAllDocuments(true);
                        mSWApp.ExitApp();

                        mSWApp = null;
                    }
                    catch (Exception) { }
                });

                if (closed && mSWApp == null)
                {
                    if (mSWProcess == null)
                        return;

                    //wait for process to close safely (should never wait longer than 3.3 min)
                    ProcessThreading.WaitForProcessToExit(mSWProcess, 200000);
                }
            }

            //Kill SolidWorks if we are unable to, otherwise I will end up with random orphans
            if (mSWProcess != null && !mSWProcess.HasExited)
                mSWProcess.Kill();
            
            // Both fields are cleared on every path that reaches here, so the next GetSolidWorks
            // starts fresh.
            mSWProcess = null;
            mSWApp = null;
        }

        /// <summary>
        /// Probes only when both references are set. Otherwise it just reports whether an
        /// application object is held.
        /// </summary>
        public bool SolidWorksIsResponsive()
        {
            //Is SLDWORKS.EXE Accessable to Batch Process, or is it waiting on acknowledgement etc?
            if (mSWProcess != null && mSWApp != null)
            {
                if (mSWProcess.HasExited)
                {
                    mSWProcess = null;
                    mSWApp = null;
                }
                else
                {
                    try
                    {
                        // A cheap round-trip call, used only to see whether it throws.
                        mSWApp.RevisionNumber();
                        return true;
                    }
                    catch (InvalidComObjectException)
                    {
                        mSWProcess = null;
                        mSWApp = null;
                    }
                    catch (COMException)
                    {
                        //RCW call chain exited prematurely.
                        //Catastrophic failure
                        //Process probably ended unexpectedly (crashed)

                        if (!mSWProcess.HasExited) mSWProcess.Kill();

                        mSWProcess = null;
                        mSWApp = null;
                    }
                }
            }

            return mSWApp != null;
        }

        /// <summary>
        /// secondsToWait caps the one-second polls for the main window, so 200 gives about 200
        /// seconds.
        /// </summary>
        public void StartNewSolidWorks(int secondsToWait)
        {
            // Clear stored instances

            mSWProcess = null;
            // Fields are cleared first, so an early exit or failed start leaves nothing tracked.
            mSWApp = null;

            //Create SLDWORKS.EXE Process
            var swProc = new Process()
                             {
                                 StartInfo = new ProcessStartInfo(mSWPath),
                                 EnableRaisingEvents = true
                             };

            //Load SLDWORKS.EXE
            swProc.Start();

            //Track the number of seconds elapsed since the process started
            //Wait for slow startup applications
            //Window may not show instantly, so keep track of start up and 
            //make sure we wait incase of delayed start offs
            while (secondsToWait-- > 0)
            {
                // The process ended during startup, and both fields stay null.
                if (swProc.HasExited)
                    return;

                //Wait until window has been loaded
                if (swProc.MainWindowHandle == IntPtr.Zero)
                {
                    // Refresh is needed because MainWindowHandle is cached by the Process object.
                    swProc.Refresh();
                    Thread.Sleep(1000); //Wait 1 second
                }
            }

            //Kill and return if process failed to start
            if (swProc.MainWindowHandle == IntPtr.Zero)
            {
                // No window after the wait counts as a failed start: the process is ended and is
                // not tracked.
                swProc.Kill();
                swProc = null;
            }

            //Save SLDWORKS.EXE Process
            mSWProcess = swProc;

            //Create instance reference
            try { if (mSWProcess != null) mSWApp = (SldWorks)Marshal.GetActiveObject(mSWProgID); }
            catch (NotImplementedException) { mSWApp = new SldWorks(); } // no COM binding here (Mono): the stand-in application
            catch { mSWApp = null; }
        }
    }
}
