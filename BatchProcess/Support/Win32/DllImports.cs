using System;
using System.Runtime.InteropServices;

namespace BatchProcess.Support.Win32
{
    /// <summary>
    /// Windows API calls
    /// </summary>
    public static class DllImports
    {
        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        static extern bool NativeLockWindowUpdate(IntPtr hWndLock);

        /// <summary>
        /// Stops (or with IntPtr.Zero resumes) drawing of the window. Returns false where user32 is not available
        /// (Mono on Linux), so callers go on without the lock.
        /// </summary>
        public static bool LockWindowUpdate(IntPtr hWndLock)
        {
            try
            {
                return NativeLockWindowUpdate(hWndLock);
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
