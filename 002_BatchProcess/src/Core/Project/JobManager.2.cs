using System;

using BatchProcess.Jobs;

namespace BatchProcess.Core.Project
{
    /// <summary>
    /// The special job items (Open, Save, Close) of the job treeview
    /// </summary>
    partial class JobManager
    {
        internal static bool IsSpecialJobItem(string jobID)
        {
            return !(!string.Equals(jobID, "84B6E110-0969-4989-80C2-0F91C2384E86", StringComparison.InvariantCultureIgnoreCase) &&
                !string.Equals(jobID, "9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A", StringComparison.InvariantCultureIgnoreCase)) ||
                    string.Equals(jobID, "B5C92369-64E7-4187-9F00-DEB0B0118ACA", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Builds the JobItem for one of the three fixed special GUIDs, matched ignoring case. Any
        /// other string gives null.
        /// </summary>
        internal static JobItem CreateSpecialJobItem(string guid)
        {
            if(string.Equals(guid, "9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A",StringComparison.InvariantCultureIgnoreCase))
                return new JobItem(new Guid("9E3253D5-AC1A-4a26-9F74-681D8B1EDD9A"), ESpecialJob.Open.ToString(), "Open", "", true);
			else if(string.Equals(guid, "B5C92369-64E7-4187-9F00-DEB0B0118ACA",StringComparison.InvariantCultureIgnoreCase))
                return new JobItem(new Guid("B5C92369-64E7-4187-9F00-DEB0B0118ACA"), ESpecialJob.Save.ToString(), "Save", "", true);
            else if(string.Equals(guid, "84B6E110-0969-4989-80C2-0F91C2384E86",StringComparison.InvariantCultureIgnoreCase))
                return new JobItem(new Guid("84B6E110-0969-4989-80C2-0F91C2384E86"), ESpecialJob.Close.ToString(), "Close", "", true);

            return null;
        }
    }
}
