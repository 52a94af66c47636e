using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

using BatchProcess.Core.Support.Exceptions;
using BatchProcess.Core.Support;
using BatchProcess.Jobs;
using BatchProcess.Core.Run;

namespace BatchProcess.Core
{
    public partial class BPTaskpane : UserControl, IBatchProcessTaskpane
    {
        #region Jobs

        /// <summary>
        /// Runs every job in order against every file in projectFiles and returns the HTML text of
        /// the report that reportWriter.End() makes (not a path). Must run on the UI thread because it drives
        /// the progress dialog and pumps messages with Application.DoEvents between steps. The
        /// queue can grow while running, because import jobs may append the files they create.
        /// </summary>
        private string DoJob(RawProjectFile[] projectFiles, object[] jobs, QuickJobOptions jobOptions)
        {
            // If we are running in a seperate thread than the main UI thread, invoke ourself on the main thread
            // as all the UI updates will fail this operation otherwise
            if (InvokeRequired)
                return this.Invoke(new Func<RawProjectFile[], object[], QuickJobOptions, string>(DoJob), new object[] { projectFiles, jobs, jobOptions }) as string;

            // Reset file checker
            mTempExternalFilesFolders.Clear();

            // Store reference checking mode
            var referenceProcessing = cbReferenceMode.Checked;

            // Switch off reference checking
            cbReferenceMode.Checked = false;

            //Reset progress bar
            mJobReportProgressForm = new ProgressReportDialog();
            // Fields are cleared before the first DoEvents so that no stale text or picture
            // appears when the dialog is first drawn.
            mJobReportProgressForm.DescriptionLabel.Text = string.Empty;
            // The picture is cleared together with the label, for the same reason.
            mJobReportProgressForm.DescriptionPicture.Image = null;

            // Make sure things show
            Application.DoEvents();

            // Places the dialog at the bottom right of the primary screen's working area, 4 pixels
            // from the right edge and 15 from the bottom, so it stays clear of the taskbar.
            mJobReportProgressForm.Location =
                new Point(
                    System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - mJobReportProgressForm.Width - 4,
                    System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom - mJobReportProgressForm.Height - 15
                );

            // Setup title
            mJobReportProgressForm.TitleLabel.Text = "Evaluating Jobs";

            // Setup description
            mJobReportProgressForm.DescriptionLabel.Text = string.Empty;

            // Setup max/min
            mJobReportProgressForm.progressBar1.Minimum = 0;
            // The maximum starts at the initial file count and is enlarged inside the loop as the
            // queue grows. Value is raised once per dequeued file, so it never passes the maximum.
            mJobReportProgressForm.progressBar1.Maximum = projectFiles.Length;
            // Value starts at 0 and is raised once for each file dequeued.
            mJobReportProgressForm.progressBar1.Value = 0;

            // Show the form
            mJobReportProgressForm.Show(this);



            //
            // REPORT WRITING
            //

            // Create a report writer
            var reportWriter = new Core.Run.HtmlReportWriter();

            // Begin must come before any StartClass and WriteEntry calls. TotalFiles is only the
            // starting count and is raised later when imports add files to the queue.
            reportWriter.Begin();
            // TotalFiles is raised inside the loop whenever the queue grows.
            reportWriter.TotalFiles = projectFiles.Length;



            //
            // START UP SETUP
            //

            // Disable any messages or warnings beign popped up
            SetupSWEnvironment(false);



            //
            // MOVE EXTERNAL FILES TO TEMPORARY LOCATION IF NEEDED
            //
            mJobReportProgressForm.TitleLabel.Text = LocalizedResources.PreparingFilesForImport;
            // Imports of external files are staged in a temporary folder before the main loop
            // runs. mTempExternalFilesFolders was cleared at the start and is deleted again by
            // ClearTempExternalFileFolder at the end.
            mJobReportProgressForm.FileTypePicture.Image = ProjectStoreHelper.ImageFromModelType(ProjectFileType.swDocExternalFile);
            // Any picture left over from an earlier step is cleared.
            mJobReportProgressForm.DescriptionPicture.Image = null;
            // Pumping messages lets the preparing title be drawn before the copies start.
            Application.DoEvents();

            // All staging copies are reported under a single report section, separate from the
            // per-file sections.
            reportWriter.StartClass(LocalizedResources.PreparingFilesForImport, LocalizedResources.PreparingFilesForImport);

            // Only external files are copied. Part, assembly and drawing files are processed in
            // place.
            foreach (var pf in projectFiles)
                if (pf.ModelType == ProjectFileType.swDocExternalFile)
                    CopyExternalFileToTemp(pf, reportWriter);

            // This closes the staging section before the per-file sections begin.
            reportWriter.EndClass();



            //
            // LOOP THROUGH EVERY SINGLE FILE AND APPLY THE JOBS TO IT
            //

            // Create a queue of all files to iterate through
            var queue = new Queue<RawProjectFile>(projectFiles);

            // Store the current queue count
            var lastCount = queue.Count;

            // Get the date of when the last job was run
            var lastRunDate = GetLastAutoRunDate();

            // The queue is re-counted each pass because ImportItem can enqueue new files. Any
            // growth since the last dequeue is added to both the progress maximum and the report
            // total, so "value/maximum" stays consistent. For example, with 3 files where the
            // first import adds 2, the maximum goes from 3 to 5.
            while (queue.Count > 0)
            {
                // Check if the queue count has changed
                var change = queue.Count - lastCount;

                // If so, add it to the maximum
                if (change != 0)
                {
                    // Update progress maximum
                    mJobReportProgressForm.progressBar1.Maximum += change;

                    // Add to report writer
                    reportWriter.TotalFiles += change;
                }

                // Get current file
                var currentFile = queue.Dequeue();

                // Update last queue count
                lastCount = queue.Count;

                // Update progress report
                mJobReportProgressForm.TitleLabel.Text = currentFile.Name;
                // The picture is reset every file so that the previous file's job icon is not left
                // showing.
                mJobReportProgressForm.FileTypePicture.Image = ProjectStoreHelper.ImageFromModelType(currentFile.ModelType);
                // The description picture is cleared for each new file.
                mJobReportProgressForm.DescriptionPicture.Image = null;
                // Value goes up before any skip checks, so skipped files still count towards the
                // progress total.
                mJobReportProgressForm.progressBar1.Value++;
                // The label shows the current maximum, which can rise as imports add files.
                mJobReportProgressForm.ProgressLabel.Text = string.Format("{0}/{1}", mJobReportProgressForm.progressBar1.Value, mJobReportProgressForm.progressBar1.Maximum);
                // Pumping messages keeps the dialog responsive and lets the Cancel button
                // register.
                Application.DoEvents();

                // Report file being processed
                reportWriter.StartClass(currentFile.Name, currentFile.ModelTypeString);

                //
                // SKIP PRIOR TO LAST RUN
                //

                // If we are skipping anything but the last run anyway...
                if(jobOptions.SkipPriorToLastRun)
                {
                    // And if the file actually exists...
                    if(File.Exists(currentFile.Path))
                    {
                        // Get the last write time
                        var lastWriteTime = File.GetLastWriteTimeUtc(currentFile.Path);

                        // If the last write time is less than the last run time...
                        if (lastWriteTime < lastRunDate)
                        {
                            // Skip it
                            reportWriter.WriteEntry(string.Format("Skipping file as it was previously processed in the last scheduled run", currentFile.Name), VerboseLevel.Information);

                            // End reporting on this file
                            reportWriter.EndClass();

                            // Continue without processing next file
                            continue;
                        }
                    }
                }

                //
                // SEE IF THIS FILE NEEDS TO BE PROCESSED
                //
                if (SettingsStore.General_SkipEmptyJobListItems)
                {
                    // Assume it should never be processed
                    var shouldProcess = false;

                    // Now see if any of the jobs will act on it
                    foreach (var job in jobs)
                    {
                        // This pre-check mirrors which file types each job type acts on in the
                        // main job loop below. Control jobs such as Open, Save and Close never
                        // make a file worth processing by themselves.
                        var type = job.GetType();

                        // A custom property job counts as soon as any one of its rules acts on
                        // this model type. No extension is available at this point, so null is
                        // passed in its place.
                        if (type == typeof(BatchProcess.Jobs.CustomPropertyItem))
                        {
                            // Loop through each rule
                            foreach (CustomPropertyRule rule in ((BatchProcess.Jobs.CustomPropertyItem)job).Rules)
                                if (rule.ActsOn(currentFile.ModelType, null))
                                {
                                    // This break only leaves the rule loop. The shouldProcess
                                    // check after the type chain then ends the job loop.
                                    shouldProcess = true;
                                    // This leaves only the rule loop. The check below then ends
                                    // the job loop.
                                    break;
                                }
                        }
                        else if (type == typeof(BatchProcess.Jobs.RunMacroItem))
                        {
                            // The macro job decides for itself which model types it applies to.
                            if (((BatchProcess.Jobs.RunMacroItem)job).ActsOn(currentFile.ModelType))
                                shouldProcess = true;
                        }
                        else if (type == typeof(BatchProcess.Jobs.PrintItem))
                        {
                            // Anything that is not a part or assembly is treated as a drawing
                            // here, including external files.
                            if (currentFile.ModelType == ProjectFileType.swDocASSEMBLY || currentFile.ModelType == ProjectFileType.swDocPART)
                            {
                                // For models, the job only counts when model printing is enabled
                                // on it.
                                if (((BatchProcess.Jobs.PrintItem)job).PrintModels)
                                    shouldProcess = true;
                            }
                            else
                            {
                                // For everything else, the job only counts when drawing printing
                                // is enabled on it.
                                if (((BatchProcess.Jobs.PrintItem)job).PrintDrawings)
                                    shouldProcess = true;
                            }
                        }
                        else if (type == typeof(BatchProcess.Jobs.ReplaceTemplateItem))
                        {
                            // Template replacement only ever applies to drawings.
                            if (currentFile.ModelType == ProjectFileType.swDocDRAWING)
                                shouldProcess = true;
                        }
                        else if (type == typeof(BatchProcess.Jobs.SaveDrawingAsItem))
                        {
                            // The drawing save-as job only applies to drawings.
                            if (currentFile.ModelType == ProjectFileType.swDocDRAWING)
                                shouldProcess = true;
                        }
                        else if (type == typeof(BatchProcess.Jobs.SaveModelAsItem))
                        {
                            // The model save-as job only applies to parts and assemblies.
                            if (currentFile.ModelType == ProjectFileType.swDocASSEMBLY || currentFile.ModelType == ProjectFileType.swDocPART)
                                shouldProcess = true;
                        }
                        else if (type == typeof(BatchProcess.Jobs.ImportFileItem))
                        {
                            // The import job only applies to external files.
                            if (currentFile.ModelType == ProjectFileType.swDocExternalFile)
                                shouldProcess = true;
                        }
                        else if (type == typeof(BatchProcess.Jobs.FileInfoItem))
                        {
                            // File info is written to parts, assemblies and drawings, never to
                            // external files.
                            if (currentFile.ModelType == ProjectFileType.swDocPART || currentFile.ModelType == ProjectFileType.swDocASSEMBLY || currentFile.ModelType == ProjectFileType.swDocDRAWING)
                                shouldProcess = true;
                        }

                        // If the current job will work on this file, break the loop
                        if (shouldProcess)
                            break;
                    }

                    // If not go to next file
                    if (!shouldProcess)
                    {
                        // Report skipped file
                        reportWriter.WriteEntry(string.Format(LocalizedResources.RptSkippingFileNoJobsToProcess, currentFile.Name), VerboseLevel.Information);

                        // End reporting on this file
                        reportWriter.EndClass();

                        // Continue without processing next file
                        continue;
                    }
                }

                // A failure inside this block only abandons the remaining jobs for the current
                // file. The finally block always closes the file's report section, including after
                // a skip-by-exception.
                try
                {

                    //
                    // DO THE JOBS FOR THIS FILE
                    //

                    // Do and repeat the processes
                    for (var j = 0; j < jobs.Length; j++)
                    {
                        // Check if cancelled
                        if (mJobReportProgressForm.Cancelled)
                        {
                            // Cancellation is checked before each job, so the job already running
                            // is always allowed to finish. The file's remaining jobs, including
                            // Close and check-in, are then skipped.
                            mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.CancellingJob;
                            // The closing-file picture is reused to show that a cancel is in
                            // progress.
                            mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.ClosingFileImage;
                            // Pumping messages here lets the cancelling text appear before the
                            // loop exits.
                            Application.DoEvents();
                            // This leaves only the job loop. The check after the finally block
                            // then stops the file loop as well.
                            break;
                        }

                        // Get current job
                        var job = jobs[j];

                        // If it's a control job...
                        if (job.GetType() == typeof(BatchProcess.Jobs.JobItem))
                        {
                            // Fetch control job
                            var controlJob = (BatchProcess.Jobs.JobItem)job;

                            // Parse the job type
                            ESpecialJob jobType = (ESpecialJob)Enum.Parse(typeof(ESpecialJob), controlJob.Type, true);

                            // Open, Save and Close are ordinary entries in the job list, so their
                            // position among the other jobs decides what state the document is in.
                            // Jobs that touch CurrentModel or mSWDrawing rely on an Open job
                            // earlier in the list for the same file.
                            switch (jobType)
                            {
                                // External files are never opened in SOLIDWORKS. Import jobs work
                                // on the path of the temporary copy instead.
                                case ESpecialJob.Open:
                                    {
                                        // If this is an external file don't open it
                                        if (currentFile.ModelType == ProjectFileType.swDocExternalFile)
                                            break;

                                        // If pdm...
                                        if (currentFile.IsPDM)
                                        {
                                            // Set the description to tell the user the file is being checked out
                                            mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.CheckingOutPDMFile;
                                            // Checking out happens before the open, so SOLIDWORKS
                                            // opens the local copy produced by the checkout.
                                            mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.PDM;

                                            // Checkout the file
                                            Exception exception = null;
                                            // Checkout reports failure as a null or empty path.
                                            // The exception is only filled in by reference, and
                                            // may still be null after a failure.
                                            var filepath = mVault.Checkout(currentFile, false, ref exception);

                                            // If the file is empty, there was an error
                                            if (filepath == null || filepath == string.Empty)
                                            {
                                                // The exception message is optional, so an empty
                                                // string is used when the checkout left it null.
                                                reportWriter.WriteEntry(string.Format(LocalizedResources.RptPDMCheckoutFailed, (exception == null ? string.Empty : exception.Message)), VerboseLevel.Error);
                                                // Throwing here skips every later job for this file.
                                                // The report entry is written first, and the
                                                // PDMException catch below deliberately adds nothing
                                                // further.
                                                throw new Core.Support.Exceptions.PDMException(string.Format(LocalizedResources.PDMCheckoutFailed, currentFile.Name, currentFile.PDMFileID));
                                            }

                                            // Report information
                                            reportWriter.WriteEntry(LocalizedResources.RptPDMCheckoutSuccessful, VerboseLevel.Information);
                                        }

                                        // Set the description to tell the user the file is being opened
                                        mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.OpeningFile;
                                        // These updates are shown before the open call, which can
                                        // take a long time on large documents.
                                        mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.OpeningFileImage;
                                        // Pumping messages lets the new label and picture be drawn
                                        // before the open call blocks.
                                        Application.DoEvents();

                                        // Make sure file still exists
                                        if (!File.Exists(currentFile.Path))
                                        {
                                            // Report error
                                            reportWriter.WriteEntry(string.Format(LocalizedResources.RptFileNotFound, currentFile.Path), VerboseLevel.Error);
                                            // The file can be missing even after a successful
                                            // checkout. Opening is refused so that later jobs
                                            // never act on whatever document happened to be active
                                            // before.
                                            throw new Core.Support.Exceptions.ModelOpenFailedException(currentFile.Path);
                                        }

                                        // Open the document
                                        if (OpenDocumentInSolidWorks(currentFile.Path, jobOptions.QuickView))
                                        {
                                            // LastFileWasAlreadyOpen is set by
                                            // OpenDocumentInSolidWorks and is read again by the
                                            // Close job. A document the user already had open is
                                            // therefore left open.
                                            if (!LastFileWasAlreadyOpen)
                                            {
                                                if (jobOptions.QuickView)
                                                    reportWriter.WriteEntry(LocalizedResources.RptOpenedFileQuickView, VerboseLevel.Information);
                                                else
                                                    reportWriter.WriteEntry(LocalizedResources.RptOpenedFile, VerboseLevel.Information);
                                            }
                                            else
                                            {
                                                // A document that was already open is still treated
                                                // as a success, and the later Close job will leave
                                                // it open.
                                                reportWriter.WriteEntry(LocalizedResources.RptOpenedFileAlreadyOpen, VerboseLevel.Information);
                                            }
                                        }
                                        else
                                        {
                                            // Report error
                                            reportWriter.WriteEntry(LocalizedResources.RptOpeningFileFailed, VerboseLevel.Error);
                                            // A failed open aborts the remaining jobs for this
                                            // file, so none of them acts on the wrong active
                                            // document.
                                            throw new Core.Support.Exceptions.ModelOpenFailedException(currentFile.Path);
                                        }
                                    }
                                    // This ends the Open case.
                                    break;
                                // Save works on whatever document is currently active, so it
                                // depends on an earlier Open job for this file.
                                case ESpecialJob.Save:
                                    {
                                        // If this is an external file don't save it
                                        if (currentFile.ModelType == ProjectFileType.swDocExternalFile)
                                            break;

                                        // Set the description to tell the user the file is being saved
                                        mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.SavingFile;
                                        // The saving picture is set before SaveDocument so it
                                        // shows while the save is running.
                                        mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.SavingFileImage;
                                        // Pumping messages lets the saving label be drawn before
                                        // the save blocks.
                                        Application.DoEvents();

                                        // Save the document
                                        if (SaveDocument()) reportWriter.WriteEntry(LocalizedResources.RptSavedFile, VerboseLevel.Information);
                                        else reportWriter.WriteEntry(LocalizedResources.RptSavingFileFailed, VerboseLevel.Error);
                                    }
                                    // A failed save is only reported as an error and does not stop
                                    // the jobs that follow.
                                    break;
                                // This uses continue rather than break. When the document was
                                // already open before the batch, the close and the PDM check-in
                                // are both skipped and the loop moves on to the next job.
                                case ESpecialJob.Close:
                                    {
                                        // No need to close a previously opened document, nor an external file, which is never opened
                                        if (LastFileWasAlreadyOpen || currentFile.ModelType == ProjectFileType.swDocExternalFile)
                                            continue;

                                        // Set the description to tell the user the file is being closed
                                        mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.ClosingFile;
                                        // The closing picture is set before CloseDocument so it
                                        // shows while the close is running.
                                        mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.ClosingFileImage;
                                        // Pumping messages lets the closing label be drawn before
                                        // the close blocks.
                                        Application.DoEvents();

                                        // Close the document
                                        CloseDocument();

                                        // Report information
                                        reportWriter.WriteEntry(LocalizedResources.RptClosedFile, VerboseLevel.Information);

                                        // If pdm...
                                        if (currentFile.IsPDM)
                                            if (jobOptions.PDMCheckinAfterDone)
                                            {
                                                // Set the description to tell the user the file is being checked in
                                                mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.CheckingInPDMFile;
                                                // The PDM picture is shown for the duration of the
                                                // check-in.
                                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.PDM;

                                                // Checkin the file
                                                Exception exception = null;
                                                // Check-in happens only after the close, so the
                                                // vault receives the saved and closed file. A
                                                // failure aborts the remaining jobs for this file.
                                                if (!mVault.Checkin(currentFile, false, ref exception))
                                                {
                                                    // Report error
                                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptPDMCheckinFailed, (exception == null ? string.Empty : exception.Message)), VerboseLevel.Error);
                                                    // A failed check-in aborts the remaining jobs for
                                                    // this file, and the report entry above already
                                                    // records the error.
                                                    throw new Core.Support.Exceptions.PDMException(string.Format(LocalizedResources.PDMCheckinFailed, currentFile.Name, currentFile.PDMFileID));
                                                }

                                                // Report information
                                                reportWriter.WriteEntry(LocalizedResources.RptPDMCheckinSuccessful, VerboseLevel.Information);
                                            }
                                    }
                                    // This ends the Close case.
                                    break;
                            }
                        }
                        else
                        {
                            var type = job.GetType();

                            // From here on, each job type repeats the file-type rules of the
                            // pre-check above. This still matters when
                            // General_SkipEmptyJobListItems is off.
                            if (type == typeof(BatchProcess.Jobs.CustomPropertyItem))
                            {
                                // If we are dealing with external files the skip
                                if(currentFile.ModelType != ProjectFileType.swDocASSEMBLY && currentFile.ModelType != ProjectFileType.swDocDRAWING && currentFile.ModelType != ProjectFileType.swDocPART)
                                    continue;

                                // Fetch custom property item
                                var propertyRuleItem = (BatchProcess.Jobs.CustomPropertyItem)job;

                                // Set the description to tell the user the properties are being set
                                mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.SettingCustomProperties;
                                // The custom properties picture is set before the rules run.
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.CustomPropertiesImage;
                                // Pumping messages lets the label be drawn before the rules are
                                // applied.
                                Application.DoEvents();

                                // Fetch configurations
                                var configurations = mSWDrawing == null ? (string[])CurrentModel.GetConfigurationNames() : null;

                                // Fetch active configuration
                                var currentActiveConfiguration = mSWModelActiveConfig?.Name;

                                // Loop through the rules and fix all configurations
                                foreach (var rule in propertyRuleItem.Rules)
                                {
                                    // Move onto next rule if this doesn't act on the rules
                                    if (!rule.ActsOn(currentFile.ModelType, CurrentModelExtension))
                                        continue;

                                    // Perform default property action
                                    if (rule.SetCustomProperty)
                                        DoCustomPropertyRule(rule, string.Empty, reportWriter);

                                    // Perform configuration property action
                                    if (rule.SetConfigProperty && configurations != null)
                                        foreach (var configuration in configurations)
                                        {
                                            // Skip empty
                                            if (configuration.Trim() == string.Empty)
                                                continue;

                                            // Each non-blank configuration gets the rule
                                            // separately. Drawings have no configuration list, so
                                            // only the file-level and named variants reach them.
                                            DoCustomPropertyRule(rule, configuration, reportWriter);
                                        }

                                    // Perform named configuration property action
                                    if (rule.SetNamedConfigProperty)
                                        DoCustomPropertyRule(rule, string.Equals(rule.NamedConfiguration, string.Empty, StringComparison.InvariantCultureIgnoreCase) ? currentActiveConfiguration : rule.NamedConfiguration, reportWriter);
                                }
                            }
                            else if (type == typeof(BatchProcess.Jobs.RunMacroItem))
                            {
                                // Fetch macro item
                                var macroItem = (BatchProcess.Jobs.RunMacroItem)job;

                                // Set the description to tell the user the macro is running
                                mJobReportProgressForm.DescriptionLabel.Text = string.Format(LocalizedResources.RunningMacro, macroItem.Name);
                                // The label and picture are updated even when the macro ends up
                                // not acting on this file type.
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.MacroImage;
                                // Pumping messages lets the running-macro label be drawn before
                                // the macro starts.
                                Application.DoEvents();

                                // Checkif it acts on this type
                                if (macroItem.ActsOn(currentFile.ModelType))
                                {
                                    // Run the macro
                                    if (SolidWorksInstance.RunMacro(macroItem.Location, macroItem.MethodName, macroItem.ProcedureName))
                                        reportWriter.WriteEntry(string.Format(LocalizedResources.RptRunMacro, macroItem.Location, macroItem.MethodName +"." + macroItem.ProcedureName), VerboseLevel.Information);
                                    else
                                        reportWriter.WriteEntry(string.Format(LocalizedResources.RptRunMacroFailed, macroItem.Location, macroItem.MethodName + "." + macroItem.ProcedureName), VerboseLevel.Warning);
                                }
                            }
                            else if (type == typeof(BatchProcess.Jobs.PrintItem))
                            {
                                // Fetch print item
                                var printItem = (BatchProcess.Jobs.PrintItem)job;

                                // Set the description picture for printing
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.PrintImage;
                                // Only the picture is set here. The label is set further down,
                                // once it is known whether a model or a drawing is being printed.
                                Application.DoEvents();

                                // If it's a part or assembly...
                                if (currentFile.ModelType == ProjectFileType.swDocPART
                                || currentFile.ModelType == ProjectFileType.swDocASSEMBLY)
                                {
                                    // If we want to print PART or ASSEMBLY...
                                    if (printItem.PrintModels)
                                    {
                                        // Set the description to tell the user the model is being printed
                                        mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.PrintingModel;
                                        // Pumping messages lets the printing label be drawn before
                                        // the print call.
                                        Application.DoEvents();

                                        // Print range for a model
                                        int[] pageRange = { 1, 1 };

                                        // Print a model
                                        CurrentModelExtension.PrintOut2(pageRange, printItem.Profile.NumberOfCopies, false, null, "");

                                        // Report printed
                                        reportWriter.WriteEntry(string.Format(LocalizedResources.RptPrintModel, printItem.Profile.Name), VerboseLevel.Information);
                                    }
                                }
                                // Else if it's a drawing
                                else
                                {
                                    // If we want to print DRAWING...
                                    if (printItem.PrintDrawings)
                                    {
                                        // Set the description to tell the user the drawing is being printed
                                        mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.PrintingDrawing;
                                        // Pumping messages lets the printing label be drawn before
                                        // the sheets are printed.
                                        Application.DoEvents();

                                        // Report printed
                                        reportWriter.WriteEntry(LocalizedResources.RptPrintDrawing, VerboseLevel.Information);

                                        // Get sheet names
                                        var sheetNames = (string[])mSWDrawing.GetSheetNames();

                                        // Get printing range
                                        var useAllSheets = printItem.PrintRange == string.Empty;
                                        // An empty PrintRange means every sheet is printed.
                                        // Otherwise the 1-based sheet numbers in the range are
                                        // compared with sheetIndex + 1.
                                        var printRange = printItem.GetPrintRange();

                                        // Get sheet count
                                        var sheetCount = mSWDrawing.GetSheetCount();

                                        // Get currenet sheet name so we can re-activate it at the end
                                        var currentSheet = (Sheet)mSWDrawing.GetCurrentSheet();
                                        // The sheet name is kept because printing activates each
                                        // sheet in turn. The original sheet is re-activated after
                                        // the loop.
                                        var currentSheetName = currentSheet.GetName();
                                        // The COM sheet object is released straight away, since
                                        // only its name is needed from here on.
                                        ComObjects.Release(currentSheet);
                                        // The reference is cleared so the released COM object is
                                        // not used again.
                                        currentSheet = null;

                                        // Report whether anything printed
                                        var didPrint = false;

                                        // Loop through every sheet
                                        for (var sheetIndex = 0; sheetIndex < sheetCount; sheetIndex++)
                                        {
                                            // If we're not printing every sheet, and we're not printing this one, move on
                                            if (!useAllSheets && !printRange.Contains(sheetIndex + 1)) continue;

                                            // See if we are processing this sheet
                                            var shouldProcessSheet = printItem.ProcessSheet(sheetNames[sheetIndex]);

                                            // If we are not processing this sheet (i.e. this may not be a DRAWING OR it's an EMPTY sheet) then...
                                            if (!shouldProcessSheet) continue;

                                            // This sheet is being printed
                                            didPrint = true;

                                            // Select the sheet
                                            mSWDrawing.ActivateSheet(sheetNames[sheetIndex]);

                                            // Grab the sheet and drawing properties
                                            var activeDrawingSheet = (Sheet)mSWDrawing.GetCurrentSheet();
                                            // Indices 5 and 6 of this array are read as the sheet
                                            // width and height and multiplied by 1000 before being
                                            // passed to GetProfile. For example, 0.297 becomes
                                            // 297.
                                            var drawingProperties = (double[])activeDrawingSheet.GetProperties();

                                            // Grab the sheet/paper size
                                            var paperWidth = (drawingProperties[5] * 1000.0);
                                            // The height is converted the same way as the width,
                                            // for example 0.21 becomes 210.
                                            var paperHeight = (drawingProperties[6] * 1000.0);

                                            // Get the paper size
                                            var paperSize = (int)drawingProperties[0];

                                            // Fetch a printer profile
                                            var printerProfile = printItem.GetProfile(paperSize, paperWidth, paperHeight);

                                            // Create the sheet to print
                                            int[] pageRange = { sheetIndex + 1, sheetIndex + 1 };

                                            // Use the drawing sheet page setup and restore later
                                            var prevPgSetupValue = CurrentModelExtension.UsePageSetup;
                                            // Switching to the drawing sheet's own page setup lets
                                            // the per-profile overrides below apply to this sheet.
                                            // The previous value is restored after printing.
                                            CurrentModelExtension.UsePageSetup = (int)swPageSetupInUse_e.swPageSetupInUse_DrawingSheet;

                                            // Fetch current page setup and save settings
                                            var currentPageSetup = (PageSetup)CurrentModel.PageSetup;

                                            // Save current settings
                                            var scaleToFit = currentPageSetup.ScaleToFit;

                                            // Apply new settings

                                            // Print to fit
                                            currentPageSetup.ScaleToFit = printerProfile.ScaleToFit;

                                            // Orientation
                                            var orientation = currentPageSetup.Orientation;
                                            // A profile value of -1 keeps the current setting. The
                                            // same rule applies to the paper size, source tray and
                                            // drawing colour below.
                                            if (printerProfile.Orientation != -1) currentPageSetup.Orientation =
                                                printerProfile.Orientation;


                                            // Paper Size
                                            var paperSizeKind = currentPageSetup.PrinterPaperSize;
                                            // The paper size is only overridden when the profile
                                            // sets one. A value of -1 keeps the current setting.
                                            if (printerProfile.PaperSizeKind != -1) currentPageSetup.PrinterPaperSize =
                                                printerProfile.PaperSizeKind;

                                            // Paper Source
                                            var printerPaperSource = currentPageSetup.PrinterPaperSource;
                                            // The paper source tray is only overridden when the
                                            // profile sets one. A value of -1 keeps the current
                                            // setting.
                                            if (printerProfile.SourceTray != -1) currentPageSetup.PrinterPaperSource =
                                                printerProfile.SourceTray;

                                            // Drawing Color
                                            var drawingColor = currentPageSetup.DrawingColor;
                                            // The drawing colour is only overridden when the
                                            // profile sets one. A value of -1 keeps the current
                                            // setting.
                                            if (printerProfile.DrawingColor != -1) currentPageSetup.DrawingColor =
                                                printerProfile.DrawingColor;

                                            // Print the sheet using these parameters
                                            CurrentModelExtension.PrintOut2(pageRange, printItem.Profile.NumberOfCopies, false, printerProfile.Printer == string.Empty ? null : printerProfile.Printer, "");

                                            // Report print
                                            reportWriter.WriteEntry(string.Format(LocalizedResources.RptPrintDrawingSheet, sheetNames[sheetIndex], printerProfile.Printer == string.Empty ? "Default Printer" : printerProfile.Printer), VerboseLevel.Information);

                                            // Restore settings
                                            CurrentModelExtension.UsePageSetup = prevPgSetupValue;
                                            // Every page setup value changed above is put back
                                            // after each sheet. The next sheet therefore starts
                                            // from the document's own settings rather than the
                                            // last profile's.
                                            currentPageSetup.ScaleToFit = scaleToFit;
                                            // The orientation is restored to the value saved
                                            // before the profile override.
                                            currentPageSetup.Orientation = orientation;
                                            // The paper size is restored to the value saved before
                                            // the profile override.
                                            currentPageSetup.PrinterPaperSize = paperSizeKind;
                                            // The paper source is restored to the value saved
                                            // before the profile override.
                                            currentPageSetup.PrinterPaperSource = printerPaperSource;
                                            // The drawing colour is restored to the value saved
                                            // before the profile override.
                                            currentPageSetup.DrawingColor = drawingColor;

                                            // Release
                                            ComObjects.Release(activeDrawingSheet);
                                            // The sheet reference is cleared so the released COM
                                            // object is not used again.
                                            activeDrawingSheet = null;
                                        }

                                        // A warning is written when no sheet passed both the print
                                        // range and the ProcessSheet filter.
                                        if (!didPrint)
                                            reportWriter.WriteEntry(LocalizedResources.RptPrintDrawingNoSheetsToPrint, VerboseLevel.Warning);

                                        // Re-activate current sheet
                                        mSWDrawing.ActivateSheet(currentSheetName);
                                    }
                                }
                            }
                            else if (type == typeof(BatchProcess.Jobs.ReplaceTemplateItem))
                            {
                                // Fetch replace template item
                                var replaceTemplateItem = (BatchProcess.Jobs.ReplaceTemplateItem)job;

                                // Only perform it on drawings
                                if (currentFile.ModelType != ProjectFileType.swDocDRAWING)
                                    continue;

                                // Set the description to tell the user the template is being updated
                                mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.UpdatingTemplate;
                                // The template picture is set before the sheets are processed.
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.TemplateImage;
                                // Pumping messages lets the updating-template label be drawn
                                // before the sheets are processed.
                                Application.DoEvents();

                                // Fetch sheet names
                                var sheetNames = (string[])mSWDrawing.GetSheetNames();

                                // Fetch the sheet count
                                var sheetCount = mSWDrawing.GetSheetCount();

                                // Get currenet sheet name so we can re-activate it at the end
                                var currentSheet = (Sheet)mSWDrawing.GetCurrentSheet();
                                // The active sheet's name is saved so the same sheet can be
                                // re-activated after the loop.
                                var currentSheetName = currentSheet.GetName();
                                // The COM sheet object is released straight away, since only its
                                // name is needed.
                                ComObjects.Release(currentSheet);
                                // The reference is cleared so the released COM object is not used
                                // again.
                                currentSheet = null;

                                // Loop through each sheet
                                foreach (var sheetName in sheetNames)
                                {
                                    // Select the sheet
                                    mSWDrawing.ActivateSheet(sheetName);

                                    // Get the current template
                                    var activeDrawingSheet = (Sheet)mSWDrawing.GetCurrentSheet();
                                    // The template path is read from each sheet. A Replace
                                    // operation only touches sheets whose template exactly matches
                                    // CurrentTemplate.Location, compared case-sensitively.
                                    var currentTemplate = activeDrawingSheet.GetTemplateName();

                                    // Grab the sheet and drawing properties
                                    var drawingProperties = (double[])activeDrawingSheet.GetProperties();

                                    // Grab the custom sheet size
                                    var paperWidth = drawingProperties[5];
                                    // The sheet size is kept so that both SetupSheet4 calls below
                                    // keep the sheet at its current dimensions while switching to
                                    // the user-defined paper size.
                                    var paperHeight = drawingProperties[6];

                                    // If we are performing a replace, we must check the sheets template
                                    // matches the current template, if not move on
                                    if (replaceTemplateItem.Operation == ReplaceTemplateOperation.Replace && !string.Equals(replaceTemplateItem.CurrentTemplate.Location, currentTemplate))
                                        continue;

                                    // Save the template path
                                    var templatePath = replaceTemplateItem.Operation == ReplaceTemplateOperation.Reload ? currentTemplate : replaceTemplateItem.NewTemplate.Location;

                                    // Set the template to none first
                                    mSWDrawing.SetupSheet4(sheetName
                                        , ((int)swDwgPaperSizes_e.swDwgPapersUserDefined)
                                        , ((int)swDwgTemplates_e.swDwgTemplateNone)
                                        , drawingProperties[2]
                                        , drawingProperties[3]
                                        , false
                                        , string.Empty
                                        , paperWidth
                                        , paperHeight
                                        , "Default");

                                    // Now set the sheet and the template
                                    var setupWorked = mSWDrawing.SetupSheet4(sheetName, ((int)swDwgPaperSizes_e.swDwgPapersUserDefined)
                                        , ((int)swDwgTemplates_e.swDwgTemplateCustom)
                                        , drawingProperties[2]
                                        , drawingProperties[3]
                                        , Convert.ToBoolean(drawingProperties[4])
                                        , templatePath
                                        , paperWidth
                                        , paperHeight
                                        , string.Empty);

                                    // Force a rebuild
                                    mSWDrawing.ForceRebuild();

                                    // Report Success
                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptReplacedTemplate, sheetName, templatePath), VerboseLevel.Information);

                                    // Release
                                    ComObjects.Release(activeDrawingSheet);
                                    // The reference is cleared so the released COM object is not
                                    // used again.
                                    activeDrawingSheet = null;
                                }

                                // Re-activate current sheet
                                mSWDrawing.ActivateSheet(currentSheetName);
                            }
                            else if (type == typeof(BatchProcess.Jobs.SaveDrawingAsItem))
                            {
                                // Fetch save drawing as item
                                var saveDrawingAsItem = (BatchProcess.Jobs.SaveDrawingAsItem)job;

                                // Ignore if not a drawing
                                if (mSWDrawing == null)
                                    continue;

                                // Set the description picture for saving the drawing
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.SaveDrawingImage;
                                Application.DoEvents();

                                // Get sheet names
                                var sheetNames = (string[])mSWDrawing.GetSheetNames();

                                // Get the sheets to process
                                var sheetsToProcess = saveDrawingAsItem.ProcessSheets(sheetNames);

                                // Get currenet sheet name so we can re-activate it at the end
                                var currentSheet = (Sheet)mSWDrawing.GetCurrentSheet();
                                // The active sheet's name is saved so the same sheet can be
                                // re-activated after the loop.
                                var currentSheetName = currentSheet.GetName();
                                // The COM sheet object is released straight away, since only its
                                // name is needed.
                                ComObjects.Release(currentSheet);
                                // The reference is cleared so the released COM object is not used
                                // again.
                                currentSheet = null;

                                // These flags persist across sheets. In single-file modes, each
                                // format is written only once, on the first sheet, and later
                                // sheets skip it.
                                var printedDXF = false;
                                // The DWG flag works the same way as the DXF flag. In single-file
                                // mode, DWG is only saved on the first sheet.
                                var printedDWG = false;
                                // The PDF flag works the same way. In single-PDF mode, one PDF
                                // holding all the sheets is saved on the first sheet.
                                var printedPDF = false;
                                // The eDrawings flag works the same way. In single-file mode, the
                                // eDrawings export is only saved on the first sheet.
                                var printedEDRW = false;

                                // Save the current settings (to restore later)
                                var prevDXF = SolidWorksInstance.GetUserPreferenceIntegerValue(237);
                                // These application-wide preferences are changed by the exports
                                // below. Their previous values are captured first and restored
                                // after the sheet loop.
                                var prevDXFSheets = SolidWorksInstance.GetUserPreferenceStringListValue(1);
                                // This preference value is saved here and restored after the sheet
                                // loop.
                                var prevDXFExportSpline = SolidWorksInstance.GetUserPreferenceToggle(21);
                                // This preference value is saved here and restored after the sheet
                                // loop.
                                var prevPrintScale = SolidWorksInstance.GetUserPreferenceIntegerValue(253);

                                // Loop through every sheet
                                for (var index = 0; index < sheetsToProcess.Length; index++)
                                {

                                    // -------------------------------------------------------- EXPORT ALL

                                    // Select the sheet, so that the rules read this sheet
                                    mSWDrawing.ActivateSheet(sheetsToProcess[index]);

                                    // Filename
                                    var filename = EvaluateFilenameRule(saveDrawingAsItem.FilenameRule, false, reportWriter);

                                    // Filepath
                                    var exportPath = EvaluateLocationRule(saveDrawingAsItem.SaveLocation, reportWriter);

                                    // If either filename or exportpath are null, the filename evlauator has flagged a skip
                                    if (filename == null || exportPath == null)
                                        continue;

                                    // Get the file options
                                    int fileOptions = 19;
                                    // fileVersion and fileOptions are set once per sheet, but
                                    // the .slddrw branch ORs bits into them. Those bits then carry
                                    // over to any formats that come after it in the same sheet.
                                    var fileVersion = 0;

                                    // Grab the sheet and drawing properties
                                    var activeDrawingSheet = (Sheet)mSWDrawing.GetCurrentSheet();

                                    // Loop through formats and export
                                    foreach (var exportFormat in saveDrawingAsItem.SaveAsFormats.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                                    {
                                        // Report whether any file is actually saved
                                        var shouldSave = false;

                                        // Save PDF settings
                                        ExportPdfData saveExportData = null;

                                        // If this is DXF or DWG, since this can't be done on the 
                                        // export options we must set user preferences to control it, 
                                        // so make sure it's enabled or flagged to save them seperately)
                                        if (string.Equals(exportFormat, ".dxf", StringComparison.InvariantCultureIgnoreCase) || string.Equals(exportFormat, ".dwg", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Naughty, but they won't listen
                                            SolidWorksInstance.SetUserPreferenceToggle(21, true);

                                            // This is only true when single-file mode is on and
                                            // the format is DXF. When single-file mode is off, DXF
                                            // and DWG fall through to the save-every-sheet branch.
                                            var dxf = saveDrawingAsItem.SaveSheetToSingleDXFDWG && string.Equals(exportFormat, ".dxf", StringComparison.InvariantCultureIgnoreCase);
                                            // The same test as the line above, but for the DWG
                                            // format.
                                            var dwg = saveDrawingAsItem.SaveSheetToSingleDXFDWG && string.Equals(exportFormat, ".dwg", StringComparison.InvariantCultureIgnoreCase);

                                            // In single-file mode, preference 253 is set to 0
                                            // before the first DXF save, and later sheets skip DXF
                                            // entirely.
                                            if (dxf)
                                            {
                                                // This applies only on the first sheet, because
                                                // printedDXF stays true for the rest of the sheet
                                                // loop.
                                                if (!printedDXF)
                                                {
                                                    // Preference 253 is set to 0 before the single DXF
                                                    // is saved.
                                                    SolidWorksInstance.SetUserPreferenceIntegerValue(253, 0);
                                                    // This marks the DXF as done so that the remaining
                                                    // sheets do not save it again.
                                                    printedDXF = true;
                                                    // The save goes ahead for this one DXF.
                                                    shouldSave = true;
                                                }
                                            }
                                            else if (dwg)
                                            {
                                                // This applies only on the first sheet, because
                                                // printedDWG stays true for the rest of the sheet
                                                // loop.
                                                if (!printedDWG)
                                                {
                                                    // Preference 253 is set to 0 before the single DWG
                                                    // is saved.
                                                    SolidWorksInstance.SetUserPreferenceIntegerValue(253, 0);
                                                    // This marks the DWG as done so that the remaining
                                                    // sheets do not save it again.
                                                    printedDWG = true;
                                                    // The save goes ahead for this one DWG.
                                                    shouldSave = true;
                                                }
                                            }
                                            else
                                            {
                                                //we save as all sheets
                                                shouldSave = true;
                                            }
                                        }
                                        else if (string.Equals(exportFormat, ".slddrw", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // To save only one sheet we must set the save options
                                            // to silent (no ask dialog popups to be sure)
                                            fileOptions |= 128;
                                            // These flags stay set for the rest of this sheet's
                                            // format list once a .slddrw save has been made.
                                            fileVersion |= 4;

                                            // The drawing file is saved for every sheet that is
                                            // processed.
                                            shouldSave = true;
                                        }
                                        else if (string.Equals(exportFormat, ".pdf", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // In single-PDF mode, the first sheet exports every
                                            // selected sheet into one file. Otherwise, each sheet
                                            // exports only the current sheet.
                                            if (saveDrawingAsItem.SaveSheetToSinglePDF)
                                            {
                                                // This applies only on the first sheet, because
                                                // printedPDF stays true for the rest of the sheet
                                                // loop.
                                                if (!printedPDF)
                                                {
                                                    // Control what sheets to export
                                                    saveExportData = (ExportPdfData)SolidWorksInstance.GetExportFileData((int)swExportDataFileType_e.swExportPdfData);
                                                    // The export data is told exactly which sheets go
                                                    // into the single PDF.
                                                    saveExportData.SetSheets((int)swExportDataSheetsToExport_e.swExportData_ExportSpecifiedSheets, sheetsToProcess);

                                                    // This marks the PDF as done so that the remaining
                                                    // sheets do not save it again.
                                                    printedPDF = true;
                                                    // The save goes ahead for this one combined PDF.
                                                    shouldSave = true;
                                                }
                                            }
                                            else
                                            {
                                                // Control what sheets to export
                                                saveExportData = (ExportPdfData)SolidWorksInstance.GetExportFileData((int)swExportDataFileType_e.swExportPdfData);
                                                // Each sheet's PDF contains only the sheet activated
                                                // above.
                                                saveExportData.SetSheets((int)swExportDataSheetsToExport_e.swExportData_ExportCurrentSheet, null);

                                                // A PDF is saved for every sheet that is processed.
                                                shouldSave = true;
                                            }
                                        }
                                        else if (string.Equals(exportFormat, ".edrw", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // For eDrawings, the sheet selection is controlled
                                            // through preferences 237 and 1, both of which are
                                            // restored after the sheet loop.
                                            if (saveDrawingAsItem.SaveSheetToSingleEDRW)
                                            {
                                                // This applies only on the first sheet, because
                                                // printedEDRW stays true for the rest of the sheet
                                                // loop.
                                                if (!printedEDRW)
                                                {
                                                    // To control what sheets to export just export as a different format to silent later,
                                                    // then set how many sheets to export
                                                    SolidWorksInstance.SetUserPreferenceIntegerValue(237, 3);
                                                    // Preference 1 is given a string built from the
                                                    // sheetsToProcess array.
                                                    SolidWorksInstance.SetUserPreferenceStringListValue(1, sheetsToProcess.ToString());

                                                    // This marks the eDrawings export as done so that
                                                    // the remaining sheets do not save it again.
                                                    printedEDRW = true;
                                                    // The save goes ahead for this one eDrawings export.
                                                    shouldSave = true;
                                                }
                                            }
                                            else
                                            {
                                                // To control what sheets to export just export as a different format to silent later,
                                                // then set how many sheets to export
                                                SolidWorksInstance.SetUserPreferenceIntegerValue(237, 1);
                                                // Here only the current sheet's name is passed, for
                                                // a per-sheet export.
                                                SolidWorksInstance.SetUserPreferenceStringListValue(1, sheetsToProcess[index]);

                                                // An eDrawings file is saved for every sheet that is
                                                // processed.
                                                shouldSave = true;
                                            }
                                        }
                                        else
                                        {
                                            // Any other format is saved as is
                                            shouldSave = true;
                                        }

                                        // Not being saved, move to next iteration
                                        if (!shouldSave)
                                            continue;

                                        // Show for which format
                                        mJobReportProgressForm.DescriptionLabel.Text = string.Format(LocalizedResources.SavingDrawingAs, exportFormat);
                                        // Pumping messages lets the saving label be drawn before
                                        // each save call.
                                        Application.DoEvents();

                                        // Perform Save As
                                        SaveModelAs(
                                            Path.Combine(exportPath, filename) + exportFormat
                                            , saveExportData
                                            , fileVersion
                                            , fileOptions
                                            , reportWriter
                                        );
                                    }

                                    // Release
                                    ComObjects.Release(activeDrawingSheet);
                                    // The reference is cleared so the released COM object is not
                                    // used again.
                                    activeDrawingSheet = null;
                                }

                                // Restore user preferences
                                SolidWorksInstance.SetUserPreferenceIntegerValue(237, prevDXF);
                                // Preferences are restored even when every sheet was skipped. They
                                // are not restored if an exception escapes the loop.
                                SolidWorksInstance.SetUserPreferenceStringListValue(1, prevDXFSheets);
                                // The preference toggle is restored to its value from before the
                                // sheet loop.
                                SolidWorksInstance.SetUserPreferenceToggle(21, prevDXFExportSpline);
                                // The preference integer is restored to its value from before the
                                // sheet loop.
                                SolidWorksInstance.SetUserPreferenceIntegerValue(253, prevPrintScale);

                                // Re-activate current sheet
                                mSWDrawing.ActivateSheet(currentSheetName);
                            }
                            else if (type == typeof(BatchProcess.Jobs.SaveModelAsItem))
                            {
                                // Fetch save model as item
                                var saveAsItem = (BatchProcess.Jobs.SaveModelAsItem)job;

                                // Skip drawings
                                if (mSWDrawing != null)
                                    continue;

                                // Set the description picture for saving the model
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.SaveModelImage;
                                // Pumping messages lets the new picture be drawn before the
                                // exports start.
                                Application.DoEvents();

                                // Get the file options
                                var fileOptions = 19;
                                // These values stay the same for every model export, since no
                                // branch here changes them.
                                var fileVersion = 0;

                                // Fetch all configuration names
                                var configNames = (string[])CurrentModel.GetConfigurationNames();

                                // Get active config
                                var currentConfigurationName = CurrentModel.ConfigurationManager.ActiveConfiguration.Name;

                                // Loop through configurations
                                foreach (var configName in configNames)
                                {
                                    // Skip this configuration if name is different and we don't want all configurations
                                    if (!saveAsItem.SaveAllConfigurations && !string.Equals(configName, currentConfigurationName, StringComparison.InvariantCultureIgnoreCase))
                                        continue;

                                    // Loop through every format and export config
                                    foreach (var exportFormat in saveAsItem.SaveAsFormats.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                                    {
                                        // Fetch config
                                        CurrentModel.ShowConfiguration2(configName);

                                        // -------------------------------------------------------- EXPORT

                                        // Filename
                                        var filename = EvaluateFilenameRule(saveAsItem.FilenameRule, false, reportWriter);

                                        // Filepath
                                        var exportPath = EvaluateLocationRule(saveAsItem.SaveLocation, reportWriter);

                                        // If either filename or exportpath are null, the filename evlauator has flagged a skip
                                        if (filename == null || exportPath == null)
                                            continue;

                                        // Make sure this extension is valid for the current model
                                        if ((mSWPart != null && SaveModelAsItem.IsValidFormat(true, exportFormat)) || (CurrentAssembly != null && SaveModelAsItem.IsValidFormat(false, exportFormat)))
                                        {
                                            // Set the description to tell the user the model is being saved
                                            mJobReportProgressForm.DescriptionLabel.Text = string.Format(LocalizedResources.SavingModelAs, exportFormat);
                                            // Pumping messages lets the saving label be drawn
                                            // before each save call.
                                            Application.DoEvents();

                                            // Perform the save as
                                            SaveModelAs(Path.Combine(exportPath, filename) + exportFormat, null, fileVersion, fileOptions, reportWriter);
                                        }
                                    }
                                }

                                // Reset configuration
                                CurrentModel.ShowConfiguration2(currentConfigurationName);
                            }
                            else if (type == typeof(BatchProcess.Jobs.ImportFileItem))
                            {
                                // Fetch import item
                                var importItem = (BatchProcess.Jobs.ImportFileItem)job;

                                // Only do it on external files
                                if (currentFile.ModelType != ProjectFileType.swDocExternalFile)
                                    continue;

                                // Grab options
                                var filename = EvaluateFilenameRule(importItem.FilenameRule, true, reportWriter);
                                // A null or empty result from either rule falls back to the
                                // external file's own name and folder. This differs from the
                                // save-as jobs, where null means skip.
                                var filepath = EvaluateLocationRule(importItem.SaveLocation, reportWriter);

                                // Default an empty filename as the original filename from the external file
                                if (string.IsNullOrEmpty(filename))
                                    filename = Path.GetFileNameWithoutExtension(currentFile.Path);

                                // Default an empty filepath as the original file path
                                if (string.IsNullOrEmpty(filepath))
                                    filepath = Path.GetDirectoryName(currentFile.ExternalPath);

                                // Join the two
                                var fullPath = Path.Combine(filepath, filename);

                                // Set the description to tell the user the file is being imported
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.ExternalFileLarge;
                                // The label shows both the source path and the target path of the
                                // import.
                                mJobReportProgressForm.DescriptionLabel.Text = string.Format(LocalizedResources.ImportingFile, currentFile.Path, fullPath);
                                // Pumping messages lets the importing label be drawn before the
                                // conversion starts.
                                Application.DoEvents();

                                // Convert this file
                                ImportItem(currentFile, fullPath, importItem.Arguments, importItem.AddToProjectList, reportWriter, ref queue);
                            }
                            else if (type == typeof(BatchProcess.Jobs.FileInfoItem))
                            {
                                // Fetch file info item
                                var fileInfoItem = (BatchProcess.Jobs.FileInfoItem)job;

                                // Only do it on parts, assemblies and drawings
                                if (currentFile.ModelType != ProjectFileType.swDocASSEMBLY && currentFile.ModelType != ProjectFileType.swDocPART && currentFile.ModelType != ProjectFileType.swDocDRAWING)
                                    continue;

                                // Set the description to tell the user the file info is being set
                                mJobReportProgressForm.DescriptionPicture.Image = LocalizedResources.FileInfoLarge;
                                // The label and picture are set before the summary fields are
                                // written.
                                mJobReportProgressForm.DescriptionLabel.Text = LocalizedResources.SettingFileInfo;
                                // Pumping messages lets the label be drawn before the summary
                                // fields are written.
                                Application.DoEvents();

                                // A null rule leaves that summary field untouched. A rule that
                                // evaluates to empty writes an empty string over the field.
                                if (fileInfoItem.Title != null)
                                {
                                    // Process rule
                                    var title = string.Empty;
                                    // The rule's result is written into title, which starts out as
                                    // an empty string.
                                    ProcessRule(fileInfoItem.Title, ref title);

                                    // Set the title
                                    CurrentModel.set_SummaryInfo((int)swSummInfoField_e.swSumInfoTitle, title);

                                    // Report Success
                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptSetFileInfo, LocalizedResources.Title, title), VerboseLevel.Information);
                                }

                                // The Subject field works the same way as Title. A null rule
                                // leaves it untouched.
                                if (fileInfoItem.Subject != null)
                                {
                                    // Process rule
                                    var subject = string.Empty;
                                    // The rule's result is written into subject, which starts out
                                    // as an empty string.
                                    ProcessRule(fileInfoItem.Subject, ref subject);

                                    // Set the subject
                                    CurrentModel.set_SummaryInfo((int)swSummInfoField_e.swSumInfoSubject, subject);

                                    // Report Success
                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptSetFileInfo, LocalizedResources.Subject, subject), VerboseLevel.Information);
                                }

                                // The Author field works the same way as Title. A null rule leaves
                                // it untouched.
                                if (fileInfoItem.Author != null)
                                {
                                    // Process rule
                                    var author = string.Empty;
                                    // The rule's result is written into author, which starts out
                                    // as an empty string.
                                    ProcessRule(fileInfoItem.Author, ref author);

                                    // Set the author
                                    CurrentModel.set_SummaryInfo((int)swSummInfoField_e.swSumInfoAuthor, author);

                                    // Report Success
                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptSetFileInfo, LocalizedResources.Author, author), VerboseLevel.Information);
                                }

                                // The Keywords field works the same way as Title. A null rule
                                // leaves it untouched.
                                if (fileInfoItem.Keywords != null)
                                {
                                    // Process rule
                                    var keywords = string.Empty;
                                    // The rule's result is written into keywords, which starts out
                                    // as an empty string.
                                    ProcessRule(fileInfoItem.Keywords, ref keywords);

                                    // Set the keywords
                                    CurrentModel.set_SummaryInfo((int)swSummInfoField_e.swSumInfoKeywords, keywords);

                                    // Report Success
                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptSetFileInfo, LocalizedResources.Keywords, keywords), VerboseLevel.Information);
                                }

