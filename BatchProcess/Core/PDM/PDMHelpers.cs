/*
 * Reports a check-out only when the file is locked on this machine by the named user, with both
 * names compared without case, and only when its lock path is not empty; a null, unreadable path
 * still counts.
 */
using EdmLib;
using System;
using System.Windows.Forms;

namespace BatchProcess.Core.PDM
{
    public class PDMHelpers
    {
        public static bool IsCheckedOutBy(IEdmFile5 pdmFile, string username)
        {
            var isCheckedOutByUser = pdmFile.IsLocked
                && string.Equals(pdmFile.LockedOnComputer, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(pdmFile.LockedByUser.Name, username, StringComparison.InvariantCultureIgnoreCase);

            if (isCheckedOutByUser && PDMFileInformation.GetSafeLockPath(pdmFile) == string.Empty)
                return false;
            return isCheckedOutByUser;
        }
    }
}
