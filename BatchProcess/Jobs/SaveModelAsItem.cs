using System;
using System.Linq;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class SaveModelAsItem : JobItem
    {
        /// <summary>
        /// Extensions only a part can be saved as (.dxf/.dwg as its flat pattern), only an
        /// assembly can be saved as, and only a drawing can be saved as.
        /// </summary>
        static readonly string[] PartFormats = { ".prtdot", ".eprt", ".dxf", ".dwg" };
        static readonly string[] AssemblyFormats = { ".sldasm", ".asmdot", ".easm" };
        static readonly string[] DrawingFormats = { ".slddrw", ".drwdot", ".edrw" };

        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string FilenameRule { get; set; }
        [DataMember]
        public string SaveLocation { get; set; }
        [DataMember]
        public bool SaveAllConfigurations { get; set; }
        /// <summary>
        /// Extensions joined by ';', e.g. ".step;.igs".
        /// </summary>
        [DataMember]
        public string SaveAsFormats { get; set; }

        public SaveModelAsItem()
            : base(Guid.NewGuid(), JobType.SaveModelJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
        }

        public SaveModelAsItem(Guid id, Guid jobID, string name, string description, string filenameRule, string saveLocation, bool saveAllConfigurations, string saveAsFormats)
            : base(jobID, JobType.SaveModelJobs.ToString(), name, description, false)
        {
            ID = id;
            FilenameRule = filenameRule;
            SaveLocation = saveLocation;
            SaveAllConfigurations = saveAllConfigurations;
            SaveAsFormats = saveAsFormats;
        }

        /// <summary>
        /// Whether a part (isPart) or an assembly can be saved with this extension.
        /// </summary>
        public static bool IsValidFormat(bool isPart, string extension)
        {
            string ext = extension.ToLowerInvariant();
            return !DrawingFormats.Contains(ext) && !(isPart ? AssemblyFormats : PartFormats).Contains(ext);
        }
    }
}