                                // The Comments field works the same way as Title. A null rule
                                // leaves it untouched.
                                if (fileInfoItem.Comments != null)
                                {
                                    // Process rule
                                    var comments = string.Empty;
                                    // The rule's result is written into comments, which starts out
                                    // as an empty string.
                                    ProcessRule(fileInfoItem.Comments, ref comments);

                                    // Set the Comments
                                    CurrentModel.set_SummaryInfo((int)swSummInfoField_e.swSumInfoComment, comments);

                                    // Report Success
                                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptSetFileInfo, LocalizedResources.Comments, comments), VerboseLevel.Information);
                                }
                            }
                        }
                    }
                }
                catch (ModelOpenFailedException)
                {
                    // Ignore dodgy model, move onto next file, exception already handled elsewhere
                }
                catch (PDMException)
                {
                    // Ignore PDM models, move onto next file, exception already handled elsewhere
                }
                catch (Exception ex)
                {
                    // Any other exception is logged against the current file and processing
                    // carries on with the next file. The remaining jobs for this file are not run.
                    reportWriter.WriteEntry(string.Format(LocalizedResources.RptUnknownError, ex.Message), VerboseLevel.Error);
                }
                finally
                {
                    // Usually end the file reporting for these jobs
                    reportWriter.EndClass();
                }

                // If we are cancelling...
                if (mJobReportProgressForm.Cancelled)
                    break;
            }



            //
            // BACK TO NORMAL
            //

            // Enable any messages or warnings to be popped up and handled
            SetupSWEnvironment(true);

            //clear what we've have saved
            ClearTempExternalFileFolder();



            //
            // REPORTING
            //

            // End reporting
            string logFile = reportWriter.End();

            // Close progress bar
            mJobReportProgressForm.Close();
            // The field is cleared once the dialog is closed, so it is null again between runs.
            mJobReportProgressForm = null;



            // Restore reference settings
            cbReferenceMode.Checked = referenceProcessing;
            // The reference mode checkbox is switched back on only at the end, after all files
            // have run. An exception that escapes this method would leave it unchecked.
            return logFile;
        }

        #endregion
    }
}
