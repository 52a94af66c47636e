using System;
using System.Collections.Generic;
using BatchProcess.Core.Project;
using BatchProcess.Jobs;
using BatchProcess.Core.Jobs;

namespace BatchProcess.Core.DataStore
{
    /// <summary>
    /// Defines a common interface for managing a data store, such as SQL, or others
    /// for the purpose of saving jobs, and retrieving stored jobs
    /// </summary>
    public interface IDataStoreManager
    {
        #region Project

        /// <summary>
        /// Gets a list of saved projects, with their description
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> GetProjectNamesAndDescriptions();

        /// <summary>
        /// Gets a list of saved projects, with their description
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> GetJobStoreNamesAndDescriptions();

        /// <summary>
        /// Saves a project
        /// </summary>
        /// <param name="projectStore">The project object to save</param>
        void SaveProject(ProjectStore projectStore);

        /// <summary>
        /// Loads a project by name
        /// </summary>
        /// <param name="id">The GUID of the project</param>
        /// <returns>The project object</returns>
        ProjectStore LoadProject(Guid projectId, bool interactive);

        /// <summary>
        /// Deletes a project by name
        /// </summary>
        /// <param name="projectName">The name of the project to delete</param>
        void DeleteProject(string projectName);

        /// <summary>
        /// Gets the project id by project name
        /// </summary>
        /// <param name="projectName">The project name</param>
        /// <returns>The project id as GUID or null if not found</returns>
        Guid? ProjectIdFromName(string projectName);

        /// <summary>
        /// Gets the jobstore id by jobstore name
        /// </summary>
        /// <param name="jobStoreName">The jobstore name</param>
        /// <returns>The jobstore id as GUID or null if not found</returns>
        Guid? JobStoreIdFromName(string jobStoreName);

        #endregion

        #region Jobs

        #region Common

        /// <summary>
        /// Gets all job items by the given type
        /// </summary>
        /// <param name="type">The type of jobs to obtain</param>
        /// <returns>The job items and type info</returns>
        JobItem[] GetJobsByType(string type);

        /// <summary>
        /// Retrieves the specified job by its ID
        /// </summary>
        /// <param name="jobID">The ID of the job</param>
        /// <returns>The job item</returns>
        JobItem GetJobItem(Guid jobID);

        /// <summary>
        /// Checks if a job name exists of the given type
        /// </summary>
        /// <param name="type">The type of jobs to check for duplicates against</param>
        /// <param name="name">The name of the potential duplicate</param>
        /// <returns>True if jobs with the name already exists, false otherwise</returns>
        bool JobNameExists(string type, string name);

        #endregion

        #region Print Jobs

        /// <summary>
        /// Gets a list of printer profiles
        /// </summary>
        /// <returns></returns>
        PrinterProfile[] LoadPrinterProfiles();

        #endregion

        #region Custom Property Jobs

        /// <summary>
        /// Gets a list of custom property rules
        /// </summary>
        /// <returns></returns>
        CustomPropertyRule[] GetCustomPropertyRules();

        /// <summary>
        /// Saves the custom property rules
        /// </summary>
        /// <param name="customPropertyRule">The property rules to save</param>
        void SaveCustomPropertyRules(CustomPropertyRule[] customPropertyRule);

        #endregion

        #region Replace Template Jobs

        /// <summary>
        /// Gets a list of drawing template paths
        /// </summary>
        /// <returns></returns>
        DrawingTemplateItem[] GetDrawingTemplates();

        /// <summary>
        /// Checks if the given drawing template path exists
        /// </summary>
        /// <param name="path">The drawing template path to check</param>
        /// <returns></returns>
        bool DrawingTemplateExists(string location);

        /// <summary>
        /// Adds the given drawing template path to the database
        /// </summary>
        /// <param name="path">The full path to the template drawing</param>
        /// <returns></returns>
        bool AddDrawingTemplate(string location);

        /// <summary>
        /// Saves the given training file with the ID given
        /// </summary>
        /// <param name="id"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        bool AddDrawingTemplate(Guid id, string location);

        #endregion

        #region Macro Jobs

        /// <summary>
        /// Returns a list of unique macro groups used
        /// </summary>
        /// <returns>A list of all the unique macro groups</returns>
        String[] GetMacroGroups();

        #endregion

        #endregion

        #region Printer Profiles

        /// <summary>
        /// Saves the defualt PDF printer
        /// </summary>
        void EnsureDefaultPrinterProfile();

        /// <summary>
        /// Adds the given printer profile to the storage
        /// </summary>
        /// <param name="printerProfile">The printer profile to add</param>
        /// <returns>true if added, false otherwise</returns>
        bool AddPrinterProfile(PrinterProfile printerProfile);

        /// <summary>
        /// Deletes the given printer profile by name
        /// </summary>
        /// <param name="printerProfileName"></param>
        void DeletePrinterProfile(string printerProfileName);

        /// <summary>
        /// Checks to see whether a printer profile by the given name exists
        /// </summary>
        /// <param name="name">The name of the printer profile to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool PrinterProfileNameExists(Guid ownID, string name);

