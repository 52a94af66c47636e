/*
 * Holds the settings of a file summary job (title, subject, author, keywords and comments),
 * serialized as a data contract together with the JobItem fields it inherits. The parameterless
 * constructor makes a new item with fresh IDs and an empty name and description. The other
 * constructor rebuilds a stored item from its saved IDs and values.
 */
using System;
using System.Runtime.Serialization;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Jobs
{
    /// <summary>
    /// Summary information rules; a null value leaves that field unchanged.
    /// </summary>
    [DataContract]
    public class FileInfoItem : JobItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public string Author { get; set; }
        [DataMember]
        public string Keywords { get; set; }
        [DataMember]
        public string Comments { get; set; }

        public FileInfoItem()
            : base(Guid.NewGuid(), JobType.FileInfoJobs.ToString(), string.Empty, string.Empty, false)
        {
            // ID is separate from the JobID handed to the base, so a new item gets two different
            // fresh Guids.
            ID = Guid.NewGuid();
        }

        public FileInfoItem(Guid id, Guid jobID, string name, string description, string title, string subject, string author, string keywords, string comments)
            : base(jobID, JobType.FileInfoJobs.ToString(), name, description, false)
        {
            ID = id;
            Title = title;
            Subject = subject;
            Author = author;
            Keywords = keywords;
            Comments = comments;
        }
    }
}
