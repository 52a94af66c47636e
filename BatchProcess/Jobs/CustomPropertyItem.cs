using System;
using System.Linq;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class CustomPropertyItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public CustomPropertyRule[] Rules { get; set; }

        public CustomPropertyItem()
            : base(Guid.NewGuid(), JobType.CustomPropertyJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
            Rules = new CustomPropertyRule[0];
        }

        public CustomPropertyItem(Guid id, Guid jobID, string name, string description, CustomPropertyRule[] rules)
            : base(jobID, JobType.CustomPropertyJobs.ToString(), name, description, false)
        {
            ID = id;
            Rules = rules;
        }

        /// <summary>
        /// The IDs of the rules joined by ';', as the store keeps them.
        /// </summary>
        public string RuleIDs()
        {
            return string.Join(";", Rules.Select(f => f.ID.ToString()).ToArray());
        }
    }
}
