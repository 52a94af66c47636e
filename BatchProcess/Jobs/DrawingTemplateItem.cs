/*
 * Holds a drawing template's ID, display name and file location for data contract serialization;
 * only the parameterless constructor makes a new ID.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace BatchProcess.Jobs
{
    [DataContract]
    public class DrawingTemplateItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Location { get; set; }

        public DrawingTemplateItem(Guid id)
        {
            ID = id;
        }
        public DrawingTemplateItem(Guid id, string location)
        {
            ID = id;
            Location = location;

            // Name is the file name without folder or extension, e.g. C:\T\A3.dwg gives A3.
            Name = Path.GetFileNameWithoutExtension(location);
        }
        public DrawingTemplateItem(Guid id, string name, string location)
        {
            ID = id;
            Name = name;
            Location = location;
        }

        public DrawingTemplateItem()
        {
            ID = Guid.NewGuid();
        }
    }
}
