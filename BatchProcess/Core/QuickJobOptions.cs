using System.Runtime.Serialization;

namespace BatchProcess.Core
{
    /// <summary>
    /// The user's options for one run: open files view-only, check PDM files in after the run,
    /// skip files not changed since the last scheduled run.
    /// </summary>
    [DataContract]
    public class QuickJobOptions
    {
        [DataMember]
        public bool QuickView { get; set; }
        [DataMember]
        public bool PDMCheckinAfterDone { get; set; }
        [DataMember]
        public bool SkipPriorToLastRun { get; set; }

        public QuickJobOptions(bool quickView, bool pdmCheckinAfterDone, bool skipPriorToLastRun)
        {
            QuickView = quickView;
            PDMCheckinAfterDone = pdmCheckinAfterDone;
            SkipPriorToLastRun = skipPriorToLastRun;
        }
    }
}
