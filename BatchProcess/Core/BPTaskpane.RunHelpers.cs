using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Net;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using BatchProcess.Core.Settings;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using BatchProcess.Support;
using BatchProcess.Jobs;
using BatchProcess.Core.Licensing;

namespace BatchProcess.Core
{
    /// <summary>
    /// Main BatchProcess task pane control
    /// </summary>
    public partial class BPTaskpane : UserControl, IBatchProcessTaskpane
    {
        #region Class Internals
        /// <summary>
        /// Copies an external file into BatchProcess's temp directory
        /// </summary>
        /// <param name="projectFile"></param>
        bool CopyExternalFileToTemp(RawProjectFile projectFile, Run.ReportWriterBase writer)
        {
            // Get the directory path
            var dir = Path.GetDirectoryName(projectFile.Path).ToUpper();

            // Check if we cached a directory for this directory already
            if (!mTempExternalFilesFolders.ContainsKey(dir))
                mTempExternalFilesFolders.Add(dir, GetNewTempExternalFileFolder());

            // Get the temp directory
            var tempDir = mTempExternalFilesFolders[dir];

            // Work out the expected external path
            var externalFilePath = Path.Combine(tempDir, Path.GetFileName(projectFile.Path));

            try
            {
                // Try copy the file
                File.Copy(projectFile.Path, externalFilePath);

                // Check if it now exist
                if (!File.Exists(externalFilePath))
                    throw new FileNotFoundException(LocalizedResources.FileCopyFailed);
            }
            catch (Exception exc)
            {
                // Store details
                writer.WriteEntry(string.Format(LocalizedResources.RptExternalFileCopyFailed, projectFile.Path, tempDir, exc.Message), Run.VerboseLevel.Error);

                // return failed
                return false;
            }

            // Return success
            projectFile.ExternalPath = externalFilePath;

            // Set as imported
            return true;
        }

