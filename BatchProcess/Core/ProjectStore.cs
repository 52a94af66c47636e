/*
 * Holds one project's identity, an optional vault reference and its list of ProjectStoreFile
 * entries. The parameterless constructor gives a fresh GUID and leaves the name and description
 * null. The four-argument constructor copies all four values, and it is the only place mVault,
 * which is readonly, gets set. Clear starts a new identity but keeps the vault.
 */
using System;
using System.Collections.Generic;
using BatchProcess.Core.PDM;

namespace BatchProcess.Core
{    
    public class ProjectStore
    {
        readonly PDMVaultInformation mVault = null;
        List<ProjectStoreFile> mProjectFiles = new List<ProjectStoreFile>();

        public ProjectStore(Guid projectID, string projectName, string projectDescription, ref PDMVaultInformation vault)
        {
            mProjectID = projectID;
            mProjectName = projectName;
            mProjectDescription = projectDescription;
            mVault = vault;
        }        

        public ProjectStore()
        {
            mProjectID = Guid.NewGuid();
        }

        public void Clear()
        {
            mProjectID = System.Guid.NewGuid();
            mProjectName = string.Empty;
            mProjectDescription = string.Empty;
            // A new list replaces the old one, so a list read earlier from ProjectFiles keeps the
            // old entries and no longer belongs to this store.
            mProjectFiles = new List<ProjectStoreFile>();
        }

        Guid mProjectID;
        public Guid ProjectID
        {
            get { return mProjectID; }
            set { mProjectID = value; }
        }

        string mProjectName;
        public string ProjectName
        {
            get { return mProjectName; }
            set { mProjectName = value; }
        }

        string mProjectDescription;
        public string ProjectDescription
        {
            get { return mProjectDescription; }
            set { mProjectDescription = value; }
        }

        public List<ProjectStoreFile> ProjectFiles
        {
            get { return mProjectFiles; }
        }
    }
}
