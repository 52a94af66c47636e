/*
 * Carries one queued job's id, run details and callback contract, plus a state, priority index and
 * report text that can change later; each new instance starts in the Queued state.
 */
#region

using System;
using BatchProcess.Core;

#endregion

namespace BatchProcess.SolidWorksIntegration.Controller
{
    public class QueuedAgentDetails
    {
        #region Constructor

        public QueuedAgentDetails(Guid id, RunJobDetails details, ICoordinatorContract callback)
        {
            QueuedJobID = id;
            Details = details;
            Callback = callback;
            // PriorityIndex and JobReport are not set here, so they start at 0 and null.
            State = QueuedJobState.Queued;
        }

        #endregion

        #region Properties

        public Guid QueuedJobID { get; set; }

        public RunJobDetails Details { get; set; }

        public ICoordinatorContract Callback { get; set; }

        public QueuedJobState State { get; set; }

        public int PriorityIndex { get; set; }

        public string JobReport { get; set; }

        #endregion
    }
}