        /// <summary>
        /// Attempts to clear the external file temp folder
        /// </summary>
        void ClearTempExternalFileFolder()
        {
            try
            {
                Directory.Delete(TEMP_EXTERNAL_FILE_FOLDER, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a new temporary directory for external imports
        /// </summary>
        /// <returns></returns>
        string GetNewTempExternalFileFolder()
        {
            // Work out a new temp dir path
            int i = 0;

            while (Directory.Exists(Path.Combine(TEMP_EXTERNAL_FILE_FOLDER, i.ToString())))
                i++;

            var path = Path.Combine(TEMP_EXTERNAL_FILE_FOLDER, i.ToString());

            // Create it
            Directory.CreateDirectory(path);

            return path;
        }

        void SetupSWEnvironment(bool userInteraction)
        {
            if (userInteraction)
                mInteractionSettings.RestoreInteraction(SolidWorksInstance);
            else
                mInteractionSettings.DisableInteraction(SolidWorksInstance);
        }

        /// <summary>
        /// Saves the current model to the given path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="exportData"></param>
        /// <param name="version"></param>
        /// <param name="options"></param>
        /// <param name="writer"></param>
        void SaveModelAs(string path, object exportData, int version, int options, Run.ReportWriterBase writer)
        {
            // Get the directory path
            string dirPath = Path.GetDirectoryName(path);

            // Check it exists
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            int err = 0;
            int warn = 0;

            // Attempt to export dxf files via standard means first
            if (mSWPart != null && (path.EndsWith(".dxf") || path.EndsWith(".dwg")))
            {
                if (mSWPart.ExportFlatPatternView(path, (int)swExportFlatPatternViewOptions_e.swExportFlatPatternOption_RemoveBends))
                {
                    if (writer.GetType() == typeof(Run.HtmlReportWriter))
                        writer.WriteEntry(string.Format(LocalizedResources.RptHtmlSaveModelAs, path, Path.GetFileName(path)), Run.VerboseLevel.Information);
                    else
                        writer.WriteEntry(string.Format(LocalizedResources.RptSaveModelAs, path), Run.VerboseLevel.Information);
                }
                else
                {
                    writer.WriteEntry(string.Format(LocalizedResources.RptSaveModelAsFailed, path), Run.VerboseLevel.Error);
                }

                // Reported above
                return;
            }
            else
            {
                // Save the file
                CurrentModelExtension.SaveAs(path, version, options, exportData, ref err, ref warn);

                // If it didn't work, do it the other way
                if (err != 0)
                    CurrentModel.SaveAs4(path, version, options, ref err, ref warn);
            }

            // Check
            if (err == 0)
            {
                if (writer.GetType() == typeof(Run.HtmlReportWriter))
                    writer.WriteEntry(string.Format(LocalizedResources.RptHtmlSaveModelAs, path, Path.GetFileName(path)), Run.VerboseLevel.Information);
                else
                    writer.WriteEntry(string.Format(LocalizedResources.RptSaveModelAs, path), Run.VerboseLevel.Information);
            }
            else
            {
                writer.WriteEntry(string.Format(LocalizedResources.RptSaveModelAsFailed, path, ((swFileSaveError_e)err).ToString(), ((swFileSaveWarning_e)warn).ToString()), Run.VerboseLevel.Error);
            }
        }

        /// <summary>
        /// Imports a file into a new model and extracts its child files to the
        /// project list
        /// </summary>
        void ImportItem(RawProjectFile projectFile, string destination, string arguments, bool addToFileQueue, Run.HtmlReportWriter writer, ref Queue<RawProjectFile> fileQueue)
        {
            // Get the raw path
            var path = projectFile.ExternalPath;

            // Try import it
            ModelDoc2 swModel = null;

            int err = 0;
            int warn = 0;

            try
            {
                // Clean any results left over
                ClearExternalFileTempResults(path);

                try
                {
                    swModel = SolidWorksInstance.LoadFile4(path, arguments, null, ref err);
                }
                catch
                {
                    // If this fails, it is most likely because a native file has too new a version
                    // for us to import directly, so load the full thing
                    try
                    {
                        // Attempt to load as drawing
                        var loadStatus = SolidWorksInstance.LoadFile2(path, arguments);

                        // Attempt to fetch model
                        swModel = SolidWorksInstance.ActiveDoc as ModelDoc2;
                    }
                    catch
                    {
                    }
                }

                // Check it was successful
                if (swModel == null)
                {
                    // First attempt to load the solidworks file with the correct arguments
                    try
                    {
                        // Attempt to load as drawing
                        var loadStatus = SolidWorksInstance.LoadFile2(path, arguments);

                        // Attempt to fetch model
                        swModel = SolidWorksInstance.ActiveDoc as ModelDoc2;
                    }
                    catch
                    {
                    }
                }

                // Check it was successful
                if (swModel == null)
                {
                    // Throw error
                    writer.WriteEntry(string.Format(LocalizedResources.RptImportFileFailed, path, ((swFileSaveError_e)err).ToString()), Run.VerboseLevel.Error);

                    // Remove all files
                    ClearExternalFileTempResults(path);

                    return;
                }

                // Since we are here, it seems this version has been imported correctly so we
                // need to save it in the SOLIDWORKS version

                // Work out pathname first and type
                swDocumentTypes_e modelType = (swDocumentTypes_e)swModel.GetType();

                // Initial attempt at store path
                var storePath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + SolidWorksHelpers.GetExtensionFromSolidWorksType(modelType));

                // Extract the directory path
                var dir = Path.GetDirectoryName(storePath);

                // Rebuild
                swModel.ForceRebuild3(false);

                // Save it as the appropriate version
                swModel.Extension.SaveAs(storePath, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)(swSaveAsOptions_e.swSaveAsOptions_Silent | swSaveAsOptions_e.swSaveAsOptions_SaveReferenced), null, ref err, ref warn);
                swModel = (ModelDoc2)SolidWorksInstance.ActiveDoc;

                if (err != 0)
                {
                    // Throw error
                    writer.WriteEntry(string.Format(LocalizedResources.RptImportFileSaveFailed, path, ((swFileSaveError_e)err).ToString(), ((swFileSaveWarning_e)warn).ToString()), Run.VerboseLevel.Error);

                    // Try close the new document
                    SolidWorksInstance.CloseDoc(storePath);

                    // Discard ref count of com object
                    ComObjects.Release(swModel);

                    // Remove all files
                    ClearExternalFileTempResults(path);

                    return;
                }

                // Try close the new document
                SolidWorksInstance.CloseDoc(storePath);

                // Discard ref count of com object
                ComObjects.Release(swModel);

                // Enum directory contents
                var enumFiles = LoadDirectoryFiles(Path.GetDirectoryName(path), SOLIDWORKS_EXTENSIONS);

                // Try move the files
                foreach (var refFilename in enumFiles)
                {
                    // Work out what the new location would be
                    storePath = Path.Combine(Path.GetDirectoryName(destination), Path.GetFileName(refFilename));

                    // Extract new dir, if it does not exist, create it
                    dir = Path.GetDirectoryName(storePath);

                    if (!string.IsNullOrWhiteSpace(dir) && !Directory.Exists(dir))
                        Directory.CreateDirectory(dir);

                    // Try move the file
                    try
                    {
                        // move it
                        File.Move(refFilename, storePath);

                        // Write entry
                        writer.WriteEntry(string.Format(LocalizedResources.RptImportFileSucceed, refFilename, dir), Run.VerboseLevel.Information);

                        // If we should, add it to the file queue
                        if (addToFileQueue)
                        {
                            fileQueue.Enqueue(new RawProjectFile(false, false, 0, storePath));

                            // Write entry
                            writer.WriteEntry(string.Format(LocalizedResources.RptImportFileAddedToList, storePath), Run.VerboseLevel.Information);
                        }
                    }
                    catch (Exception exc)
                    {
                        writer.WriteEntry(string.Format(LocalizedResources.RptImportFileMoveFailed, refFilename, dir, exc.Message), Run.VerboseLevel.Warning);
                    }
                }
            }
            catch (Exception exc)
            {
                // Throw error
                writer.WriteEntry(string.Format(LocalizedResources.RptImportFileFailed, path, exc.ToString()), Run.VerboseLevel.Error);

                // Remove all files
                ClearExternalFileTempResults(path);

                return;
            }

            // Clean any results left over
            ClearExternalFileTempResults(path);

            // Log
            writer.WriteEntry(string.Format(LocalizedResources.RptImportFileDone, projectFile.Path), Run.VerboseLevel.Information);
        }

        /// <summary>
        /// Cleans up private SOLIDWORKS files in the external folder path
        /// </summary>
        /// <param name="tempExternalPath"></param>
        void ClearExternalFileTempResults(string tempExternalPath)
        {
            // Get the directory
            string dir = Path.GetDirectoryName(tempExternalPath);

            // Try delete all files we may have created as a result of import
            var enumFiles = LoadDirectoryFiles(dir, SOLIDWORKS_EXTENSIONS);

            foreach (var localref in enumFiles)
            {
                try
                {
                    File.Delete(localref);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Performs a custom property rule
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="configuration"></param>
        void DoCustomPropertyRule(CustomPropertyRule rule, string configuration, Run.ReportWriterBase writer)
        {
            bool hasConfig = configuration.Trim() != string.Empty;
            CustomPropertyManager copyFromManager = null;

            if (rule.Action == CustomPropertyAction.Copy)
                copyFromManager = CurrentModelExtension.get_CustomPropertyManager(rule.CopyFromConfiguration);

            var manager = CurrentModelExtension.get_CustomPropertyManager(configuration);
            var existingManagerProperties = ((string[])manager.GetNames());

            List<string> managerProperties = new List<string>();

            if (existingManagerProperties != null)
                managerProperties.AddRange(existingManagerProperties);

            var value = EvaluateCustomPropertyRuleValue(copyFromManager ?? manager, rule, configuration);

            // Handle rule
            switch (rule.Action)
            {
                case CustomPropertyAction.Add:
                    {
                        if (writer != null)
                        {
                            if (hasConfig)
                                writer.WriteEntry(string.Format(LocalizedResources.RptAddingConfigProperty, rule.FieldName, value, configuration), Run.VerboseLevel.Information);
                            else
                                writer.WriteEntry(string.Format(LocalizedResources.RptAddingCustomProperty, rule.FieldName, value), Run.VerboseLevel.Information);
                        }

                        // If it exists, remove it
                        manager.Delete(rule.FieldName);

                        manager.Add2(rule.FieldName, (int)rule.PropertyType, value);
                    }
                    break;
                case CustomPropertyAction.Delete:
                    {
                        if (writer != null)
                        {
                            if (hasConfig)
                                writer.WriteEntry(string.Format(LocalizedResources.RptDeletingConfigProperty, rule.FieldName, configuration), Run.VerboseLevel.Information);
                            else
                                writer.WriteEntry(string.Format(LocalizedResources.RptDeletingCustomProperty, rule.FieldName), Run.VerboseLevel.Information);
                        }

                        manager.Delete(rule.FieldName);
                    }
                    break;
                case CustomPropertyAction.Clear:
                    {
                        foreach (var property in managerProperties)
                        {
                            if (writer != null)
                            {
                                if (hasConfig)
                                    writer.WriteEntry(string.Format(LocalizedResources.RptDeletingConfigProperty, property, configuration), Run.VerboseLevel.Information);
                                else
                                    writer.WriteEntry(string.Format(LocalizedResources.RptDeletingCustomProperty, property), Run.VerboseLevel.Information);
                            }

                            manager.Delete(property);
                        }
                    }
                    break;
                case CustomPropertyAction.Update:
                    {
                        // If the item does not exist it cannot be updated
                        if (!managerProperties.Exists((n) => string.Equals(n, rule.FieldName, StringComparison.InvariantCultureIgnoreCase)))
                            break;

                        // Check if the value is to be updated to a new name
                        if (rule.NewFieldName.Trim() != string.Empty)
                        {
                            if (writer != null)
                            {
                                if (hasConfig)
                                    writer.WriteEntry(string.Format(LocalizedResources.RptUpdatingConfigPropertyNewName, rule.FieldName, rule.NewFieldName, value, configuration), Run.VerboseLevel.Information);
                                else
                                    writer.WriteEntry(string.Format(LocalizedResources.RptUpdatingCustomPropertyNewName, rule.FieldName, rule.NewFieldName, value), Run.VerboseLevel.Information);
                            }

                            // Take note of the type
                            var type = manager.GetType2(rule.FieldName);

                            // Delete existing
                            manager.Delete(rule.FieldName);

                            // Delete if there was already one with the new name
                            manager.Delete(rule.NewFieldName);

                            // Update property
                            manager.Add2(rule.NewFieldName, type, value);
                        }
                        else
                        {
                            if (writer != null)
                            {
                                if (hasConfig)
                                    writer.WriteEntry(string.Format(LocalizedResources.RptUpdatingConfigProperty, rule.FieldName, value, configuration), Run.VerboseLevel.Information);
                                else
                                    writer.WriteEntry(string.Format(LocalizedResources.RptUpdatingCustomProperty, rule.FieldName, value), Run.VerboseLevel.Information);
                            }

                            // Update property
                            manager.Set(rule.FieldName, value);
                        }
                    }
                    break;
                case CustomPropertyAction.Copy:
                    {
                        if (writer != null)
                        {
                            if (hasConfig)
                                writer.WriteEntry(string.Format(LocalizedResources.RptCopyingToConfigProperty, rule.CopyFromField, rule.CopyFromConfiguration, rule.CopyToField, value, configuration), Run.VerboseLevel.Information);
                            else
                                writer.WriteEntry(string.Format(LocalizedResources.RptCopyingToCustomProperty, rule.CopyFromField, rule.CopyFromConfiguration, rule.CopyToField, value), Run.VerboseLevel.Information);
                        }

                        manager.Delete(rule.CopyToField);

                        manager.Add2(rule.CopyToField, copyFromManager.GetType2(rule.CopyFromField), value);
                    }
                    break;
            }

            ComObjects.Release(manager);
            manager = null;
        }

        /// <summary>
        /// Evaluates the value of a filename rule
        /// </summary>
        string EvaluateFilenameRule(string filenameRule, bool externalFile, Run.ReportWriterBase writer)
        {
            if (filenameRule.Trim() == string.Empty && !externalFile)
                return Path.GetFileNameWithoutExtension(mSWModelPath);
            else
            {
                // Take a copy
                var filename = string.Empty;

                // Check for any rules
                try
                {
                    ProcessRule(filenameRule, ref filename);
                }
                catch (ArgumentException exc)
                {
                    if (writer != null)
                        writer.WriteEntry(string.Format(LocalizedResources.InvalidFilenameRule, exc.Message), Run.VerboseLevel.Error);

                    return null;
                }

                // Strip it
                StripInvalidFilenameChars(ref filename);

                return filename;
            }
        }

        /// <summary>
        /// Evaluates the value of a location rule
        /// </summary>
        /// <returns></returns>
        string EvaluateLocationRule(string locationRule, Run.ReportWriterBase writer)
        {
            // Take a copy
            var location = string.Empty;

            // Check for any rules
            try
            {
                ProcessRule(locationRule, ref location);
            }
            catch (ArgumentException exc)
            {
                if (writer != null)
                    writer.WriteEntry(string.Format(LocalizedResources.InvalidLocationRule, exc.Message), Run.VerboseLevel.Error);

                return null;
            }

            // Strip it
            StripInvalidPathChars(ref location);

            // Check if it's relative
            if (location.Trim() == string.Empty ||
                !Path.IsPathRooted(location))
                location = string.IsNullOrWhiteSpace(mSWModelPath) ? "" : Path.Combine(Path.GetDirectoryName(mSWModelPath), location);

            return location;
        }

        /// <summary>
        /// Takes a rule and attempts to synthesize its output from the comprised
        /// rules encoded in the string.
        /// </summary>
        void ProcessRule(string rule, ref string output)
        {
            /*
                &&
                ++
                [NAME]
                [NAME](PARAM1, PARAM2, ...)
                "LITERAL STRING"
            */

            // Store params
            List<string> parameters = new List<string>();

            // Store flags
            bool isRuleName = false;
            bool isRuleParams = false;
            string ruleName = string.Empty;

            bool isLiteral = false;
            string literalStr = string.Empty;

            // Iterate string
            for (int i = 0; i < rule.Length; i++)
            {
                // Get this char
                var chara = rule[i];

                // If this is the literal char, turn on flags
                if (!isLiteral && chara == '"')
                {
                    // Turn on literal mode
                    isLiteral = true;

                    continue;
                }

                // If it is whitespace and we shouldn't be in a name, continue
                if (!isLiteral &&
                    !isRuleName &&
                    (chara == ' ' || chara == '\r' || chara == '\n' || chara == '\t'))
                    continue;

                // Check for name
                if (!isLiteral && !isRuleName && !isRuleParams)
                {
                    // Check for a rule name start
                    if (RulesEngine.IsValidStartRuleNameChar(chara))
                    {
                        isRuleName = true;
                        ruleName = chara.ToString();

                        continue;
                    }
                    else if (chara == '&' || chara == '+')
                    {
                        // Combine string
                        output += literalStr;
                        literalStr = string.Empty;

                        continue;
                    }
                    else
                        throw new ArgumentException(string.Format("Invalid character: '{0}'", chara));
                }
                else if (isLiteral)
                {
                    if (chara == '"')
                        isLiteral = false;
                    else
                        literalStr += chara.ToString();
                }
                else
                {
                    // Check it is a valid rule char
                    if (isRuleName)
                    {
                        if (RulesEngine.IsValidRuleNameChar(chara))
                        {
                            ruleName += chara.ToString();
                            continue;
                        }
                        else if (chara == '(')
                        {
                            // Check it is a valid rule
                            if (!mRulesEngine.ContainsRule(ruleName))
                                throw new ArgumentException(string.Format("Rule not found in engine: '{0}'", ruleName));

                            // See if we have any params
                            isRuleName = false;
                            isRuleParams = true;
                            continue;
                        }
                        else
                            throw new ArgumentException(string.Format("Invalid rulename character: '{0}'", chara));
                    }
                    else if (isRuleParams)
                    {
                        if (chara != ',' && chara != ')')
                            throw new ArgumentException(string.Format("Invalid rule parameter character: '{0}'", chara));

                        // Add param onto the list
                        parameters.Add(literalStr);

                        // Empty it
                        literalStr = string.Empty;

                        // See if
                        if (chara == ')')
                        {
                            // Invoke rule
                            output += mRulesEngine.InvokeRule(ruleName, parameters.ToArray());

                            // Empty rule
                            ruleName = string.Empty;

                            // Empty params and turn off rule flag
                            parameters.Clear();
                            isRuleName = false;
                            isRuleParams = false;

                            continue;
                        }
                    }
                }
            }

            // Check for failure to close
            if (isLiteral)
                throw new ArgumentException("Failure to close literal");

            if (isRuleName)
                throw new ArgumentException("Failure to specify rule parathesis");

            if (isRuleParams)
                throw new ArgumentException("Failure to close rule parenthesis");

            // Add any string that was ending at the end int the file name
            output += literalStr;
        }

        /// <summary>
        /// Strips any illegal characters out of a filename string
        /// </summary>
        /// <param name="filename"></param>
        void StripInvalidFilenameChars(ref string filename)
        {
            // Loop through bad chars
            foreach (var badChar in Path.GetInvalidFileNameChars())
                filename = filename.Replace(badChar.ToString(), "");
        }

        /// <summary>
        /// Strips any illegal characters out of a pathname string
        /// </summary>
        /// <param name="pathname"></param>
        void StripInvalidPathChars(ref string pathname)
        {
            // Loop through bad chars
            foreach (var badChar in Path.GetInvalidPathChars())
                pathname = pathname.Replace(badChar.ToString(), "");
        }

        /// <summary>
        /// Evaluates a custom property rule
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="rule"></param>
        /// <param name="configuration"></param>
        /// <returns></returns>
        string EvaluateCustomPropertyRuleValue(CustomPropertyManager manager, CustomPropertyRule rule, string configuration)
        {
            string currentValue;
            string resolvedValue;

            // Get current value
            manager.Get3(rule.FieldName, false, out currentValue, out resolvedValue);

            if (rule.Action == CustomPropertyAction.Copy)
            {
                return currentValue;
            }
            else // Rules Engine Logic
            {
                // Evaluate
                string value = rule.ValueRule.Replace("**", currentValue);

                // Replace other odd chars
                value = value.Replace("*CONFIGURATION*", configuration);
                value = value.Replace("*FILENAME*", Path.GetFileNameWithoutExtension(mSWModelPath));

                return value;
            }
        }
        #endregion

        #region Event Handlers

        private void ActivateLicenseButton_Click(object sender, EventArgs e)
        {
            TryActivate();
            CheckLicensing();
        }

        private void FreeTrialButton_Click(object sender, EventArgs e)
        {
            if (!IsTrial) // only start new 50 days on a full uninstall
            {
                Protected.SetProtected(DateTime.Now.ToString());
                CheckLicensing();
            }

            ConnectSetup();
        }
        #endregion

        #region Methods
        void TryActivate()
        {
            var output = new StringBuilder();

            // Create container for recieving bytes and pre-fill with 200 zeroes
            byte[] bytes = new byte[200];
            Version version = typeof(BPTaskpane).Assembly.GetName().Version;

            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Create connection
            var req = (HttpWebRequest)HttpWebRequest.Create(
                string.Format("https://www.belnotra.com/activation.php?CustCode={0}&MA={1}&MI={2}",
                                CustomerIDText.Text.ToUpper(), version.Major, version.Minor));

            try
            {
                // Request verification
                var resp = (HttpWebResponse)req.GetResponse();
                var s = resp.GetResponseStream();

                string tempString = null;
                int count = 0;

                do
                {
                    count = s.Read(bytes, 0, bytes.Length);

                    if (count != 0)
                    {
                        tempString = Encoding.ASCII.GetString(bytes, 0, count);
                        output.Append(tempString);
                    }
                }

                while (count > 0); // any more data to read?

                var result = output.ToString();

                // Evaluate output data
                switch (result)
                {
                    case "INVALIDCUSTOMER":
                        MessageBox.Show("Invalid customer", "License Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case "USED":
                        MessageBox.Show("All licenses for your account have been used. Please release some licenses and try again.", "License Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case "VERSIONNOTSUPPORTED":
                        MessageBox.Show("Your current license does not support this version of BatchProcess. Please install the version of BatchProcess you purchased.", "License Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    default:
                        {
                            if (result.StartsWith("L11KKF"))
                            {
                                Protected.SetProtected("FULL:" + CustomerIDText.Text.ToUpper() + ":" + result.Replace("L11KKF", ""));

                                MessageBox.Show("Activation Successful", "License Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("Invalid server response", "License Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        break;
                }
            }
            catch
            {
                MessageBox.Show("Activation Service Unavailable", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void CheckLicensing()
        {
            // Check for pro key
            var license = Protected.GetProtected();

            bool isValidated = false;

            if (license == string.Empty)
            {
                isValidated = false;
            }
            else
            {
                if (license.ToUpper().StartsWith("FULL:"))
                {
                    isValidated = true;
                    IsTrial = false;
                }
                else
                {
                    try
                    {
                        // If it's a date, only allow for 50 days
                        DateTime lastDate = DateTime.Parse(license);

                        var timeLeft = DateTime.Now.Subtract(lastDate);

                        IsTrial = true;

                        isValidated = false;

                        mTrialDaysLeft = (int)(50 - timeLeft.TotalDays);
                    }
                    catch
                    {
                        isValidated = false;
                    }
                }
            }

            if (!isValidated)
            {
                // Setup panel
                TrialExpiredLabel.Visible = IsTrial && mTrialDaysLeft < 0;
                FreeTrialButton.Visible = !IsTrial || !(mTrialDaysLeft < 0);
                FreeTrialButton.Text = IsTrial ? "Continue Trial" : "Start FREE 50 day trial!";

                LicensePanel.Dock = DockStyle.Fill;
                LicensePanel.Visible = true;
                LicensePanel.BringToFront();

                // If this instance was triggered by an initial job run, 
                // automatically call the free trial button click
                if (mInitialStartupJob != null)
                    FreeTrialButton_Click(null, null);
            }
            else
            {
                // Load settings
                ConnectSetup();
            }
        }

        /// <summary>
        /// Update the checkin controls state based on vault availability
        /// </summary>
        public void UpdatePDMUI()
        {
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(UpdatePDMUI));
            else
                bImportPDM.Enabled = cbPDMCheckin.Enabled = mVault.Vault != null && mVault.Vault.IsLoggedIn;
        }
        #endregion

        #region Properties
        public int UIHandle { get { return Handle.ToInt32(); } }
        #endregion

        #region Default Rules
        /// <summary>
        /// Returns the value of a custom property
        /// </summary>
        /// <param name="ruleParams"></param>
        /// <returns></returns>
        private string Rule_CustomProperty(string[] ruleParams)
        {
            var fieldName = ruleParams[0];

            return CurrentModel.CustomInfo2[string.Empty, fieldName];
        }

        /// <summary>
        /// Returns a configuration property
        /// </summary>
        /// <param name="ruleParams"></param>
        /// <returns></returns>
        private string Rule_ConfigProperty(string[] ruleParams)
        {
            var fieldName = ruleParams[0];

            // Include case where configuration name contains double quotes (") - must wrap with single quotes (')
            var configurationName = mSWModelActiveConfig.Name.Contains("\"") ? "'" + mSWModelActiveConfig.Name + "'" : "\"" + mSWModelActiveConfig.Name + "\"";

            return CurrentModel.CustomInfo2[configurationName, fieldName];
        }

        /// <summary>
        /// Returns the original model name
        /// </summary>
        /// <param name="ruleParams"></param>
        /// <returns></returns>
        private string Rule_OriginalFilename(string[] ruleParams)
        {
            return Path.GetFileNameWithoutExtension(mSWModelPath);
        }

        /// <summary>
        /// Returns part of a filename
        /// </summary>
        /// <param name="ruleParams"></param>
        /// <returns></returns>
        private string Rule_OriginalFilenameSubstring(string[] ruleParams)
        {
            var filename = Path.GetFileNameWithoutExtension(mSWModelPath);

            return filename.Substring(int.Parse(ruleParams[0]), int.Parse(ruleParams[1]));
        }

        /// <summary>
        /// Returns the name of the configuration that is being updated
        /// </summary>
        /// <param name="ruleParams"></param>
        /// <returns></returns>
        private string Rule_ConfigurationName(string[] ruleParams)
        {
            return CurrentModel.ConfigurationManager.ActiveConfiguration.Name;
        }

        /// <summary>
        /// Returns the name of the sheet being updated
        /// </summary>
        /// <param name="ruleParams"></param>
        /// <returns></returns>
        private string Rule_SheetName(string[] ruleParams)
        {
            // Get the sheet
            var sheet = (Sheet)mSWDrawing.GetCurrentSheet();
            var sheetName = sheet.GetName();

            ComObjects.Release(sheet);
            return sheetName;
        }
        #endregion

        #region IDispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
