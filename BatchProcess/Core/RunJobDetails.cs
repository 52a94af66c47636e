/*
 * Carries one batch request: the agent name, the files to process, the jobs to run and the run
 * options. The jobs are sent as plain objects, so the KnownType hook exposes NetHelper's type list
 * to the serializer.
 */
using System;
using System.Runtime.Serialization;

namespace BatchProcess.Core
{
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class RunJobDetails
    {
        // The job types Jobs holds: Mono's WCF takes known types only from the data contract
        static Type[] GetKnownTypes()
        {
            return NetHelper.GetKnownTypes();
        }

        /// <summary>
        /// The constructor only stores its arguments, so null arrays are passed on unchanged.
        /// </summary>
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