        /// <summary>
        /// Updates the given printer profile
        /// </summary>
        /// <param name="profile"></param>
        void UpdatePrinterProfile(PrinterProfile profile);

        #endregion

        #region Job Types

        #region Print Jobs

        /// <summary>
        /// Deletes the given print job item
        /// </summary>
        /// <param name="item"></param>
        void DeletePrintJobItem(string name);

        /// <summary>
        /// Updates the given print job item
        /// </summary>
        /// <param name="item"></param>
        void UpdatePrintJobItem(PrintItem item);

        /// <summary>
        /// Adds the given print job item
        /// </summary>
        /// <param name="item">The job item to add</param>
        /// <returns>True if added, false otherwise</returns>
        bool AddPrintJobItem(PrintItem item);

        #endregion

        #region Save Model As Jobs

        /// <summary>
        /// Deletes the given save model job item
        /// </summary>
        /// <param name="item"></param>
        void DeleteSaveModelJobItem(string name);

        /// <summary>
        /// Updates the given save model job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateSaveModelJobItem(SaveModelAsItem item);

        /// <summary>
        /// Adds the given save model job item
        /// </summary>
        /// <param name="item">The job item to add</param>
        /// <returns>True if added, false otherwise</returns>
        bool AddSaveModelJobItem(SaveModelAsItem item);

        #endregion

        #region Save Drawing As Jobs

        /// <summary>
        /// Deletes the given save model job item
        /// </summary>
        /// <param name="item"></param>
        void DeleteSaveDrawingJobItem(string name);

        /// <summary>
        /// Updates the given save model job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateSaveDrawingJobItem(SaveDrawingAsItem item);

        /// <summary>
        /// Adds the given save model job item
        /// </summary>
        /// <param name="item">The job item to add</param>
        /// <returns>True if added, false otherwise</returns>
        bool AddSaveDrawingJobItem(SaveDrawingAsItem item);

        #endregion

        #region Run Macro Jobs

        /// <summary>
        /// Deletes the given print job item
        /// </summary>
        /// <param name="item"></param>
        void DeleteRunMacroJobItem(string name);

        /// <summary>
        /// Updates the given print job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateMacroJobItem(RunMacroItem item);

        /// <summary>
        /// Adds the given print job item
        /// </summary>
        /// <param name="item">The job item to add</param>
        /// <returns>True if added, false otherwise</returns>
        bool AddRunMacroJobItem(RunMacroItem item);

        #endregion

        #region Replace Template Jobs

        /// <summary>
        /// Deletes the given Replace Template job item
        /// </summary>
        /// <param name="item"></param>
        void DeleteReplaceTemplateJobItem(string name);

        /// <summary>
        /// Updates the given Replace Template job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateReplaceTemplateJobItem(ReplaceTemplateItem item);

        /// <summary>
        /// Adds the given Replace Template job item
        /// </summary>
        /// <param name="item">The job item to add</param>
        /// <returns>True if added, false otherwise</returns>
        bool AddReplaceTemplateJobItem(ReplaceTemplateItem item);

        #endregion

        #region Custom Property Jobs

        /// <summary>
        /// Deletes the given custom props job item
        /// </summary>
        /// <param name="item"></param>
        void DeleteCustomPropertiesJobItem(string name);

        /// <summary>
        /// Updates the given custom props job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateCustomPropertiesJobItem(CustomPropertyItem item);

        /// <summary>
        /// Adds the given custom props job item
        /// </summary>
        /// <param name="item">The job item to add</param>
        /// <returns>True if added, false otherwise</returns>
        bool AddCustomPropertiesJobItem(CustomPropertyItem item);

        #endregion

        #endregion

        #region Job Getters

        /// <summary>
        /// Converts and returns the given job item to a custom property job item
        /// </summary>
        /// <param name="jobItem">The generic job item base class</param>
        /// <returns>The converted custom property item</returns>
        CustomPropertyItem GetCustomPropertyJobItem(JobItem jobItem);

        /// <summary>
        /// Converts and returns the given job item to a print job item
        /// </summary>
        /// <param name="jobItem">The generic job item base class</param>
        /// <returns>The converted print item</returns>
        PrintItem GetPrintJobItem(JobItem jobItem);

        /// <summary>
        /// Converts and returns the given job item to a replace template job item
        /// </summary>
        /// <param name="jobItem">The generic job item base class</param>
        /// <returns>The converted replace template item</returns>
        ReplaceTemplateItem GetReplaceTemplateJobItem(JobItem jobItem);


        /// <summary>
        /// Converts and returns the given job item to a run macro job item
        /// </summary>
        /// <param name="jobItem">The generic job item base class</param>
        /// <returns>The converted run macro item</returns>
        RunMacroItem GetMacroJobItem(JobItem jobItem);

        /// <summary>
        /// Converts and returns the given job item to a save drawing job item
        /// </summary>
        /// <param name="jobItem">The generic job item base class</param>
        /// <returns>The converted save drawing job item</returns>
        SaveDrawingAsItem GetSaveDrawingJobItem(JobItem jobItem);

