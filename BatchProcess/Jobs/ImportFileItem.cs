/*
 * Holds the settings of an import job (filename rule, save location, argument string and the
 * AddToProjectList flag), serialized as a data contract with the inherited JobItem fields. A new
 * item gets a fresh job ID and item ID and an empty name and description, and its own fields stay
 * null or false until they are set. The second constructor restores a saved item as given.
 */
using System;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class ImportFileItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string FilenameRule { get; set; }
        [DataMember]
        public string SaveLocation { get; set; }
        [DataMember]
        public string Arguments { get; set; }
        [DataMember]
        public bool AddToProjectList { get; set; }

        public ImportFileItem()
            : base(Guid.NewGuid(), JobType.ImportFileJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
        }

        public ImportFileItem(Guid id, Guid jobID, string name, string description, string filenameRule, string saveLocation, string arguments, bool addToProjectList)
            : base(jobID, JobType.ImportFileJobs.ToString(), name, description, false)
        {
            ID = id;
            FilenameRule = filenameRule;
            SaveLocation = saveLocation;
            Arguments = arguments;
            AddToProjectList = addToProjectList;
        }
    }
}
