/*
 * Holds the connection to one vault and a cache of its project files, and uses that cache for
 * checkout, check-in and lock-state resync. TryLogin runs the login on a BackgroundWorker. On
 * success the completion handler stores the user, fills the cache through Refresh and updates the
 * taskpane. Refresh walks folders depth-first and can also build a TreeView. Checkout, Checkin and
 * ResyncPDMInformation all look files up by ID in that cache, so they find nothing until a Refresh
 * has run. They then write the result back to the RawProjectFile through UpdateLockState.
 */
using EdmLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using BatchProcess.Support;
using System.Windows.Forms;

namespace BatchProcess.Core.PDM
{
    public class PDMVaultInformation
    {
        /// <summary>
        /// Replaced on every login attempt, and shown to callers only through the narrower
        /// IEdmVault5 interface.
        /// </summary>
        private IEdmVault8 mVault = null;
        public IEdmVault5 Vault { get { return mVault; } }

        private readonly IBatchProcessTaskpane mUIService;
        private String mUser;
        public String User { get { return mUser; } }

        private readonly List<PDMFileInformation> mVaultFiles = new List<PDMFileInformation>();
        public List<PDMFileInformation> Files { get { return mVaultFiles; } }

        /// <summary>
        /// Window handle of the taskpane, given to the lock and unlock calls as their parent
        /// window.
        /// </summary>
        private readonly int mParentHandle;

