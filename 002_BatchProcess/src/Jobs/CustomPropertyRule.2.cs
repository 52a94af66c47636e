using System;
using BatchProcess.Core;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Jobs
{
    public partial class CustomPropertyRule
    {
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
