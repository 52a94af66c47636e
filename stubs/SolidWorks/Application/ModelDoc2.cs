// Stand-in for the SOLIDWORKS document objects (ModelDoc2 and its part, assembly and drawing kinds, with their
// extension, custom property managers, page setup, sheets and export data), working on a StandInDocument.
namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using SolidWorks.Interop.StandIn;
    using SolidWorks.Interop.swconst;

    public class ModelDoc2 : IModelDoc2
    {
        static readonly string[] SummaryFields = { "title", "subject", "author", "keywords", "comment" };

        internal readonly SldWorks mApp;
        ModelDocExtension mExtension;
        readonly PageSetup mPageSetup = new PageSetup();

        internal StandInDocument Document { get; private set; }

        internal bool ViewOnly { get; set; }

        /// <summary>A document made by LoadFile4 has no path until it is saved.</summary>
        internal bool Unsaved { get; set; }

        internal static ModelDoc2 Create(SldWorks app, StandInDocument document)
        {
            switch (document.Type)
            {
                case swDocumentTypes_e.swDocASSEMBLY: return new AssemblyDoc(app, document);
                case swDocumentTypes_e.swDocDRAWING: return new DrawingDoc(app, document);
                default: return new PartDoc(app, document);
            }
        }

        internal ModelDoc2(SldWorks app, StandInDocument document)
        {
            mApp = app;
            Document = document;
        }

        internal virtual void RaiseDestroyNotify() { }

        internal virtual void RaiseFileSavePostNotify(int saveType, string fileName) { }

        internal virtual void RaiseActiveConfigChangePostNotify() { }

        public SelectionMgr ISelectionManager { get; } = new SelectionMgr();

        public string GetPathName()
        {
            return Unsaved ? "" : Document.Path;
        }

        public new int GetType()
        {
            return (int)Document.Type;
        }

        /// <summary>
        /// Does nothing here; SOLIDWORKS redraws the document's window.
        /// </summary>
        public void WindowRedraw() { }

        public bool Visible { get; set; }

        public Configuration IGetActiveConfiguration()
        {
            return new Configuration(this, Document.ActiveConfiguration);
        }

        public void set_SummaryInfo(int FieldId, string Value)
        {
            Document.SetSummaryInfo(SummaryFields[FieldId], Value);
        }

        public string[] GetConfigurationNames()
        {
            return Document.ConfigurationNames;
        }

        public CustomInfo2 CustomInfo2 { get { return new CustomInfo2(this); } }

        public void set_CustomInfo2(string Configuration, string FieldName, string Retval)
        {
            Extension.get_CustomPropertyManager(Configuration)?.Set(FieldName, Retval);
        }

        internal List<Feature> Features(Component2 inContext)
        {
            var features = new List<Feature>();
            foreach (var element in Document.Root.Elements("feature"))
                features.Add(new Feature(features, element));
            foreach (var component in Components(inContext?.ReferencedConfiguration ?? Document.ActiveConfiguration, inContext))
                features.Add(new Feature(features, component));
            return features;
        }

        internal IEnumerable<Component2> Components(string configuration, Component2 parent)
        {
            return Document.Components(configuration).Select(c => new Component2(this, c, parent));
        }

        public int GetFeatureCount()
        {
            return Features(null).Count;
        }

        /// <summary>Counts back from the last feature: Num 0 is the last, GetFeatureCount() - 1 the first.</summary>
        public object FeatureByPositionReverse(int Num)
        {
            var features = Features(null);
            return Num >= 0 && Num < features.Count ? features[features.Count - 1 - Num] : null;
        }

        public object GetConfigurationByName(string Name)
        {
            return Document.Configuration(Name) == null ? null : new Configuration(this, (string)Document.Configuration(Name).Attribute("name"));
        }

        public bool ShowConfiguration2(string ConfigurationName)
        {
            if (Document.Configuration(ConfigurationName) == null)
                return false;
            Document.ActiveConfiguration = (string)Document.Configuration(ConfigurationName).Attribute("name");
            RaiseActiveConfigChangePostNotify();
            return true;
        }

        /// <summary>Name and path pairs of the referenced documents; with Traverseflag the references of references too.</summary>
        public string[] GetDependencies2(bool Traverseflag, bool Searchflag, bool AddReadOnlyInfo)
        {
            var found = new List<string>();
            Dependencies(Document, Traverseflag, found);
            return found.SelectMany(p => new[] { Path.GetFileName(p), p }).ToArray();
        }

        static void Dependencies(StandInDocument document, bool traverse, List<string> found)
        {
            foreach (var path in document.References())
            {
                if (found.Contains(path, StringComparer.OrdinalIgnoreCase))
                    continue;
                found.Add(path);
                if (traverse && File.Exists(path))
                    Dependencies(StandInDocument.Load(path), true, found);
            }
        }

        public bool ForceRebuild3(bool TopOnly)
        {
            // No rebuild happens in this stub: TopOnly is ignored and true always comes back,
            // whereas SOLIDWORKS rebuilds the model and reports the outcome.
            return true;
        }

        public object PageSetup { get { return mPageSetup; } }

        public bool SaveAs4(string Name, int Version, int Options, ref int Errors, ref int Warnings)
        {
            return Extension.SaveAs(Name, Version, Options, null, ref Errors, ref Warnings);
        }

        public bool Save3(int Options, ref int Errors, ref int Warnings)
        {
            if (Unsaved || ViewOnly)
            {
                Errors |= Unsaved ? (int)swFileSaveError_e.swFileNameEmpty : (int)swFileSaveError_e.swReadOnlySaveError;
                return false;
            }
            return Extension.SaveAs(Document.Path, Version: 0, Options: Options, ExportData: null, Errors: ref Errors, Warnings: ref Warnings);
        }

        public ModelDocExtension Extension { get { return mExtension ?? (mExtension = new ModelDocExtension(this)); } }

        public ConfigurationManager ConfigurationManager { get { return new ConfigurationManager(this); } }

        /// <summary>The text of an export file: the source, its configuration or sheets, and the format.</summary>
        internal virtual string ExportText(string path, ExportPdfData exportData)
        {
            return string.Join(Environment.NewLine, "source: " + (GetPathName() == "" ? Document.Path : GetPathName()),
                "configuration: " + Document.ActiveConfiguration, "format: " + Path.GetExtension(path).ToLowerInvariant()) + Environment.NewLine;
        }

        /// <summary>The pages a print of the given 1-based page range prints.</summary>
        internal virtual IEnumerable<string> PrintPages(int[] pages)
        {
            yield return "configuration " + Document.ActiveConfiguration;
        }
    }

    /// <summary>CustomInfo2[configuration, field]: a property's value at file level (empty configuration) or configuration level; a configuration name may come in quotes.</summary>
    public class CustomInfo2
    {
        readonly ModelDoc2 mModel;

        internal CustomInfo2(ModelDoc2 model)
        {
            mModel = model;
        }

        public string this[string Configuration, string FieldName]
        {
            get
            {
                var configuration = Configuration.Length > 1 && (Configuration[0] == '"' || Configuration[0] == '\'') && Configuration[Configuration.Length - 1] == Configuration[0]
                    ? Configuration.Substring(1, Configuration.Length - 2) : Configuration;
                return (string)StandInDocument.Property(mModel.Document.PropertyOwner(configuration), FieldName)?.Attribute("value") ?? "";
            }
        }
    }

    public class PartDoc : ModelDoc2
    {
        public event DPartDocEvents_DestroyNotifyEventHandler DestroyNotify;
        public event DPartDocEvents_FileSavePostNotifyEventHandler FileSavePostNotify;

        internal PartDoc(SldWorks app, StandInDocument document) : base(app, document) { }

        internal override void RaiseDestroyNotify() { DestroyNotify?.Invoke(); }

        internal override void RaiseFileSavePostNotify(int saveType, string fileName) { FileSavePostNotify?.Invoke(saveType, fileName); }

        /// <summary>Writes the flat pattern of a sheet metal part (one with a FlatPattern feature); false for other parts.</summary>
        public bool ExportFlatPatternView(string FilePath, int Options)
        {
            if (!Document.Root.Descendants("feature").Any(f => (string)f.Attribute("type") == "FlatPattern"))
                return false;
            // The flat pattern is written as a few lines of text, not as the DXF or DWG geometry
            // SOLIDWORKS writes, and Options is ignored.
            File.WriteAllText(FilePath, ExportText(FilePath, null) + "view: flat pattern" + Environment.NewLine);
            return true;
        }
    }

    public class AssemblyDoc : ModelDoc2
    {
        public event DAssemblyDocEvents_ActiveConfigChangePostNotifyEventHandler ActiveConfigChangePostNotify;
        public event DAssemblyDocEvents_DestroyNotifyEventHandler DestroyNotify;
        public event DAssemblyDocEvents_FileSavePostNotifyEventHandler FileSavePostNotify;

        internal AssemblyDoc(SldWorks app, StandInDocument document) : base(app, document) { }

        internal override void RaiseDestroyNotify() { DestroyNotify?.Invoke(); }

        internal override void RaiseFileSavePostNotify(int saveType, string fileName) { FileSavePostNotify?.Invoke(saveType, fileName); }

        internal override void RaiseActiveConfigChangePostNotify() { ActiveConfigChangePostNotify?.Invoke(); }
    }

    public class DrawingDoc : ModelDoc2
    {
        public event DDrawingDocEvents_DestroyNotifyEventHandler DestroyNotify;
        public event DDrawingDocEvents_FileSavePostNotifyEventHandler FileSavePostNotify;

        internal DrawingDoc(SldWorks app, StandInDocument document) : base(app, document) { }

        internal override void RaiseDestroyNotify() { DestroyNotify?.Invoke(); }

        internal override void RaiseFileSavePostNotify(int saveType, string fileName) { FileSavePostNotify?.Invoke(saveType, fileName); }

        XElement[] SheetElements { get { return Document.Sheets.ToArray(); } }

        XElement CurrentSheetElement
        {
            get { return SheetElements.FirstOrDefault(s => (string)s.Attribute("name") == (string)Document.Root.Attribute("activeSheet")) ?? SheetElements.FirstOrDefault(); }
        }

        public Feature FeatureByName(string Name)
        {
            var features = Features(null);
            return features.FirstOrDefault(f => f.Name == Name) ?? features.SelectMany(f => f.AllSubFeatures()).FirstOrDefault(f => f.Name == Name);
        }

        public int GetSheetCount()
        {
            return SheetElements.Length;
        }

        public object GetSheetNames()
        {
            return SheetElements.Select(s => (string)s.Attribute("name")).ToArray();
        }

        public object GetCurrentSheet()
        {
            return CurrentSheetElement == null ? null : new Sheet(CurrentSheetElement);
        }

        public bool ActivateSheet(string Name)
        {
            if (!SheetElements.Any(s => (string)s.Attribute("name") == Name))
                return false;
            Document.Root.SetAttributeValue("activeSheet", Name);
            return true;
        }

        /// <summary>Sets the sheet's paper size, template (none for swDwgTemplateNone), scale, projection and size.</summary>
        public bool SetupSheet4(string Name, int PaperSize, int TemplateIn, double Scale1, double Scale2, bool FirstAngle, string TemplateName, double Width, double Height, string PropertyViewName)
        {
            var sheet = SheetElements.FirstOrDefault(s => (string)s.Attribute("name") == Name);
            if (sheet == null || (TemplateIn == (int)swDwgTemplates_e.swDwgTemplateCustom && !File.Exists(TemplateName)))
                return false;
            sheet.SetAttributeValue("paperSize", PaperSize);
            sheet.SetAttributeValue("templateType", TemplateIn);
            sheet.SetAttributeValue("template", TemplateIn == (int)swDwgTemplates_e.swDwgTemplateNone ? "" : TemplateName);
            sheet.SetAttributeValue("scale1", Scale1);
            sheet.SetAttributeValue("scale2", Scale2);
            sheet.SetAttributeValue("firstAngle", FirstAngle);
            sheet.SetAttributeValue("width", Width);
            sheet.SetAttributeValue("height", Height);
            return true;
        }

        /// <summary>
        /// Does nothing in this stub; SOLIDWORKS rebuilds the drawing.
        /// </summary>
        public void ForceRebuild() { }

        internal override string ExportText(string path, ExportPdfData exportData)
        {
            var sheets = exportData == null || exportData.Which == 0 ? (string[])GetSheetNames()
                : exportData.Which == (int)swExportDataSheetsToExport_e.swExportData_ExportCurrentSheet ? new[] { (string)CurrentSheetElement?.Attribute("name") }
                : exportData.Sheets;
            return string.Join(Environment.NewLine, new[] { "source: " + (GetPathName() == "" ? Document.Path : GetPathName()) }
                .Concat(sheets.Select(s => "sheet: " + s)).Concat(new[] { "format: " + Path.GetExtension(path).ToLowerInvariant() })) + Environment.NewLine;
        }

        internal override IEnumerable<string> PrintPages(int[] pages)
        {
            var names = (string[])GetSheetNames();
            var from = pages != null && pages.Length > 0 ? pages[0] : 1;
            var to = pages != null && pages.Length > 1 ? pages[1] : names.Length;
            for (var i = Math.Max(from, 1); i <= Math.Min(to, names.Length); i++)
                yield return "sheet " + names[i - 1];
        }
    }

    public class ModelDocExtension
    {
        readonly ModelDoc2 mModel;

        internal ModelDocExtension(ModelDoc2 model)
        {
            mModel = model;
        }

        public int UsePageSetup { get; set; }

        /// <summary>The printer is a device: each printed page appends "document|page|printer|copies" to printer.txt in the spool folder.</summary>
        public void PrintOut2(object PageArray, int Copies, bool Collate, string Printer, string PrintFileName)
        {
            // Collate and PrintFileName are ignored, and nothing reaches a printer or print file
            // as it would in SOLIDWORKS; only the spool text is written.
            foreach (var page in mModel.PrintPages(PageArray as int[]))
                SldWorks.AppendToSpool("printer.txt", string.Join("|", mModel.Document.Path, page, Printer ?? "(default)", Copies));
        }

        /// <summary>A native extension of the document's type writes the document (and it takes the new path, unless saved as a copy); an assembly may be saved as a part; other extensions write an export file.</summary>
        public bool SaveAs(string Name, int Version, int Options, object ExportData, ref int Errors, ref int Warnings)
        {
            if (string.IsNullOrEmpty(Name))
            {
                Errors |= (int)swFileSaveError_e.swFileNameEmpty;
                return false;
            }
            var native = StandInDocument.TypeFromPath(Name);
            try
            {
                // An export here is plain text naming the source, the configuration or sheets, and
                // the format, not a file in the format the extension names, as SOLIDWORKS writes;
                // Version is ignored in every branch.
                if (native == swDocumentTypes_e.swDocNONE)
                    File.WriteAllText(Name, mModel.ExportText(Name, ExportData as ExportPdfData));
                else if (native != mModel.Document.Type && !(native == swDocumentTypes_e.swDocPART && mModel.Document.Type == swDocumentTypes_e.swDocASSEMBLY))
                {
                    Errors |= (int)swFileSaveError_e.swFileSaveAsInvalidFileExtension;
                    return false;
                }
                else
                {
                    mModel.Document.Save(Name);
                    if ((Options & (int)swSaveAsOptions_e.swSaveAsOptions_Copy) == 0 && native == mModel.Document.Type)
                    {
                        mModel.Document.Path = Path.GetFullPath(Name);
                        mModel.Unsaved = false;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Errors |= (int)swFileSaveError_e.swGenericSaveError;
                return false;
            }
            mModel.RaiseFileSavePostNotify(0, Name);
            return true;
        }

        public CustomPropertyManager this[string ConfigName] { get { return get_CustomPropertyManager(ConfigName); } }

        /// <summary>The file's properties for an empty name, else the configuration's; null for an unknown configuration.</summary>
        public CustomPropertyManager get_CustomPropertyManager(string ConfigName)
        {
            var owner = mModel.Document.PropertyOwner(ConfigName);
            return owner == null ? null : new CustomPropertyManager(mModel.Document, owner);
        }
    }

    public class CustomPropertyManager
    {
        readonly StandInDocument mDocument;
        readonly XElement mOwner;

        internal CustomPropertyManager(StandInDocument document, XElement owner)
        {
            mDocument = document;
            mOwner = owner;
        }

        /// <summary>The text and the resolved value ($PRP links replaced); false when there is no such property.</summary>
        public bool Get3(string FieldName, bool UseCached, out string ValOut, out string ResolvedValOut)
        {
            var property = StandInDocument.Property(mOwner, FieldName);
            ValOut = (string)property?.Attribute("value") ?? "";
            ResolvedValOut = mDocument.Resolve(ValOut);
            return property != null;
        }

        public string[] GetNames()
        {
            return StandInDocument.PropertyNames(mOwner);
        }

        /// <summary>0 when deleted, 1 when there was no such property.</summary>
        public int Delete(string FieldName)
        {
            var property = StandInDocument.Property(mOwner, FieldName);
            property?.Remove();
            return property == null ? 1 : 0;
        }

        /// <summary>Adds a property; 1 (and no change) when it exists.</summary>
        public int Add2(string FieldName, int FieldType, string FieldValue)
        {
            if (StandInDocument.Property(mOwner, FieldName) != null)
                return 1;
            mOwner.Add(new XElement("property", new XAttribute("name", FieldName), new XAttribute("type", FieldType), new XAttribute("value", FieldValue ?? "")));
            return 0;
        }

        /// <summary>The property's type (swCustomInfoType_e), 0 when there is no such property.</summary>
        public int GetType2(string FieldName)
        {
            return (int?)StandInDocument.Property(mOwner, FieldName)?.Attribute("type") ?? 0;
        }

        /// <summary>Sets an existing property's value; 1 when there is no such property.</summary>
        public int Set(string FieldName, string FieldValue)
        {
            var property = StandInDocument.Property(mOwner, FieldName);
            property?.SetAttributeValue("value", FieldValue ?? "");
            return property == null ? 1 : 0;
        }
    }

    public class PageSetup
    {
        public bool ScaleToFit { get; set; }
        public int Orientation { get; set; } = 1;
        public int PrinterPaperSize { get; set; }
        public int PrinterPaperSource { get; set; }
        public int DrawingColor { get; set; }
    }

    public class Sheet
    {
        readonly XElement mSheet;

        internal Sheet(XElement sheet)
        {
            mSheet = sheet;
        }

        public string GetName()
        {
            return (string)mSheet.Attribute("name");
        }

        public string GetTemplateName()
        {
            return (string)mSheet.Attribute("template") ?? "";
        }

        /// <summary>Paper size, template type, scale numerator and denominator, first angle (1/0), width and height (metres).</summary>
        public object GetProperties()
        {
            return new[] { (double?)mSheet.Attribute("paperSize") ?? 12, (double?)mSheet.Attribute("templateType") ?? 12,
                (double?)mSheet.Attribute("scale1") ?? 1, (double?)mSheet.Attribute("scale2") ?? 1, ((bool?)mSheet.Attribute("firstAngle") ?? false) ? 1 : 0,
                (double?)mSheet.Attribute("width") ?? 0.297, (double?)mSheet.Attribute("height") ?? 0.21 };
        }
    }

    public class ExportPdfData
    {
        internal int Which { get; private set; }

        internal string[] Sheets { get; private set; }

        public bool SetSheets(int Which, object Sheets)
        {
            this.Which = Which;
            this.Sheets = Sheets as string[] ?? new string[0];
            return true;
        }
    }

    public class DocumentSpecification
    {
        internal string FileName { get; set; }

        internal int Error { get; set; }

        public bool LightWeight { get; set; }

        public bool UseLightWeightDefault { get; set; }

        public bool ViewOnly { get; set; }
    }

    public class EnumDocuments2
    {
        readonly ModelDoc2[] mDocuments;
        int mNext;

        internal EnumDocuments2(ModelDoc2[] documents)
        {
            mDocuments = documents;
        }

        public void Reset()
        {
            mNext = 0;
        }

        public void Next(int celt, out ModelDoc2 rgelt, ref int pceltFetched)
        {
            rgelt = mNext < mDocuments.Length ? mDocuments[mNext++] : null;
            pceltFetched = rgelt == null ? 0 : 1;
        }
    }

    /// <summary>
    /// Has no members in this stub, unlike the SOLIDWORKS selection manager.
    /// </summary>
    public class SelectionMgr
    {
    }
}
