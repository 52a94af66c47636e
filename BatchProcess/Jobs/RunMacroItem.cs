using System;
using System.Runtime.Serialization;
using BatchProcess.Core;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class RunMacroItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string Group { get; set; }
        /// <summary>
        /// The macro file.
        /// </summary>
        [DataMember]
        public string Location { get; set; }
        /// <summary>
        /// The module and procedure to run, as "Module.Procedure".
        /// </summary>
        [DataMember]
        public string Method { get; set; }
        [DataMember]
        public bool ActOnPart { get; set; }
        [DataMember]
        public bool ActOnDrawing { get; set; }
        [DataMember]
        public bool ActOnAssembly { get; set; }

        /// <summary>
        /// The module of Method (before the first '.'); empty when Method has no '.'.
        /// </summary>
        public string MethodName
        {
            get { return Method.IndexOf('.') < 0 ? string.Empty : Method.Substring(0, Method.IndexOf('.')); }
        }

        /// <summary>
        /// The procedure of Method (after the first '.').
        /// </summary>
        public string ProcedureName
        {
            get { return Method.Substring(Method.IndexOf('.') + 1); }
        }

        /// <summary>
        /// A new macro job acts on every document type (an import clears only the types it
        /// excludes).
        /// </summary>
        public RunMacroItem()
            : base(Guid.NewGuid(), JobType.MacroJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
            ActOnPart = ActOnDrawing = ActOnAssembly = true;
        }

        public RunMacroItem(Guid id, Guid jobID, string name, string description, string group, string location, string method, bool actOnPart, bool actOnDrawing, bool actOnAssembly)
            : base(jobID, JobType.MacroJobs.ToString(), name, description, false)
        {
            ID = id;
            Group = group;
            Location = location;
            Method = method;
            ActOnPart = actOnPart;
            ActOnDrawing = actOnDrawing;
            ActOnAssembly = actOnAssembly;
        }

        public bool ActsOn(ProjectFileType type)
        {
            return type == ProjectFileType.swDocPART ? ActOnPart
                : type == ProjectFileType.swDocASSEMBLY ? ActOnAssembly
                : type == ProjectFileType.swDocDRAWING && ActOnDrawing;
        }
    }
}