        public PDMVaultInformation(IBatchProcessTaskpane uiService)
        {
            try
            {
                mUIService = uiService;
                mParentHandle = mUIService.UIHandle;

                // Where COM creation fails (no vault client, or Mono), the stand-in vault is used.
                mVault = (IEdmVault8)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("AE784C6C-0155-11D3-B24B-0000F879F93B")));
            }
            catch { mVault = new LocalVault(); }
        }

        /// <summary>
        /// The arguments are packed into an array whose order Worker_DoWork reads back by index.
        /// Each call makes a new worker, and its handlers are attached before it starts.
        /// </summary>
        public void TryLogin(string vault, string username, string password, bool interactive, Action callback)
        {
            var worker = new BackgroundWorker();
            worker.RunWorkerCompleted += TryLoginComplete;
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerAsync(new object[] { vault, username, password, interactive, callback });
        }

        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var args = (object[])e.Argument;

            String vaultName = (String)args[0];
            String username = (String)args[1];
            String password = (String)args[2];
            Boolean interactive = (Boolean)args[3];
            var callback = (Action)args[4];

            try
            {
                // A fresh vault object is created for every login attempt. If COM creation fails,
                // the stand-in vault is used.
                mVault = null;
                mVault = (IEdmVault8)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("AE784C6C-0155-11D3-B24B-0000F879F93B")));
            }
            catch { mVault = new LocalVault(); }

            try
            {
                mVault.Login(username, password, vaultName);
                // TryLoginComplete reads this array by index: user, error, interactive flag,
                // callback.
                e.Result = new object[] { username, null, interactive, callback };
            }
            catch (System.Exception ex)
            {
                e.Result = new object[] { username, ex, interactive, callback };
            }
        }

        public void TryLoginComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            var args = (object[])e.Result;

            String username = (String)args[0];
            var ex = (System.Exception)args[1];
            Boolean interactive = (Boolean)args[2];
            var callback = (Action)args[3];

            // On failure the previous user and file cache stay as they were, and the callback
            // still runs below.
            if (ex != null)
            {
                if (interactive)
                    MessageBox.Show(ex.Message, LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            else
            {
                mUser = username;
                // The file list is read at login, so that stored projects and check-outs find their
                // vault files by ID.
                Refresh();
                // The taskpane is updated only after Refresh has filled the cache.
                mUIService.UpdatePDMUI();
            }

            if (callback != null)
                callback();
        }

        public PDMFileInformation FileFromID(Int32 ID)
        {
            // Linear search that returns the first match, or null when the ID isn't cached.
            return (from f in mVaultFiles where f.EPDMFile.ID == ID select f).FirstOrDefault();
        }

        /// <summary>
        /// Same as the full overload, but any error is dropped.
        /// </summary>
        public String Checkout(RawProjectFile storeFile, Boolean interactive)
        {
            System.Exception ex = null;
            return Checkout(storeFile, interactive, ref ex);
        }

        /// <summary>
        /// Returns the local lock path on success and null when the file isn't cached or the lock
        /// fails. The exception is set only for a COMException from LockFile.
        /// </summary>
        public String Checkout(RawProjectFile storeFile, Boolean interactive, ref System.Exception exception)
        {
            var pdmID = storeFile.PDMFileID;
            var fileName = storeFile.Name;

            var info = FileFromID(pdmID);

            if (info == null)
            {
                if (interactive)
                    MessageBox.Show(string.Format(LocalizedResources.PDMFileNotInVault, fileName, pdmID), LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return null;
            }

            // A file already locked by this user on this machine is not locked again; its state is
            // only recorded. This is the same test as PDMHelpers.IsCheckedOutBy, but without its
            // empty-path rule.
            if (info.EPDMFile.IsLocked
                && string.Equals(info.EPDMFile.LockedOnComputer, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(info.EPDMFile.LockedByUser.Name, mUser, StringComparison.InvariantCultureIgnoreCase))
            {
                storeFile.UpdateLockState(true, info.SafeLockPath);

                // Returns whatever SafeLockPath reads, so the result is null if that read throws
                // even though the lock took.
                return info.SafeLockPath;
            }

            try
            {
                // Locks in the file's own parent folder, using the folder ID kept when the cache
                // was filled.
                info.EPDMFile.LockFile(info.EPDMParentFolder.ID, mParentHandle, (Int32)EdmLockFlag.EdmLock_Simple);
                storeFile.UpdateLockState(true, info.SafeLockPath);

                return info.SafeLockPath;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                exception = ex;
                if (interactive)
                    MessageBox.Show(ex.Message, LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return null;
            }
        }

        public Boolean Checkin(RawProjectFile storeFile, Boolean interactive)
        {
            System.Exception ex = null;

            return Checkin(storeFile, interactive, ref ex);
        }

        /// <summary>
        /// Returns true after a successful unlock. The cache lookup and COM failures give false,
        /// with the same error handling as Checkout.
        /// </summary>
        public Boolean Checkin(RawProjectFile storeFile, Boolean interactive, ref System.Exception exception)
        {
            var pdmID = storeFile.PDMFileID;
            var fileName = storeFile.Name;

            var info = FileFromID(pdmID);

            if (info == null)
            {
                if (interactive)
                    MessageBox.Show(string.Format(LocalizedResources.PDMFileNotInVault, fileName, pdmID), LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }

            try
            {
                info.EPDMFile.UnlockFile(mParentHandle, "BatchProcess Checkin", 0, null);
                // After check-in, the store file records the vault file's name instead of a local
                // path.
                storeFile.UpdateLockState(false, info.EPDMFile.Name);

                return true;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                exception = ex;

                if (interactive)
                    MessageBox.Show(ex.Message, LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }
        }

        public void Refresh()
        {
            Refresh(null);
        }

        public void Refresh(TreeView syncTree)
        {
            // Clearing first makes a refresh replace the cache rather than add to it.
            mVaultFiles.Clear();

            var rootFolder = mVault.RootFolder;
            TreeNode rootNode = null;
            // A null root node tells TraverseFolder that this call is the vault root.
            TraverseFolder(syncTree, ref rootNode, rootFolder);
        }

        /// <summary>
        /// When view is null, no nodes are built and currentNode stays null, so GetFiles only fills
        /// the cache. The files of a folder are read after all its subfolders, so subfolder nodes
        /// come before file nodes. Example: root with folder F and file a gives root → F (with F's
        /// files), then a.
        /// </summary>
        private void TraverseFolder(TreeView view, ref TreeNode rootNode, IEdmFolder5 folder)
        {
            if (folder == null)
                return;

            TreeNode currentNode = null;

            if (view != null)
            {
                if (rootNode == null)
                {
                    // Only the top folder gets the vault image and tag; every deeper folder gets
                    // the folder ones.
                    currentNode = view.Nodes.Add(string.Format("{0} ({1})", folder.Name, folder.LocalPath));
                    currentNode.SelectedImageKey = currentNode.ImageKey = "PDM";
                    currentNode.Tag = new PDMTag(PDMTagType.Vault);
                }
                else
                {
                    currentNode = rootNode.Nodes.Add(string.Format("{0} ({1})", folder.Name, folder.LocalPath));
                    currentNode.SelectedImageKey = currentNode.ImageKey = "Folder";
                    currentNode.Tag = new PDMTag(PDMTagType.Folder);
                }
            }

            var subFolderPosition = folder.GetFirstSubFolderPosition();
            while (subFolderPosition != null)
            {
                IEdmFolder5 subFolder = null;

                try
                {
                    subFolder = folder.GetNextSubFolder(subFolderPosition);
                }
                catch (System.Runtime.InteropServices.COMException) { break; }

                TraverseFolder(view, ref currentNode, subFolder);
            }

            GetFiles(ref currentNode, folder);
        }

        private void GetFiles(ref TreeNode rootNode, IEdmFolder5 folder)
        {
            var filePosition = folder.GetFirstFilePosition();
            while (filePosition != null)
            {
                IEdmFile5 file = null;

                try
                {
                    file = folder.GetNextFile(filePosition);
                }
                catch (System.Runtime.InteropServices.COMException) { return; }

                // Files the helper rejects are left out of the cache, so FileFromID can't find
                // them either.
                if (SolidWorksHelpers.IsValidProjectFileType(file.Name))
                {
                    var info = new PDMFileInformation(file, folder);

                    // Only a failed read, giving null, marks a file as missing; an empty lock path
                    // does not.
                    if (info.SafeLockPath == null)
                        info.IsMissing = true;

                    mVaultFiles.Add(info);

                    if (rootNode != null)
                    {
                        TreeNode node = null;

                        if(info.IsMissing)
                        {
                            // Missing files are shown in red with no image.
                            node = new TreeNode(file.Name)
                            {
                                Tag = new PDMTag(PDMTagType.MissingFile, info),
                                ImageIndex = -1,
                                SelectedImageIndex = -1,
                                ForeColor = Color.DarkRed
                            };
                        }
                        else
                        {
                            // The image key is the upper-case extension without its dot, so
                            // "part.abc" gives ".ABC" and then "ABC".
                            string imageKey = Path.GetExtension(file.Name).ToUpper().Substring(1);

                            node = new TreeNode(file.Name)
                            {
                                Tag = new PDMTag(PDMTagType.File, info),
                                ImageKey = imageKey,
                                SelectedImageKey = imageKey
                            };
                        }

                        rootNode.Nodes.Add(node);
                    }
                }
            }
        }

        public void ResyncPDMInformation(RawProjectFile file)
        {
            // Only vault files with a cached entry are resynced, and a file checked out by this user
            // only with a non-empty lock path. A null path, meaning a failed read, still goes through.
            if (!file.IsPDM) return;

            var info = this.FileFromID(file.PDMFileID);

            if (info == null)
                return;

            var pdmFile = info.EPDMFile;

            // IsCheckedOutBy is false when its own lock-path read is empty, and in that case the
            // file is recorded below as not checked out.
            var isCheckedOutByUser = PDMHelpers.IsCheckedOutBy(pdmFile, this.mUser);

            var lockPath = info.SafeLockPath;

            if (isCheckedOutByUser && lockPath == string.Empty)
                return;


            // When the file is checked out by this user, its lock path is stored. Otherwise the
            // vault file name is stored, as Checkin does.
            file.UpdateLockState(isCheckedOutByUser, isCheckedOutByUser ? lockPath : pdmFile.Name);
        }

        /// <summary>
        /// Gives an empty array when there is no vault object; otherwise it gives the vault name
        /// from each view the vault reports.
        /// </summary>
        public string[] VaultNames()
        {
            if (mVault == null)
                return new string[] { };

            EdmViewInfo[] views;
            mVault.GetVaultViews(out views, false);

            return (from f in views.OfType<EdmViewInfo>() select f.mbsVaultName).ToArray();
        }
    }
}