        /// <summary>
        /// Converts and returns the given job item to a save model job item
        /// </summary>
        /// <param name="jobItem">The generic job item base class</param>
        /// <returns>The converted save model job item</returns>
        SaveModelAsItem GetSaveModelJobItem(JobItem jobItem);

        /// <summary>
        /// Gets the custom property rule with the given ID
        /// </summary>
        /// <param name="ruleID">The ID o fthe custom property rule</param>
        /// <returns></returns>
        CustomPropertyRule GetCustomPropertyRule(Guid ruleID);

        #endregion

        /// <summary>
        /// Deletes the specfied job
        /// </summary>
        /// <param name="jobID"></param>
        void DeleteJob(Guid jobID);

        /// <summary>
        /// Gets the specified print profile
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        PrinterProfile GetPrintProfile(Guid profileID);

        /// <summary>
        /// Deletes the specified drawing template item
        /// </summary>
        /// <param name="path"></param>
        void DeleteDrawingTemplateItem(string path);

        /// <summary>
        /// Saves the given job store containing a list of jobs
        /// </summary>
        /// <param name="jobStore"></param>
        void SaveJobStore(JobStore jobStore);

        /// <summary>
        /// Loads the specficied jobstore by ID
        /// </summary>
        /// <param name="jobStoreID"></param>
        /// <returns></returns>
        JobStore LoadJobStore(Guid jobStoreID);

        /// <summary>
        /// Deletes the jobstore by the given name
        /// </summary>
        /// <param name="jobStoreName"></param>
        void DeleteJobStore(string jobStoreName);

        /// <summary>
        /// Gets all the specific job types from the given job items
        /// </summary>
        /// <param name="jobItems"></param>
        /// <returns></returns>
        object[] GetSpecificJobs(JobItem[] jobItems);

        /// <summary>
        /// Checks to see whether a printer profile with the given id exists
        /// </summary>
        /// <param name="guid">The id of the printer profile to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool PrinterProfileIDExists(Guid guid);

        /// <summary>
        /// Checks to see whether a custom property rule by the given name exists
        /// </summary>
        /// <param name="name">The name of the custom property rule to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool CustomPropertyRuleNameExists(string name);

        /// <summary>
        /// Checks to see whether a custom property rule by the given ID exists
        /// </summary>
        /// <param name="guid">The ID of the custom property rule to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool CustomPropertyRuleIDExists(Guid guid);

        /// <summary>
        /// Checks to see whether a drawing template by the given ID exists
        /// </summary>
        /// <param name="guid">The GUID of the drawing template to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool DrawingTemplateIDExists(Guid guid);

        /// <summary>
        /// Checks to see whether a drawing template by the given name exists
        /// </summary>
        /// <param name="name">The name of the drawing template to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool DrawingTemplateNameExists(string name);

        /// <summary>
        /// Checks to see whether a printer profile by the given ID exists
        /// </summary>
        /// <param name="guid">The ID of the printer profile to check for</param>
        /// <returns>True if it exists, false otherwise</returns>
        bool JobIDExists(Guid guid);

        /// <summary>
        /// Checks if a job name exists of the given type
        /// </summary>
        /// <param name="type">The type of jobs to check for duplicates against</param>
        /// <param name="name">The name of the potential duplicate</param>
        /// <returns>True if jobs with the name already exists, false otherwise</returns>
        bool JobNameExists(JobType type, string name);

        /// <summary>
        /// Gets the specified drawing template by ID
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        DrawingTemplateItem GetDrawingTemplate(Guid guid);

        /// <summary>
        /// Adds the given custom property rule to the database
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool AddCustomPropertyRule(CustomPropertyRule item);

        /// <summary>
        /// Deletes the custom property rule by the given ID from the database
        /// </summary>
        /// <param name="id"></param>
        void DeleteCustomPropertyRule(Guid id);

        /// <summary>
        /// Deletes the given drawing template from the database
        /// </summary>
        /// <param name="guid"></param>
        void DeleteDrawingTemplateItem(Guid guid);

        /// <summary>
        /// Returns all run macro job items
        /// </summary>
        /// <returns></returns>
        RunMacroItem[] GetAllMacroJobItems();

        /// <summary>
        /// Returns information about the import job item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        ImportFileItem GetImportFileJobItem(JobItem item);

        /// <summary>
        /// Deletes the given import file job item
        /// </summary>
        /// <param name="name"></param>
        void DeleteImportFileJobItem(string name);

        /// <summary>
        /// Updates the given import file job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateImportFileJobItem(ImportFileItem item);

        /// <summary>
        /// Adds the given import file job item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool AddImportFileJobItem(ImportFileItem item);

        /// <summary>
        /// Returns information about the File Info job item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        FileInfoItem GetFileInfoJobItem(JobItem item);

        /// <summary>
        /// Deletes the given File Info file job item
        /// </summary>
        /// <param name="name"></param>
        void DeleteFileInfoJobItem(string name);

        /// <summary>
        /// Updates the given File Info file job item
        /// </summary>
        /// <param name="item"></param>
        void UpdateFileInfoJobItem(FileInfoItem item);

        /// <summary>
        /// Adds the given File Info file job item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool AddFileInfoJobItem(FileInfoItem item);
    }
}
