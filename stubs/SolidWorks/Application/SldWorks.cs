// Stand-in for the SOLIDWORKS application object (SldWorks): a plain in-process application whose documents are the
// XML files StandInDocument describes. It opens, activates, saves and closes them, keeps user preferences, prints to
// a spool folder (setting: environment variable SW_STANDIN_SPOOL, else <temp>/sw-standin-spool), records macro runs
// in that folder (macros.txt), loads add-ins and raises its events. Only the members the project calls.
namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Xml.Linq;
    using SolidWorks.Interop.StandIn;
    using SolidWorks.Interop.swconst;
    using SolidWorks.Interop.swpublished;

    public class SldWorks
    {
        readonly List<ModelDoc2> mDocuments = new List<ModelDoc2>();
        readonly List<string> mRecentFiles = new List<string>();
        readonly Dictionary<int, object> mPreferences = new Dictionary<int, object>();
        readonly Dictionary<string, ISwAddin> mAddIns = new Dictionary<string, ISwAddin>(StringComparer.OrdinalIgnoreCase);
        ModelDoc2 mActiveDoc;
        string mWorkingDirectory;

        public event DSldWorksEvents_ActiveModelDocChangeNotifyEventHandler ActiveModelDocChangeNotify;
        public event DSldWorksEvents_FileOpenPreNotifyEventHandler FileOpenPreNotify;
        public event DSldWorksEvents_FileOpenPostNotifyEventHandler FileOpenPostNotify;

        /// <summary>The folder that stands for the printer and records macro runs.</summary>
        public static string SpoolFolder
        {
            get { return Environment.GetEnvironmentVariable("SW_STANDIN_SPOOL") ?? Path.Combine(Path.GetTempPath(), "sw-standin-spool"); }
        }

        internal static void AppendToSpool(string file, string line)
        {
            Directory.CreateDirectory(SpoolFolder);
            File.AppendAllText(Path.Combine(SpoolFolder, file), line + Environment.NewLine);
        }

        public bool UserControl { get; set; }

        public object ActiveDoc { get { return mActiveDoc; } }

        public ModelDoc2 IActiveDoc2 { get { return mActiveDoc; } }

        public EnumDocuments2 EnumDocuments2()
        {
            return new EnumDocuments2(mDocuments.ToArray());
        }

        /// <summary>Activates an open document given by its file name or path; Errors is 0 on success, else 1.</summary>
        public ModelDoc2 IActivateDoc3(string Name, bool UseUserPreferences, ref int Errors)
        {
            var doc = Find(Name) ?? mDocuments.FirstOrDefault(d => string.Equals(Path.GetFileName(d.GetPathName()), Name, StringComparison.OrdinalIgnoreCase));
            Errors = doc == null ? 1 : 0;
            if (doc != null)
                Activate(doc);
            return doc;
        }

        public bool SetCurrentWorkingDirectory(string path)
        {
            mWorkingDirectory = path;
            return Directory.Exists(path);
        }

        public DocumentSpecification GetOpenDocSpec(string FileName)
        {
            return new DocumentSpecification { FileName = FileName };
        }

        public ModelDoc2 OpenDoc7(DocumentSpecification spec)
        {
            int errors = 0, warnings = 0;
            var doc = OpenDoc6(spec.FileName, (int)StandInDocument.TypeFromPath(spec.FileName), spec.ViewOnly ? (int)swOpenDocOptions_e.swOpenDocOptions_ViewOnly : 0, "", ref errors, ref warnings);
            spec.Error = errors;
            return doc;
        }

        /// <summary>Opens (or returns the open) document and makes it the active, visible one. Errors: 2 file not found, 1 not a document of the type.</summary>
        public ModelDoc2 OpenDoc6(string FileName, int Type, int Options, string Configuration, ref int Errors, ref int Warnings)
        {
            var path = Path.IsPathRooted(FileName) || mWorkingDirectory == null ? FileName : Path.Combine(mWorkingDirectory, FileName);
            FileOpenPreNotify?.Invoke(path);
            var doc = Load(path, ref Errors);
            if (doc == null || (int)doc.Document.Type != Type)
            {
                Errors = Errors != 0 ? Errors : 1;
                return null;
            }
            doc.Visible = true;
            doc.ViewOnly = (Options & (int)swOpenDocOptions_e.swOpenDocOptions_ViewOnly) != 0;
            if (!string.IsNullOrEmpty(Configuration))
                doc.ShowConfiguration2(Configuration);
            if (!mRecentFiles.Contains(doc.GetPathName(), StringComparer.OrdinalIgnoreCase))
                mRecentFiles.Insert(0, doc.GetPathName());
            FileOpenPostNotify?.Invoke(doc.GetPathName());
            Activate(doc);
            return doc;
        }

        /// <summary>Loads a document into memory (hidden) or returns the loaded one; null with Errors 2 when the file is missing or unreadable.</summary>
        internal ModelDoc2 Load(string path, ref int Errors)
        {
            var doc = Find(path);
            if (doc != null)
                return doc;
            if (!File.Exists(path) || StandInDocument.TypeFromPath(path) == swDocumentTypes_e.swDocNONE)
            {
                Errors = 2;
                return null;
            }
            try { doc = ModelDoc2.Create(this, StandInDocument.Load(path)); }
            catch (System.Xml.XmlException) { Errors = 2; return null; }
            mDocuments.Add(doc);
            return doc;
        }

        internal ModelDoc2 Find(string path)
        {
            return mDocuments.FirstOrDefault(d => d.GetPathName() != "" && string.Equals(d.GetPathName(), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase));
        }

        internal void Activate(ModelDoc2 doc)
        {
            if (mActiveDoc == doc)
                return;
            mActiveDoc = doc;
            ActiveModelDocChangeNotify?.Invoke();
        }

        /// <summary>Closes the document given by path or title.</summary>
        public void CloseDoc(string Name)
        {
            var doc = Find(Name) ?? mDocuments.FirstOrDefault(d => string.Equals(d.Document.Title, Path.GetFileNameWithoutExtension(Name), StringComparison.OrdinalIgnoreCase) && d.GetPathName() == "");
            if (doc != null)
                Close(doc);
        }

        /// <summary>Closes the document; closing a visible one also unloads the hidden ones (components loaded for it).</summary>
        void Close(ModelDoc2 doc)
        {
            mDocuments.Remove(doc);
            if (doc.Visible)
                mDocuments.RemoveAll(d => !d.Visible);
            doc.RaiseDestroyNotify();
            // the next visible document (or none) becomes active, with the event
            if (mActiveDoc == doc)
                Activate(mDocuments.LastOrDefault(d => d.Visible));
        }

        public bool CloseAllDocuments(bool IncludeUnsaved)
        {
            foreach (var doc in mDocuments.ToArray())
                Close(doc);
            return true;
        }

        /// <summary>Each recent file as a pair: its path, then its file name.</summary>
        public object GetRecentFiles()
        {
            return mRecentFiles.SelectMany(path => new[] { path, Path.GetFileName(path) }).ToArray();
        }

        /// <summary>Runs nothing: records the call in macros.txt of the spool folder; false for a missing file.</summary>
        public bool RunMacro(string FilePathName, string ModuleName, string ProcedureName)
        {
            if (!File.Exists(FilePathName))
                return false;
            AppendToSpool("macros.txt", string.Join("|", FilePathName, ModuleName, ProcedureName, mActiveDoc?.GetPathName() ?? ""));
            return true;
        }

        public int SendMsgToUser2(string Message, int Icon, int Buttons)
        {
            Trace.WriteLine(Message, "SOLIDWORKS stand-in");
            return Buttons;
        }

        public int GetUserPreferenceIntegerValue(int UserPreferenceValue)
        {
            object value;
            return mPreferences.TryGetValue(UserPreferenceValue, out value) ? (int)value : 0;
        }

        public bool SetUserPreferenceIntegerValue(int UserPreferenceValue, int Value)
        {
            mPreferences[UserPreferenceValue] = Value;
            return true;
        }

        public bool GetUserPreferenceToggle(int UserPreferenceValue)
        {
            object value;
            return mPreferences.TryGetValue(UserPreferenceValue, out value) && (bool)value;
        }

        public void SetUserPreferenceToggle(int UserPreferenceValue, bool OnFlag)
        {
            mPreferences[UserPreferenceValue] = OnFlag;
        }

        public string GetUserPreferenceStringListValue(int UserPreference)
        {
            object value;
            return mPreferences.TryGetValue(UserPreference, out value) ? (string)value : "";
        }

        public void SetUserPreferenceStringListValue(int UserPreference, string Value)
        {
            mPreferences[UserPreference] = Value;
        }

        public object GetExportFileData(int FileType)
        {
            return FileType == (int)swExportDataFileType_e.swExportPdfData ? new ExportPdfData() : null;
        }

        /// <summary>Makes a new, unsaved document from a foreign file (.dxf/.dwg give a drawing, others a part) and activates it.</summary>
        public ModelDoc2 LoadFile4(string FileName, string ArgString, object ImportData, ref int Errors)
        {
            if (!File.Exists(FileName))
            {
                Errors = 2;
                return null;
            }
            var ext = Path.GetExtension(FileName).ToLowerInvariant();
            var type = ext == ".dxf" || ext == ".dwg" ? ".slddrw" : ".sldprt";
            var root = new XElement("document", new XElement("import", new XAttribute("source", FileName), new XAttribute("arguments", ArgString ?? "")));
            if (type == ".slddrw")
                root.Add(new XElement("sheet", new XAttribute("name", "Sheet1")));
            var doc = ModelDoc2.Create(this, new StandInDocument(Path.ChangeExtension(FileName, type), root));
            doc.Unsaved = true;
            doc.Visible = true;
            mDocuments.Add(doc);
            Activate(doc);
            return doc;
        }

        public bool LoadFile2(string FileName, string ArgString)
        {
            int errors = 0;
            return LoadFile4(FileName, ArgString, null, ref errors) != null;
        }

        /// <summary>A blank preview picture for an existing document, else null.</summary>
        public object GetPreviewBitmap(string FilePathName, string ConfigName)
        {
            return File.Exists(FilePathName) ? new PreviewPicture() : null;
        }

        public int GetProcessID()
        {
            return Process.GetCurrentProcess().Id;
        }

        public string RevisionNumber()
        {
            return "0.0.0";
        }

        public void ExitApp()
        {
            CloseAllDocuments(true);
            foreach (var addin in mAddIns.Values.ToArray())
                addin.DisconnectFromSW();
            mAddIns.Clear();
        }

        /// <summary>The add-in loaded under the given ProgId (or class name), else null.</summary>
        public object GetAddInObject(string clsidOrProgId)
        {
            ISwAddin addin;
            return mAddIns.TryGetValue(clsidOrProgId, out addin) ? addin : null;
        }

        /// <summary>Loads the assembly, creates each public ISwAddin class and connects it; 0 on success, 1 when the file has no add-in, 2 when it cannot be loaded.</summary>
        public int LoadAddIn(string FileName)
        {
            Assembly assembly;
            try { assembly = Assembly.LoadFrom(FileName); }
            catch (Exception) { return 2; }
            var types = assembly.GetExportedTypes().Where(t => typeof(ISwAddin).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            foreach (var type in types)
            {
                var progId = type.GetCustomAttribute<ProgIdAttribute>()?.Value ?? type.FullName;
                if (mAddIns.ContainsKey(progId))
                    continue;
                var addin = (ISwAddin)Activator.CreateInstance(type);
                mAddIns[progId] = addin;
                addin.ConnectToSW(this, mAddIns.Count);
            }
            return types.Length == 0 ? 1 : 0;
        }

        /// <summary>A task pane view; the control that AddControl creates can then be shown by the host.</summary>
        public TaskpaneView CreateTaskpaneView2(string Bitmap, string ToolTip)
        {
            var view = new TaskpaneView(ToolTip);
            TaskpaneViews.Add(view);
            return view;
        }

        /// <summary>The task pane views created and not deleted, for the host window to show.</summary>
        public List<TaskpaneView> TaskpaneViews { get; } = new List<TaskpaneView>();
    }
}
