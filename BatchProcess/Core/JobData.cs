using System.Collections.Generic;

namespace BatchProcess.Core
{
    /// <summary>
    /// The start-up job, read as JSON from HKCU\Software\BatchProcess\Controller\InitialJob: the
    /// files of these folders are run with the jobs of the named job store.
    /// </summary>
    public class JobData
    {
        public IEnumerable<string> Folders { get; set; }
        public bool IncludeExternalFiles { get; set; }
        public string JobStoreName { get; set; }
        public QuickJobOptions Options { get; set; }
    }
}
