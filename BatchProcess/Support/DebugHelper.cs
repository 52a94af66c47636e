using System.Diagnostics;

namespace BatchProcess.Support
{
    /// <summary>
    /// Helpers to assist with debugging.
    /// </summary>
    public static class DebugHelper
    {
        #region Methods
        /// <summary>
        /// Triggers a break into the debugger, but only if built in the Debug configuration.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void BreakDebugOnly()
        {
            // Passes false, so a Debug build breaks here even with no debugger attached. Outside
            // Debug builds the compiler removes every call to this method.
            Break(false);
        }

        /// <summary>
        /// Triggers a break into the debugger, but only if built in the Debug configuration
        /// and, if requested, only if the debugger is attached.
        /// </summary>
        /// <param name="onlyIfDebuggerAttached">If true, only breaks if the debugger is attached.  If false, the debugger will always break (if the application is built in Debug configuration).</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void BreakDebugOnly(bool onlyIfDebuggerAttached)
        {
            Break(onlyIfDebuggerAttached);
        }

        /// <summary>
        /// Triggers a break into the debugger, if the application is running under the debugger or if
        /// onlyIfDebuggerAttached is false.
        /// </summary>
        /// <param name="onlyIfDebuggerAttached">If true, only breaks if the debugger is attached.  If false, the debugger will always break.</param>
        [DebuggerStepThrough]
        public static void Break(bool onlyIfDebuggerAttached)
        {
            // With onlyIfDebuggerAttached false, this breaks even when no debugger is attached,
            // and Debugger.Break then asks the user to attach one.
            if (!onlyIfDebuggerAttached || Debugger.IsAttached)
            {
                // Break the debugger...
                Debugger.Break();
            }
        }
        #endregion
    }
}
