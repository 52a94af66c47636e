/*
 * Describes a template replacement job: an operation plus the current and new drawing template
 * items, serialized as a data contract with the inherited JobItem fields. CurrentTemplateID and
 * NewTemplateID read each template's ID and give Guid.Empty when that template is null. A new item
 * starts with fresh job and item IDs, both templates null, and the operation's default value.
 */
using System;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class ReplaceTemplateItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public ReplaceTemplateOperation Operation { get; set; }
        [DataMember]
        public DrawingTemplateItem CurrentTemplate { get; set; }
        [DataMember]
        public DrawingTemplateItem NewTemplate { get; set; }

        /// <summary>
        /// The IDs the store keeps for the templates; Guid.Empty when a template is not set.
        /// </summary>
        public Guid CurrentTemplateID
        {
            // A null template makes ?. give a null Guid?, which ?? turns into Guid.Empty, so an
            // unset template reads as Guid.Empty rather than throwing.
            get { return CurrentTemplate?.ID ?? Guid.Empty; }
        }
        public Guid NewTemplateID
        {
            get { return NewTemplate?.ID ?? Guid.Empty; }
        }

        public ReplaceTemplateItem()
            : base(Guid.NewGuid(), JobType.ReplaceTemplateJobs.ToString(), string.Empty, string.Empty, false)
        {
            ID = Guid.NewGuid();
        }

        public ReplaceTemplateItem(Guid id, Guid jobID, string name, string description, ReplaceTemplateOperation operation, DrawingTemplateItem currentTemplate, DrawingTemplateItem newTemplate)
            : base(jobID, JobType.ReplaceTemplateJobs.ToString(), name, description, false)
        {
            ID = id;
            Operation = operation;
            CurrentTemplate = currentTemplate;
            NewTemplate = newTemplate;
        }
    }
}
