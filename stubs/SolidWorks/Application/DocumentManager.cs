// Stand-in for the SOLIDWORKS Document Manager (swdocumentmgr: SwDMClassFactory, the application, documents and
// configurations): reads the StandInDocument files without the application: references, custom and configuration
// properties, preview.
namespace SolidWorks.Interop.swdocumentmgr
{
    using System;
    using System.IO;
    using System.Linq;
    using SolidWorks.Interop.StandIn;

    public class SwDMClassFactory
    {
        public ISwDMApplication GetApplication(string License)
        {
            // The license key is ignored in this stub, so any string yields an application; the
            // real factory checks the key.
            return new SwDMApplication();
        }
    }

    internal class SwDMApplication : ISwDMApplication
    {
        /// <summary>Opens a document of the given type; FileNotFound for a missing file, NonSW for another type or an unreadable file.</summary>
        public SwDMDocument GetDocument(string FullPathName, SwDmDocumentType docType, bool allowReadOnly, out SwDmDocumentOpenError result)
        {
            result = SwDmDocumentOpenError.swDmDocumentOpenErrorNone;
            if (!File.Exists(FullPathName))
                result = SwDmDocumentOpenError.swDmDocumentOpenErrorFileNotFound;
            else if ((int)StandInDocument.TypeFromPath(FullPathName) != (int)docType || docType == SwDmDocumentType.swDmDocumentUnknown)
                result = SwDmDocumentOpenError.swDmDocumentOpenErrorNonSW;
            if (result != SwDmDocumentOpenError.swDmDocumentOpenErrorNone)
                return null;
            try { return new SwDMDocument12(StandInDocument.Load(FullPathName), allowReadOnly); }
            catch (System.Xml.XmlException)
            {
                result = SwDmDocumentOpenError.swDmDocumentOpenErrorNonSW;
                return null;
            }
        }

        public SwDMSearchOption GetSearchOptionObject()
        {
            return new SwDMSearchOption();
        }
    }

    public class SwDMSearchOption
    {
    }

    public class SwDMDocument
    {
    }

    public class SwDMDocument12 : SwDMDocument
    {
        readonly StandInDocument mDocument;
        readonly bool mReadOnly;

        internal SwDMDocument12(StandInDocument document, bool readOnly)
        {
            mDocument = document;
            mReadOnly = readOnly;
        }

        /// <summary>
        /// Closing does nothing in this stub; the real call closes the document.
        /// </summary>
        public void CloseDoc() { }

        /// <summary>Writes the document back; 1 when it was opened read-only.</summary>
        public int Save()
        {
            if (mReadOnly)
                return 1;
            mDocument.Save(mDocument.Path);
            return 0;
        }

        /// <summary>The full paths of the documents this one uses directly (a string[]).</summary>
        public object GetAllExternalReferences3(SwDMSearchOption pSrcOption, out object BrokenRefVar, out object IsVirtual)
        {
            var references = mDocument.References().ToArray();
            BrokenRefVar = references.Select(r => File.Exists(r) ? 0 : 1).ToArray();
            IsVirtual = references.Select(r => false).ToArray();
            return references;
        }

        public string GetCustomProperty(string FieldName, out SwDmCustomInfoType PropertyType)
        {
            return Property(mDocument.Root, FieldName, out PropertyType);
        }

        internal static string Property(System.Xml.Linq.XElement owner, string FieldName, out SwDmCustomInfoType PropertyType)
        {
            var property = StandInDocument.Property(owner, FieldName);
            PropertyType = (SwDmCustomInfoType)((int?)property?.Attribute("type") ?? 0);
            return (string)property?.Attribute("value");
        }

        public SwDMConfigurationMgr ConfigurationManager { get { return new SwDMConfigurationMgr(mDocument); } }

        public object GetCustomPropertyNames()
        {
            return StandInDocument.PropertyNames(mDocument.Root);
        }

        /// <summary>A blank preview.</summary>
        public object GetPreviewBitmap(out SwDmPreviewError result)
        {
            // The preview is always blank and never reports an error here, whereas the real method
            // returns the preview image stored in the file.
            result = SwDmPreviewError.swDmPreviewErrorNone;
            return new PreviewPicture();
        }
    }

    public class SwDMConfigurationMgr
    {
        readonly StandInDocument mDocument;

        internal SwDMConfigurationMgr(StandInDocument document)
        {
            mDocument = document;
        }

        public object GetConfigurationByName(string ConfigurationName)
        {
            var configuration = mDocument.Configuration(ConfigurationName);
            return configuration == null ? null : new SwDMConfiguration(configuration);
        }
    }

    public class SwDMConfiguration
    {
        readonly System.Xml.Linq.XElement mConfiguration;

        internal SwDMConfiguration(System.Xml.Linq.XElement configuration)
        {
            mConfiguration = configuration;
        }

        public string GetCustomProperty(string FieldName, out SwDmCustomInfoType PropertyType)
        {
            return SwDMDocument12.Property(mConfiguration, FieldName, out PropertyType);
        }
    }
}
