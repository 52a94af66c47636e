using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BatchProcess.Core;
using BatchProcess.Core.DataStore;
using BatchProcess.Core.PDM;
using BatchProcess.Core.Support;
using EdmLib;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace BatchProcess.Tests
{
    /// <summary>PDM through PDMVaultInformation on a stand-in vault laid out in a temp folder.</summary>
    public class PdmTests : IDisposable
    {
        private class Pane : IBatchProcessTaskpane
        {
            public int PDMUIUpdates;
            public void Connect(IBatchProcessAddin instance, TaskpaneView taskpaneView) { }
            public void Disconnect() { }
            public void OnException(string source, Exception ex) { throw ex; }
            public SettingsStore SettingsStore { get; set; }
            public void UpdatePDMUI() { PDMUIUpdates++; }
            public int UIHandle { get { return 0; } }
        }

        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "pdm" + Guid.NewGuid().ToString("N"));
        private readonly Pane mPane = new Pane();
        private readonly PDMVaultInformation mVault;

        public PdmTests()
        {
            Directory.CreateDirectory(Path.Combine(mFolder, "vault", "Parts"));
            File.WriteAllText(Path.Combine(mFolder, "vaults.xml"),
                "<vaults><vault name='Eng' folder='vault'><user name='admin' password='pw' /></vault></vaults>");
            File.WriteAllText(Path.Combine(mFolder, "vault", "top.sldasm"), "<document><configuration name='Default'><component path='Parts/bolt.sldprt' /></configuration></document>");
            File.WriteAllText(Path.Combine(mFolder, "vault", "Parts", "bolt.sldprt"), "<document />");
            File.WriteAllText(Path.Combine(mFolder, "vault", "notes.txt"), "not a model");
            Environment.SetEnvironmentVariable(LocalVault.SettingsVariable, Path.Combine(mFolder, "vaults.xml"));
            mVault = new PDMVaultInformation(mPane);
        }

        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }

        /// <summary>Logs in and pumps messages until the login's callback has run.</summary>
        private void Login(string password)
        {
            var done = false;
            var watch = Stopwatch.StartNew();
            mVault.TryLogin("Eng", "admin", password, false, () => done = true);
            while (!done && watch.Elapsed.TotalSeconds < 20)
                Application.DoEvents();
            Assert.True(done);
        }

        private PDMFileInformation VaultFile(string name)
        {
            return mVault.Files.Single(f => f.EPDMFile.Name == name);
        }

        [Fact]
        public void LoginListsTheVaultAndChecksFilesOutAndIn()
        {
            Assert.Equal(new[] { "Eng" }, mVault.VaultNames());
            Login("wrong");
            Assert.Null(mVault.User);
            Assert.False(mVault.Vault.IsLoggedIn);
            Assert.Equal(0, mPane.PDMUIUpdates);

            Login("pw");
            Assert.Equal("admin", mVault.User);
            Assert.Equal(1, mPane.PDMUIUpdates);
            Assert.Equal(new[] { "bolt.sldprt", "top.sldasm" }, mVault.Files.Select(f => f.EPDMFile.Name));

            var tree = new TreeView();
            mVault.Refresh(tree);
            var vaultNode = tree.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(string.Format("Eng ({0})", Path.Combine(mFolder, "vault")), vaultNode.Text);
            Assert.Equal(new[] { "Parts (" + Path.Combine(mFolder, "vault", "Parts") + ")", "top.sldasm" }, vaultNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("SLDPRT", vaultNode.Nodes[0].Nodes[0].ImageKey);

            // Check-out locks the file for this user on this computer and gives the local path.
            var top = VaultFile("top.sldasm").EPDMFile;
            var item = new RawProjectFile(true, false, top.ID, "top.sldasm");
            var path = Path.Combine(mFolder, "vault", "top.sldasm");
            Assert.Equal(path, mVault.Checkout(item, false));
            Assert.True(item.IsPDMCheckedOut);
            Assert.Equal(path, item.Path);
            Assert.Equal("admin", top.LockedByUser.Name);
            Assert.True(PDMHelpers.IsCheckedOutBy(top, "admin"));
            Assert.False(PDMHelpers.IsCheckedOutBy(top, "other"));
            // A second check-out of one's own lock asks the vault for nothing.
            Assert.Equal(path, mVault.Checkout(item, false));

            Assert.True(mVault.Checkin(item, false));
            Assert.False(item.IsPDMCheckedOut);
            Assert.Equal("top.sldasm", item.Path);
            Assert.False(top.IsLocked);

            // The vault refuses a check-in of a file not checked out; a file not in the vault is not found.
            Exception error = null;
            Assert.False(mVault.Checkin(item, false, ref error));
            Assert.NotNull(error);
            Assert.Null(mVault.Checkout(new RawProjectFile(true, false, 999, "gone.sldprt"), false));
        }

        [Fact]
        public void LoginWithADamagedVaultListFailsAndStillCallsBack()
        {
            File.WriteAllText(Path.Combine(mFolder, "vaults.xml"), "<vaults>");
            Login("pw");
            Assert.Null(mVault.User);
            Assert.Equal(0, mPane.PDMUIUpdates);
        }

        [Fact]
        public void SavedProjectKeepsItsVaultFiles()
        {
            Login("pw");
            var bolt = VaultFile("bolt.sldprt").EPDMFile;
            var top = VaultFile("top.sldasm").EPDMFile;
            var boltPath = Path.Combine(mFolder, "vault", "Parts", "bolt.sldprt");
            var local = Path.Combine(mFolder, "local.sldprt");
            mPane.SettingsStore = new SettingsStore { StoreManager_StoreLocation = string.Empty, General_DefaultStoreLocation = Path.Combine(mFolder, "store.bst") };
            var vault = mVault;
            var store = new LocalDataStoreManager(mPane, ref vault);

            var project = new ProjectStore(Guid.NewGuid(), "P", "vault files", ref vault);
            var boltItem = new ProjectStoreFile(true, false, bolt.ID, "bolt.sldprt");
            Assert.Equal(boltPath, mVault.Checkout(boltItem, false));
            project.ProjectFiles.Add(boltItem);
            project.ProjectFiles.Add(new ProjectStoreFile(true, false, top.ID, "top.sldasm"));
            project.ProjectFiles.Add(new ProjectStoreFile(true, false, 999, "gone.sldprt"));
            project.ProjectFiles.Add(new ProjectStoreFile(local));
            store.SaveProject(project);

            // The checked-out file comes back at its lock path, the other at its name, the one no longer in the vault not at all.
            var loaded = store.LoadProject(project.ProjectID, false);
            Assert.Equal(new[] { "False False 0 " + local, "True False " + top.ID + " top.sldasm", "True True " + bolt.ID + " " + boltPath },
                loaded.ProjectFiles.Select(f => f.IsPDM + " " + f.IsPDMCheckedOut + " " + f.PDMFileID + " " + f.Path).OrderBy(f => f));
        }

        [Fact]
        public void ReferencesListChildrenAndParents()
        {
            Login("pw");
            var top = VaultFile("top.sldasm");
            top.CalculateReferences();
            Assert.Contains("Child bolt.sldprt", top.EPDMReferences.Select(r => r.Type + " " + r.EPDMReference.Name));

            var bolt = VaultFile("bolt.sldprt");
            bolt.CalculateReferences();
            Assert.Equal(new[] { "Parent top.sldasm" }, bolt.EPDMReferences.Select(r => r.Type + " " + r.EPDMReference.Name));
        }
    }
}
