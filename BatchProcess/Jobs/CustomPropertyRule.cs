using System;
using System.Runtime.Serialization;
using BatchProcess.Core;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Jobs
{
    /// <summary>
    /// One add, delete, update, copy or clear action on a custom property, at file,
    /// configuration or named configuration level, for the document types it acts on and, when
    /// WhereName is set, only where that property has (WhereTrue) or has not the value WhereValue.
    /// </summary>
    [DataContract]
    public class CustomPropertyRule
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public CustomPropertyAction Action { get; set; }
        [DataMember]
        public CustomPropertyType PropertyType { get; set; }
        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public string NewFieldName { get; set; }
        [DataMember]
        public string ValueRule { get; set; }
        [DataMember]
        public bool ActOnPart { get; set; }
        [DataMember]
        public bool ActOnDrawing { get; set; }
        [DataMember]
        public bool ActOnAssembly { get; set; }
        [DataMember]
        public bool SetCustomProperty { get; set; }
        [DataMember]
        public bool SetConfigProperty { get; set; }
        [DataMember]
        public bool SetNamedConfigProperty { get; set; }
        [DataMember]
        public string NamedConfiguration { get; set; }
        [DataMember]
        public string Group { get; set; }
        [DataMember]
        public string WhereName { get; set; }
        [DataMember]
        public string WhereValue { get; set; }
        [DataMember]
        public string WhereConfiguration { get; set; }
        [DataMember]
        public bool WhereTrue { get; set; }

        /// <summary>
        /// A copy reads FieldName from the NamedConfiguration ("" = file level) and writes it to
        /// NewFieldName.
        /// </summary>
        public string CopyFromField
        {
            get { return FieldName; }
        }
        public string CopyToField
        {
            get { return NewFieldName; }
        }
        public string CopyFromConfiguration
        {
            get { return NamedConfiguration; }
        }

        /// <summary>
        /// A new rule has a fresh ID, a text type (the enum has no 0) and no named configuration or
        /// Where condition.
        /// </summary>
        public CustomPropertyRule()
        {
            ID = Guid.NewGuid();
            PropertyType = CustomPropertyType.Text;
            NamedConfiguration = WhereName = WhereValue = WhereConfiguration = string.Empty;
            WhereTrue = true;
        }

        public CustomPropertyRule(Guid id)
            : this()
        {
            ID = id;
        }

        public CustomPropertyRule(Guid id, string name, string description, CustomPropertyAction action, CustomPropertyType type,
            string fieldName, string newFieldName, string valueRule, bool actOnPart, bool actOnDrawing, bool actOnAssembly,
            bool setCustomProperty, bool setConfigProperty, bool setNamedConfigProperty, string namedConfiguration, string group,
            string whereName, string whereValue, string whereConfiguration, bool whereTrue)
        {
            ID = id;
            Name = name;
            Description = description;
            Action = action;
            PropertyType = type;
            FieldName = fieldName;
            NewFieldName = newFieldName;
            ValueRule = valueRule;
            ActOnPart = actOnPart;
            ActOnDrawing = actOnDrawing;
            ActOnAssembly = actOnAssembly;
            SetCustomProperty = setCustomProperty;
            SetConfigProperty = setConfigProperty;
            SetNamedConfigProperty = setNamedConfigProperty;
            NamedConfiguration = namedConfiguration;
            Group = group;
            WhereName = whereName;
            WhereValue = whereValue;
            WhereConfiguration = whereConfiguration;
            WhereTrue = whereTrue;
        }

        /// <summary>
        /// Whether the rule acts on a document of this type. With a document extension and a
        /// WhereName, the property WhereName of WhereConfiguration ("" = file level) must equal
        /// WhereValue (ignoring case) when WhereTrue, or differ from it when not. A null extension
        /// checks the type only.
        /// </summary>
        public bool ActsOn(ProjectFileType type, ModelDocExtension extension)
        {
            bool acts = type == ProjectFileType.swDocPART ? ActOnPart
                : type == ProjectFileType.swDocASSEMBLY ? ActOnAssembly
                : type == ProjectFileType.swDocDRAWING && ActOnDrawing;
            if (!acts || extension == null || WhereName.Trim() == string.Empty)
                return acts;

            string value, resolvedValue;
            extension.get_CustomPropertyManager(WhereConfiguration).Get3(WhereName, false, out value, out resolvedValue);
            return string.Equals(resolvedValue, WhereValue, StringComparison.InvariantCultureIgnoreCase) == WhereTrue;
        }
    }
}
