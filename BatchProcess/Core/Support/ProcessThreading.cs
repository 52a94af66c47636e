/*
 * Runs work on a named STA thread with a time limit, and ends a process by asking it to close
 * before forcing it.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace BatchProcess.Core.Support
{
    public class ProcessThreading
    {
        public static bool TryRunThread(string threadName, TimeSpan timeout, ThreadStart action)
        {
            var newThread = new Thread(action);
            newThread.SetApartmentState(ApartmentState.STA);
            newThread.Name = threadName;
            newThread.Start();
            
            // Join returns false once the timeout passes, and the thread is left running rather
            // than stopped.
            return newThread.Join(timeout);
        }

        public static void KillProcess(Process process)
        {
            if (process.CloseMainWindow())
                WaitForProcessToExit(process, 5000);
            
            process.Refresh();
            
            if (!process.HasExited)
                process.Kill();
        }

        public static void WaitForProcessToExit(Process process, int milliseconds)
        {
            // The count is of loop passes that each sleep at least 1 ms, so the real wait can
            // exceed the given milliseconds.
            while (!process.HasExited && milliseconds-- > 0)
            {
                process.Refresh();
                Thread.Sleep(1); //1ms
            }
        }
    }
}
