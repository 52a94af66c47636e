using System;
using System.Runtime.Serialization;

namespace BatchProcess.Jobs
{
    /// <summary>
    /// Generic job item (a row of the Jobs table, or a special Open/Save/Close entry), and the base
    /// class of every job type.
    /// </summary>
    [DataContract]
    public class JobItem
    {
        [DataMember]
        public Guid JobID { get; set; }
        /// <summary>
        /// The JobType name, or the ESpecialJob name of a special item.
        /// </summary>
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public bool IsSpecial { get; set; }

        /// <summary>
        /// The text of the job tree node: special items are shown in brackets, e.g. "[Open]".
        /// </summary>
        public string DisplayName
        {
            get { return IsSpecial ? "[" + Name + "]" : Name; }
        }

        public JobItem(Guid jobID, string type, string name, string description, bool isSpecial)
        {
            JobID = jobID;
            Type = type;
            Name = name;
            Description = description;
            IsSpecial = isSpecial;
        }
    }
}
