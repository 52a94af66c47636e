// Stand-in for a SOLIDWORKS PDM vault (the vault server behind EdmLib's vault object): a vault over a local folder.
// The environment variable EDMLIB_VAULTS names an XML settings file listing the vaults (views) and their users:
//   <vaults><vault name="Engineering" folder="/data/vault"><user name="admin" password="secret" /></vault></vaults>
// (a relative folder is taken from the settings file's folder). The IDs of folders and files and the locks
// (who, on which computer, at which path) are kept in the file .edmvault.xml in the vault folder.
namespace EdmLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Xml.Linq;

    public class LocalVault : IEdmVault8
    {
        public const string SettingsVariable = "EDMLIB_VAULTS";
        private const string StateFileName = ".edmvault.xml";

        private string mVaultName;
        private string mFolder;
        internal string User;
        private XElement mState;

        public bool IsLoggedIn { get { return User != null; } }

        private static IEnumerable<XElement> Views(out string settingsFolder)
        {
            var path = Environment.GetEnvironmentVariable(SettingsVariable);
            settingsFolder = null;
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                return new XElement[0];
            settingsFolder = Path.GetDirectoryName(Path.GetFullPath(path));
            return XDocument.Load(path).Root.Elements("vault");
        }

        public void GetVaultViews(out EdmViewInfo[] ppoRetViews, bool bOnlyLoggedIn)
        {
            string settingsFolder;
            ppoRetViews = (from v in Views(out settingsFolder)
                           where !bOnlyLoggedIn || (string)v.Attribute("name") == mVaultName
                           select new EdmViewInfo { mbsVaultName = (string)v.Attribute("name") }).ToArray();
        }

        /// <summary>
        /// The name and password are checked only against the users listed for the vault in the
        /// settings file, and the vault folder must exist. PDM instead checks them against the
        /// vault's own user accounts.
        /// </summary>
        public void Login(string bsUserName, string bsPasswd, string bsVaultName)
        {
            string settingsFolder;
            var view = Views(out settingsFolder).FirstOrDefault(v => string.Equals((string)v.Attribute("name"), bsVaultName, StringComparison.OrdinalIgnoreCase));
            if (view == null)
                throw new COMException(string.Format("The vault '{0}' is not set up on this computer.", bsVaultName));
            if (!view.Elements("user").Any(u => string.Equals((string)u.Attribute("name"), bsUserName, StringComparison.OrdinalIgnoreCase) && (string)u.Attribute("password") == bsPasswd))
                throw new COMException(string.Format("Login to the vault '{0}' failed for the user '{1}'.", bsVaultName, bsUserName));
            var folder = Path.Combine(settingsFolder, (string)view.Attribute("folder"));
            if (!Directory.Exists(folder))
                throw new COMException(string.Format("The vault folder '{0}' does not exist.", folder));

            mVaultName = (string)view.Attribute("name");
            mFolder = Path.GetFullPath(folder);
            User = bsUserName;
            LoadState();
        }

        public IEdmFolder5 RootFolder
        {
            get
            {
                if (!IsLoggedIn)
                    throw new COMException("Not logged in to the vault.");
                LoadState();
                return new LocalFolder(this, string.Empty);
            }
        }

        internal string Name { get { return mVaultName; } }

        internal string FullPath(string relativePath)
        {
            return relativePath.Length == 0 ? mFolder : Path.Combine(mFolder, relativePath);
        }

        /// <summary>Vault-relative path of a full path, or null when it lies outside the vault.</summary>
        internal string RelativePath(string fullPath)
        {
            fullPath = Path.GetFullPath(fullPath);
            if (fullPath == mFolder)
                return string.Empty;
            return fullPath.StartsWith(mFolder + Path.DirectorySeparatorChar) ? fullPath.Substring(mFolder.Length + 1) : null;
        }

        internal void LoadState()
        {
            var path = Path.Combine(mFolder, StateFileName);
            mState = System.IO.File.Exists(path) ? XElement.Load(path) : new XElement("vault", new XAttribute("next", 1));
        }

        private void SaveState()
        {
            mState.Save(Path.Combine(mFolder, StateFileName));
        }

        /// <summary>The state entry of a folder or file; a new ID is given to a path seen the first time.</summary>
        internal XElement Entry(string relativePath)
        {
            var entry = mState.Elements("item").FirstOrDefault(e => (string)e.Attribute("path") == relativePath);
            if (entry == null)
            {
                var id = (int)mState.Attribute("next");
                mState.SetAttributeValue("next", id + 1);
                entry = new XElement("item", new XAttribute("id", id), new XAttribute("path", relativePath));
                mState.Add(entry);
                SaveState();
            }
            return entry;
        }

        internal void SetLock(string relativePath, bool locked)
        {
            LoadState();
            var entry = Entry(relativePath);
            var lockedBy = (string)entry.Attribute("lockedBy");
            var lockedOn = (string)entry.Attribute("lockedOn");
            if (locked && lockedBy != null)
                throw new COMException(string.Format("The file '{0}' is already checked out by {1} on {2}.", relativePath, lockedBy, lockedOn));
            if (!locked && lockedBy == null)
                throw new COMException(string.Format("The file '{0}' is not checked out.", relativePath));
            if (!locked && (!string.Equals(lockedBy, User, StringComparison.OrdinalIgnoreCase) || !string.Equals(lockedOn, Environment.MachineName, StringComparison.OrdinalIgnoreCase)))
                throw new COMException(string.Format("The file '{0}' is checked out by {1} on {2}.", relativePath, lockedBy, lockedOn));

            entry.SetAttributeValue("lockedBy", locked ? User : null);
            entry.SetAttributeValue("lockedOn", locked ? Environment.MachineName : null);
            entry.SetAttributeValue("lockPath", locked ? FullPath(relativePath) : null);
            SaveState();
        }

        /// <summary>The vault's documents (state file and hidden entries left out).</summary>
        internal IEnumerable<string> Entries(string relativeFolder, bool folders)
        {
            var path = FullPath(relativeFolder);
            var names = folders ? Directory.GetDirectories(path) : Directory.GetFiles(path);
            return from n in names
                   where !Path.GetFileName(n).StartsWith(".")
                   orderby n
                   select RelativePath(n);
        }

        /// <summary>
        /// The documents a document refers to, read from the SOLIDWORKS stand-in's document format
        /// (stubs/SolidWorks/Application/StandInDocument.cs): the components of its configurations
        /// (<c>document/configuration/component/@path</c>) and the models a drawing shows (<c>document/reference/@path</c>);
        /// a relative path is taken from the document's folder. A file that is no XML document refers to nothing.
        /// </summary>
        internal static IEnumerable<string> References(string path)
        {
            XElement root;
            try { root = XElement.Load(path); }
            catch (Exception) { return new string[0]; }
            var folder = Path.GetDirectoryName(path);
            return (from e in root.Elements("configuration").Elements("component").Concat(root.Elements("reference"))
                    let p = (string)e.Attribute("path")
                    where !string.IsNullOrEmpty(p)
                    select Path.GetFullPath(Path.Combine(folder, p))).Distinct().ToArray();
        }
    }

    /// <summary>A walk position over a list: GetNext... hands out the items in turn and fails past the end.</summary>
    internal class LocalPosition : IEdmPos5
    {
        private readonly object[] mItems;
        private int mIndex;

        /// <summary>
        /// An empty list gives null here rather than a position object. PDM returns a position
        /// whose IsNull is true, so a caller of this code must test for null.
        /// </summary>
        internal static LocalPosition Over(IEnumerable<object> items)
        {
            var array = items.ToArray();
            return array.Length == 0 ? null : new LocalPosition(array);
        }

        private LocalPosition(object[] items)
        {
            mItems = items;
        }

        internal static T Next<T>(IEdmPos5 position)
        {
            var pos = (LocalPosition)position;
            if (pos.mIndex >= pos.mItems.Length)
                throw new COMException("The end of the list has been reached.");
            return (T)pos.mItems[pos.mIndex++];
        }
    }

    internal class LocalUser : IEdmUser5
    {
        public string Name { get; set; }
    }

    internal class LocalFolder : IEdmFolder5
    {
        private readonly LocalVault mVault;
        private readonly string mPath;

        internal LocalFolder(LocalVault vault, string relativePath)
        {
            mVault = vault;
            mPath = relativePath;
        }

        public int ID { get { return (int)mVault.Entry(mPath).Attribute("id"); } }
        public string Name { get { return mPath.Length == 0 ? mVault.Name : Path.GetFileName(mPath); } }
        public string LocalPath { get { return mVault.FullPath(mPath); } }

        public IEdmPos5 GetFirstSubFolderPosition()
        {
            return LocalPosition.Over(from p in mVault.Entries(mPath, true) select (object)new LocalFolder(mVault, p));
        }

        public IEdmFolder5 GetNextSubFolder(IEdmPos5 poPos)
        {
            return LocalPosition.Next<IEdmFolder5>(poPos);
        }

        public IEdmPos5 GetFirstFilePosition()
        {
            return LocalPosition.Over(from p in mVault.Entries(mPath, false) select (object)new LocalFile(mVault, p));
        }

        public IEdmFile5 GetNextFile(IEdmPos5 poPos)
        {
            return LocalPosition.Next<IEdmFile5>(poPos);
        }
    }

    internal class LocalFile : IEdmFile5
    {
        private readonly LocalVault mVault;
        private readonly string mPath;

        internal LocalFile(LocalVault vault, string relativePath)
        {
            mVault = vault;
            mPath = relativePath;
        }

        private string Lock(string name)
        {
            return (string)mVault.Entry(mPath).Attribute(name);
        }

        public int ID { get { return (int)mVault.Entry(mPath).Attribute("id"); } }
        public string Name { get { return Path.GetFileName(mPath); } }
        public bool IsLocked { get { return Lock("lockedBy") != null; } }
        public string LockedOnComputer { get { return Lock("lockedOn") ?? string.Empty; } }
        public IEdmUser5 LockedByUser { get { return IsLocked ? new LocalUser { Name = Lock("lockedBy") } : null; } }
        public string LockPath { get { return Lock("lockPath") ?? string.Empty; } }

        /// <summary>
        /// Only the user, computer and path are recorded in the state file. hParentWnd and
        /// lEdmLockFlags are ignored and no file is fetched, whereas PDM checks the file out and
        /// copies its latest version to the local cache.
        /// </summary>
        public void LockFile(int lParentFolderID, int hParentWnd, int lEdmLockFlags)
        {
            if (lParentFolderID != new LocalFolder(mVault, Path.GetDirectoryName(mPath)).ID)
                throw new COMException(string.Format("The folder {0} does not hold the file '{1}'.", lParentFolderID, mPath));
            mVault.SetLock(mPath, true);
        }

        /// <summary>
        /// Only the lock record is cleared. The comment, window, flags and callback are ignored and
        /// no version is made, whereas PDM checks the file in as a new version carrying the
        /// comment.
        /// </summary>
        public void UnlockFile(int hParentWnd, string bsComment, int lEdmUnlockFlags, object poIEdmRefCallback)
        {
            mVault.SetLock(mPath, false);
        }

        /// <summary>
        /// lParentFolderID and lVersion are ignored and the tree is always read from the file as it
        /// is now, whereas PDM gives the references of the requested version.
        /// </summary>
        public IEdmReference5 GetReferenceTree(int lParentFolderID, int lVersion)
        {
            return new LocalReference(mVault, mVault.FullPath(mPath));
        }
    }

    /// <summary>A node of a reference tree: a document, its children (what it refers to) and parents (vault documents referring to it).</summary>
    internal class LocalReference : IEdmReference5
    {
        private readonly LocalVault mVault;
        private readonly string mFullPath;

        internal LocalReference(LocalVault vault, string fullPath)
        {
            mVault = vault;
            mFullPath = fullPath;
        }

        public string Name { get { return Path.GetFileName(mFullPath); } }

        public IEdmFile5 File
        {
            get
            {
                var path = mVault.RelativePath(mFullPath);
                return path != null && System.IO.File.Exists(mFullPath) ? new LocalFile(mVault, path) : null;
            }
        }

        public string LockPath
        {
            get
            {
                if (!System.IO.File.Exists(mFullPath))
                    throw new COMException(string.Format("The file '{0}' is missing.", mFullPath));
                var file = File;
                return file == null ? string.Empty : file.LockPath;
            }
        }

        public IEdmPos5 GetFirstChildPosition(ref string pbsProjectName, bool bIsTopParent, bool bPermitReadLocal, int lVersion = 0)
        {
            return LocalPosition.Over(from p in LocalVault.References(mFullPath) select (object)new LocalReference(mVault, p));
        }

        public IEdmReference5 GetNextChild(IEdmPos5 poPos)
        {
            return LocalPosition.Next<IEdmReference5>(poPos);
        }

        /// <summary>
        /// Both version arguments are ignored. Parents are found by reading every non-hidden file
        /// under the vault folder and keeping those whose references include this document.
        /// </summary>
        public IEdmPos5 GetFirstParentPosition(int lVersionOrZero, bool bGetAllParentVersions)
        {
            var root = mVault.FullPath(string.Empty);
            return LocalPosition.Over(from p in Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                                      where !(Path.DirectorySeparatorChar + mVault.RelativePath(p)).Contains(Path.DirectorySeparatorChar + ".")
                                            && LocalVault.References(p).Contains(mFullPath)
                                      orderby p
                                      select (object)new LocalReference(mVault, p));
        }

        public IEdmReference5 GetNextParent(IEdmPos5 poPos)
        {
            return LocalPosition.Next<IEdmReference5>(poPos);
        }
    }
}
