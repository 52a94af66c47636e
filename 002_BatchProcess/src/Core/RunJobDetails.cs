using System.Runtime.Serialization;

namespace BatchProcess.Core
{
    [DataContract]
    public class RunJobDetails
    {
        public RunJobDetails(
            string agentName,
            RawProjectFile[] projectFiles,
            object[] jobs,
            QuickJobOptions jobOptions)
        {
            this.AgentName = agentName;
            this.JobOptions = jobOptions;
            this.ProjectFiles = projectFiles;
            this.Jobs = jobs;
        }

        [DataMember]
        public string AgentName { get; set; }

        [DataMember]
        public RawProjectFile[] ProjectFiles { get; set; }

        [DataMember]
        public object[] Jobs { get; set; }

        [DataMember]
        public QuickJobOptions JobOptions { get; set; }
    }
}
