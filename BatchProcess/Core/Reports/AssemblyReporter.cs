/*
 * Builds an HTML bill-of-materials style report for an assembly structure from an XML template and
 * an optional HTML style snippet, shows it in an embedded browser, and saves or prints it.
 * Templates and styles found in the search paths fill two dictionaries and their combos. Every
 * combo or checkbox change goes through RefreshReport, which reloads the template and calls
 * CreateReport. CreateReport walks the structure once, filling one list of ColumnData rows per
 * table through GetColumnValue, then evaluates math expressions, sorts with ColumnSorter and
 * writes the HTML to a file. Save and Print first need a generated report, because DoPrompts
 * rewrites a copy of that file with prompt answers, and the copy is what gets saved, printed and
 * logged.
 */
using BatchProcess.Core;
using BatchProcess.Core.Support;
using BatchProcess.Core.Support.IO;
using BatchProcess.CustomControls;
using BatchProcess.Support.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using UI.Glass;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// The structure, task pane and search paths are fixed when the form is built, so each instance
    /// reports on one assembly structure.
    /// </summary>
    internal class AssemblyReporter : Form
    {
        #region Members

        /// <summary>
        /// Documents folder path for generated reports, set by CreateReport; DoPrompts navigates to
        /// it, so it is null until a report has been created.
        /// </summary>
        private string mTempReportPath;
        /// <summary>
        /// Path of the last generated, unprompted report; DoPrompts reads its text so prompt
        /// markers are still present on every run.
        /// </summary>
        private string mReportFile;
        /// <summary>
        /// Path of the copy with prompt values filled in, written by DoPrompts; Save, Print and
        /// their logs read this file, not mReportFile.
        /// </summary>
        private string mPromptedReportFile;
        /// <summary>
        /// Public, and set only by CreateReport, which also creates the folder.
        /// </summary>
        public string TempPreviewImagePath;
        private readonly AssemblyStructure mAssemblyStructure;
        /// <summary>
        /// Replaced on each refresh that has a selected template; Save, Print, the project list
        /// button and the historical data button all read it.
        /// </summary>
        private ReportTemplate mReportTemplate;
        private readonly BPTaskpane mTaskpane;
        /// <summary>
        /// Written by the style handler; CreateReport takes the style text from StyleCombo's
        /// selection itself.
        /// </summary>
        private string mCurrentStyleSheet;
        /// <summary>
        /// Recreated from the template path on each refresh; it supplies the remembered prompt
        /// values and receives save and print log entries.
        /// </summary>
        private LogDatabase mLogDatabase;
        private readonly string[] mSearchPaths;

        /// <summary>
        /// Passed to every configuration refresh.
        /// </summary>
        private readonly bool mTraverseOldStyle = false;

        private readonly PromptForm mPromptForm = new PromptForm();

        /// <summary>
        /// Template name (file name without extension) to full path. A name seen earlier keeps its
        /// first path.
        /// </summary>
        private readonly Dictionary<string, string> mReportTemplatePaths = new Dictionary<string, string>();
        /// <summary>
        /// Style name to the complete style text, which is pasted into the report head as is. The
        /// first entry is always the default with empty text.
        /// </summary>
        private readonly Dictionary<string, string> mStyleSheets = new Dictionary<string, string>();
        /// <summary>
        /// Row values keyed by component path, or by assembly name for the top-level row; filled
        /// during CreateReport and passed by ref to GetParentValues while sorting, which is why it
        /// is not readonly.
        /// </summary>
        private Dictionary<string, string[]> mColumnValuesFromPath = new Dictionary<string, string[]>();

        /// <summary>
        /// Answers from the latest DoPrompts run, cleared at its start and stored with each save or
        /// print log entry.
        /// </summary>
        private readonly List<ReportPromptResult> mPromptResults = new List<ReportPromptResult>();

        /// <summary>
        /// One instance is reused for every click of the historical data button.
        /// </summary>
        private readonly HistoricalDataForm mHistoricalForm = new HistoricalDataForm();
        #endregion

        #region Properties

        /// <summary>
        /// Log of the currently loaded template; null until a refresh has loaded one.
        /// </summary>
        public LogDatabase ReportLog
        {
            get { return mLogDatabase; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// All lists are filled first, then default selections are made with the
        /// SelectedIndexChanged handlers detached, so that picking defaults triggers no refresh. A
        /// single refresh with tryDefaultStyle true then follows, so the template's own style wins
        /// over the preselected one.
        /// </summary>
        public AssemblyReporter(BPTaskpane taskpane, AssemblyStructure structure, string[] searchPaths, bool traverseOldStyle)
        {
            InitializeComponent();

            mTraverseOldStyle = traverseOldStyle;

            mSearchPaths = searchPaths;
            mTaskpane = taskpane;
            mAssemblyStructure = structure;
            ConfigurationCombo.Items.AddRange(mAssemblyStructure.AssemblyConfigurations);

            // Find all the report templates in the search paths
            FindReportTemplates();

            FindReportStyles();

            // Turn off all the events
            ConfigurationCombo.SelectedIndexChanged -= ConfigurationCombo_SelectedIndexChanged;
            TemplateCombo.SelectedIndexChanged -= TemplateCombo_SelectedIndexChanged;
            StyleCombo.SelectedIndexChanged -= StyleCombo_SelectedIndexChanged;
            
            // Configurations are matched by name, ignoring case; when none matches, the combo is
            // left with no selection.
            foreach (object o in ConfigurationCombo.Items)
            {
                if (String.Equals(o.ToString(), mAssemblyStructure.CurrentConfiguration.Name, StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    ConfigurationCombo.SelectedItem = o;
                    break;
                }
            }

            // StyleCombo always holds at least the default entry, so it ends up at index 0; the
            // template combo may be empty.
            if (TemplateCombo.Items.Count > 0)
                TemplateCombo.SelectedIndex = 0;
            if (StyleCombo.Items.Count > 0)
                StyleCombo.SelectedIndex = 0;
            
            // Turn on all the events
            ConfigurationCombo.SelectedIndexChanged += ConfigurationCombo_SelectedIndexChanged;
            // Reattached only after the defaults are set, so from here on each user change
            // refreshes the report.
            TemplateCombo.SelectedIndexChanged += TemplateCombo_SelectedIndexChanged;
            StyleCombo.SelectedIndexChanged += StyleCombo_SelectedIndexChanged;



            // Create the report
            RefreshReport(true, traverseOldStyle);
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Finds the templates in the search paths
        /// </summary>
        private void FindReportTemplates()
        {
            // For each .xml file returned from the search paths, only the first path seen for a
            // given name is kept and listed; later files with the same name are ignored.
            foreach (string file in FileHelper.GetFiles(new string[] { ".xml" }, mSearchPaths, true))
            {
                string fileName = Path.GetFileNameWithoutExtension(file);
                if (mReportTemplatePaths.ContainsKey(fileName) == false)
                {
                    mReportTemplatePaths.Add(fileName, file);
                    TemplateCombo.Items.Add(fileName);
                }
            }
        }

        /// <summary>
        /// Finds the styles in the search paths
        /// </summary>
        private void FindReportStyles()
        {
            // The default entry has empty style text and is always added first at index 0, the
            // fallback that RefreshReport uses.
            AddStyleSheet(String.Format("({0})", LocalizedResources.Default), string.Empty);

            foreach (string file in FileHelper.GetFiles(new string[] { ".htm" }, mSearchPaths, true))
            {
                string fileName = Path.GetFileNameWithoutExtension(file);
                // Duplicate names keep the first file; the whole file text is read at once and
                // stored as the style.
                if (mStyleSheets.ContainsKey(fileName) == false)
                    AddStyleSheet(fileName, File.ReadAllText(file));
            }

            
        }

        /// <summary>
        /// Keeps the dictionary and the combo in step; Add throws on a duplicate name, so callers
        /// check the name first.
        /// </summary>
        private void AddStyleSheet(string name, string style)
        {
            mStyleSheets.Add(name, style);
            StyleCombo.Items.Add(name);
        }

        /// <summary>
        /// Refreshes the report in the form
        /// </summary>
        private void RefreshReport(bool tryDefaultStyle, bool traverseOldStyle)
        {
            // Any exception from configuration refresh, template loading or report writing is
            // caught here and shown in a message box instead of reaching the event handler.
            try
            {
                // Runs on every call, even when no template is selected.
                mAssemblyStructure.RefreshConfiguration(traverseOldStyle);

                // With no template listed, a localized message is shown instead of a report.
                if (TemplateCombo.SelectedItem == null)
                {
                    webBrowser1.DocumentText = LocalizedResources.NoAssemblyReportTemplates;
                }
                else
                {
                    string templatePath = mReportTemplatePaths[TemplateCombo.SelectedItem.ToString()];

                    // A new log database is opened per refresh, tied to the selected template
                    // path.
                    mLogDatabase = new LogDatabase(templatePath);

                    mReportTemplate = new ReportTemplate(this, mAssemblyStructure, templatePath, mTaskpane);

                    // The style handler is detached so that setting the selection cannot call
                    // RefreshReport again from inside itself. When the template's StyleName is
                    // null or not a known style, the default at index 0 is chosen.
                    if (tryDefaultStyle == true)
                    {
                        StyleCombo.SelectedIndexChanged -= StyleCombo_SelectedIndexChanged;
                        StyleCombo.SelectedItem = mReportTemplate.StyleName;
                        if (!mStyleSheets.ContainsKey(mReportTemplate.StyleName ?? string.Empty))
                            StyleCombo.SelectedIndex = 0;
                        StyleCombo.SelectedIndexChanged += StyleCombo_SelectedIndexChanged;
                    }

                    if (mReportTemplate.IsValid == false)
                    {
                        // An invalid template shows its error message in the browser and no report
                        // is written.
                        webBrowser1.DocumentText = LocalizedResources.InvalidTemplateFile.Replace("{0}", mReportTemplate.ErrorMessage);
                    }
                    else
                    {
                        CreateReport(mReportTemplate);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected error generating report. " + ex.ToString(), "Unexpected Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Creates the HTML string and loads it into the browser
        /// </summary>
        private void CreateReport(ReportTemplate template)
        {
            // Reports are written under Documents in BatchProcess\Reports, and both this folder
            // and its PreviewImages subfolder are created when missing.
            mTempReportPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.None), @"BatchProcess\Reports");
            if (Directory.Exists(mTempReportPath) == false)
                Directory.CreateDirectory(mTempReportPath);

            TempPreviewImagePath = Path.Combine(mTempReportPath, "PreviewImages");
            if (Directory.Exists(TempPreviewImagePath) == false)
                Directory.CreateDirectory(TempPreviewImagePath);

            // The document is built in order: the template header, a head with the title and the
            // selected style text, the template body text, then one heading and HTML table per
            // non-empty table. StyleCombo must have a selection here.
            StringBuilder reportOutput = new StringBuilder(4000);
            reportOutput.AppendLine(template.HTMLHeader);
            reportOutput.AppendLine("<html>");
            reportOutput.AppendLine("<head>");
            reportOutput.AppendLine(String.Format("<title>{0}</title>", template.HTMLTitle));
            reportOutput.AppendLine(mStyleSheets[StyleCombo.SelectedItem.ToString()]);
            reportOutput.AppendLine("</head>");
            reportOutput.AppendLine("<body>");
            reportOutput.AppendLine(template.BodyText);

            #region First pass output/call back functions

            // Moves the structure back to its start so that the MoveNext loop below visits every
            // component from the beginning.
            mAssemblyStructure.ResetPosition();

            // First pass
            // Read each line (assembly) and fill the arrays with source data
            List<string> colValues = new List<string>();
            List<string> keys = new List<string>();
            // Cleared each run so sorting sees only this run's rows.
            mColumnValuesFromPath.Clear();

            // Dictionary of tables with corresponding tabled arrays
            Dictionary<ReportTable, List<ColumnData>> tableData = new Dictionary<ReportTable, List<ColumnData>>();

            // Expressions are collected from all tables and evaluated only after every row exists,
            // because each one finds its target row by lookup id.
            List<MathExpression> expressions = new List<MathExpression>();
            bool isExpression = false;

            // First pass: each table gets its header row and, optionally, a row for the top-level
            // assembly before any component is visited.
            foreach (ReportTable table in template.Tables)
            {
                // A fresh id per table, so an expression on the top-level row resolves to that
                // table's row.
                Guid topLevelLookup = Guid.NewGuid();

                if (tableData.ContainsKey(table) == false)
                    tableData.Add(table, new List<ColumnData>());
                List<ColumnData> tableValues = tableData[table];

                colValues.Clear();
                keys.Clear();
                foreach (ReportColumn column in table.Columns)
                {
                    keys.Add(column.ColumnKey);
                    colValues.Add(column.Title);
                }

                // Keys follow the order of Columns, so an index from ColumnIndex selects the same
                // cell in every row.
                table.ColumnKeys = keys.ToArray();

                // Add the headers
                tableValues.Add(new ColumnData(Guid.Empty, Guid.NewGuid(), colValues.ToArray(), null, String.Empty, 0, 0, false));

                // The header row took a copy of the titles, so the list can be reused for the
                // top-level row.
                colValues.Clear();

                if (table.IncludeTopLevelAssembly == true)
                {
                    bool isFilteredOut = table.IsFilteredOut(mReportTemplate, mAssemblyStructure.AssemblyComponent, true);

                    // Filtered-out rows are kept only when the template sets ShowOnMissing; they
                    // are then marked FilteredOut and styled differently.
                    if (table.IncludeTopLevelAssembly == true && (isFilteredOut == false || mReportTemplate.ShowOnMissing == true))
                    {
                        // firstCol stays false for the top-level row, so no indentation prefix is
                        // added to its first column.
                        bool firstCol = false;
                        int assColI = 0;
                        int colVisibleI = 0;
                        ColumnData toplevelComponentColumnData = null;
                        bool group = false;
                        // Each Group column is computed in test mode and compared, ignoring case,
                        // with the same column of the rows collected so far; the first matching
                        // row becomes the row to merge into and the search stops.
                        foreach (ReportColumn column in table.Columns)
                        {
                            // Pre-flight the group
                            if (column.Group == true)
                            {
                                group = true;
                                string colValTest = GetColumnValue(topLevelLookup, false, ref firstCol, ref isExpression, ref toplevelComponentColumnData, colVisibleI, table, ref template, column, ref tableValues, ref colValues, ref expressions, true, 1, false);
                                toplevelComponentColumnData = tableValues.FirstOrDefault(f => String.Equals(f.Columns[assColI], colValTest, StringComparison.InvariantCultureIgnoreCase));
                                if (toplevelComponentColumnData != null)
                                    break;
                            }
                            colVisibleI++;
                            assColI++;
                        }

                        // Add columns to col values for all possible types
                        assColI = 0;
                        colVisibleI = 0;
                        foreach (ReportColumn column in table.Columns)
                        {
                            // Item count 1 is passed, so a Sum column on the top-level row keeps
                            // its own value.
                            GetColumnValue(topLevelLookup, true, ref firstCol, ref isExpression, ref toplevelComponentColumnData, colVisibleI, table, ref template, column, ref tableValues, ref colValues, ref expressions, false, 1, group);
                            colVisibleI++;
                            assColI++;
                        }

                        // Unlike component rows, the top-level row is added even when it matched a
                        // group row; it has indentation 0, item count 1 and no component.
                        tableValues.Add(new ColumnData(topLevelLookup, mAssemblyStructure.AssemblyComponent.ID, colValues.ToArray(), null, mAssemblyStructure.AssemblyPath, 0, 1, isFilteredOut));
                        // The top-level row is keyed by assembly name, not by path; only the
                        // first table's row is kept.
                        if (mColumnValuesFromPath.ContainsKey(mAssemblyStructure.AssemblyName) == false)
                            mColumnValuesFromPath.Add(mAssemblyStructure.AssemblyName, colValues.ToArray());
                        colValues.Clear();
                    }
                }
            }

            // Start the traversal
            while (mAssemblyStructure.MoveNext() == true)
            {
                // The component's document is held open only while its columns are read and is
                // released at the end of this pass, also when reading fails.
                mAssemblyStructure.CurrentComponent.AccessDocument();

                try
                {
                    // Create the values per table
                    foreach (ReportTable table in template.Tables)
                    {
                        // One lookup per component and table, so each expression finds its own table's row.
                        Guid lookup = Guid.NewGuid();
                        // Every table got its list in the first pass, so this lookup cannot miss.
                        List<ColumnData> tableValues = tableData[table];
                        bool isFilteredOut = table.IsFilteredOut(mReportTemplate, mAssemblyStructure.CurrentComponent, false);
                        if (isFilteredOut == true && mReportTemplate.ShowOnMissing == false)
                            continue;

                        // Called once for each table that keeps the component.
                        mAssemblyStructure.AddCurrentItemToUnfilteredList();

                        colValues.Clear();
                        keys.Clear();

                        #region Iterate columns and group if needed
                        // Iterate columns and group if needed
                        // Can't do a straight iteration like the values because we don't know what the group values are going to look like
                        bool firstCol = true;
                        // The grouping search works as for the top-level row, but firstCol is
                        // true, so with IndentBOM the test value carries the indentation prefix.
                        int colVisibleI = 0;
                        int colI = 0;
                        ColumnData existingColumnData = null;
                        bool group = false;
                        foreach (ReportColumn column in table.Columns)
                        {
                            // Pre-flight the group
                            if (column.Group == true)
                            {
                                group = true;
                                string colValTest = GetColumnValue(lookup, false, ref firstCol, ref isExpression, ref existingColumnData, colVisibleI, table, ref template, column, ref tableValues, ref colValues, ref expressions, true, mAssemblyStructure.CurrentComponent.ItemCount, false);
                                existingColumnData = tableValues.FirstOrDefault(f => String.Equals(f.Columns[colI], colValTest, StringComparison.InvariantCultureIgnoreCase));
                                if (existingColumnData != null)
                                    break;
                            }
                            colVisibleI++;
                            colI++;
                        }
                        #endregion

                        #region Store values and group if needed
                        // Add columns to col values for all possible types
                        colI = 0;
                        colVisibleI = 0;
                        // firstCol is reset after the first column, so only the first column of a
                        // stored row is indented.
                        foreach (ReportColumn column in table.Columns)
                        {
                            GetColumnValue(lookup, false, ref firstCol, ref isExpression, ref existingColumnData, colVisibleI, table, ref template, column, ref tableValues, ref colValues, ref expressions, false, mAssemblyStructure.CurrentComponent.ItemCount, group);
                            firstCol = false;
                            colVisibleI++;
                            colI++;

                        }
                        #endregion

                        // Depending on group attributes, commit the group or add a new one
                        if (existingColumnData == null)
                        {
                            // A new row is added only when no group match was found; otherwise
                            // GetColumnValue has already merged the values into the matched row.
                            // The level is one deeper when a top-level row is shown, and the row
                            // keeps the component's item count.
                            tableValues.Add(new ColumnData(lookup, mAssemblyStructure.CurrentComponent.ID, colValues.ToArray(), mAssemblyStructure.CurrentComponent, mAssemblyStructure.CurrentComponent.Path, mAssemblyStructure.CurrentIndentationLevel + (table.IncludeTopLevelAssembly == true ? 1 : 0), mAssemblyStructure.CurrentComponent.ItemCount, isFilteredOut));
                            if (mColumnValuesFromPath.ContainsKey(mAssemblyStructure.CurrentComponent.Path) == false)
                                mColumnValuesFromPath.Add(mAssemblyStructure.CurrentComponent.Path, colValues.ToArray());
                        }
                    }
                }
                finally
                {
                    // Runs even when a column read throws, so the document opened above is always
                    // released.
                    mAssemblyStructure.CurrentComponent.ReleaseDocument();
                }
            }

            // Crunch the math
            foreach (MathExpression expression in expressions)
            {
                // Each expression updates the first row with its lookup id. A component merged
                // into an existing group row never adds a row with its own lookup, so its
                // expressions find nothing and are skipped.
                foreach (List<ColumnData> columns in tableData.Values)
                {
                    ColumnData foundData = columns.FirstOrDefault(g => g.LookupID == expression.OutputColumnLookup);
                    if (foundData != null)
                    {
                        expression.Evaluate(ref foundData);
                        break;
                    }
                }

            }
            #endregion

            // Write the data

            // Write outputs
            foreach (KeyValuePair<ReportTable, List<ColumnData>> kvp in tableData)
                kvp.Key.OutputTable = kvp.Value;

            // Second pass: tables are written in template order; a table with an empty output list
            // writes nothing.
            foreach (ReportTable table in template.Tables)
            {
                if (table.OutputTable.Count == 0)
                    continue;

                reportOutput.AppendLine(String.Format("<H2>{0}</H2>", table.Title));
                reportOutput.AppendLine("<Table Class=\"ReportTable\">");

                bool firstRow = true;
                bool firstData = true;
                // Row 0 is always the header row added in the first pass.
                ColumnData headerData = table.OutputTable[0];
                string[] headers = headerData.Columns;

                // Sort the table data
                List<ColumnData> dataToSort = new List<ColumnData>();
                // Only data rows are sorted; the table is then rebuilt with a new header row
                // first.
                for (int i = 1; i < table.OutputTable.Count; i++)
                    dataToSort.Add(table.OutputTable[i]);

                if (table.ColumnSorts.Length > 0)
                {
                    // List.Sort with ColumnSorter; sorts are applied in template order, and later
                    // sorts break ties.
                    dataToSort.Sort(delegate(ColumnData a, ColumnData b)
                    {
                        return ColumnSorter(a, b, table, 0);
                    });
                }

                table.OutputTable.Clear();
                table.OutputTable.Add(new ColumnData(Guid.Empty, Guid.Empty, headers, null, String.Empty, 0, 0, false));
                table.OutputTable.AddRange(dataToSort.ToArray());

                // Maps the column index of each separator sort to the last value seen. Two
                // separator sorts on the same column would make Add throw.
                Dictionary<int, string> sortByColumns = new Dictionary<int, string>();
                foreach (ColumnSort sort in table.ColumnSorts)
                    if (sort.Seperator == true)
                        sortByColumns.Add(ColumnIndex(sort.ColumnKey, table.ColumnKeys), String.Empty);

                string bandedText = String.Empty;

                // Flatten the table tree in the case there are parent comps to indent
                Queue<ColumnData> flatData = new Queue<ColumnData>();
                // Each row is followed directly by its ChildComponents, so child rows appear right
                // under their parent.
                foreach (ColumnData d in table.OutputTable)
                {
                    flatData.Enqueue(d);
                    foreach (ColumnData cd in d.ChildComponents)
                        flatData.Enqueue(cd);
                }

                foreach (var d in flatData)
                {
                    string[] cols = d.Columns;
                    string extraClasses = string.Empty;
                    bool separatorChanged = false;

                    // The header and the first data row never change the band; after that, any
                    // change in a separator column flips it. Example: with a separator on a
                    // material column and rows Steel, Steel, Brass, Brass, Steel, the third row
                    // starts the banded class and the fifth clears it.
                    if (firstData == false)
                    {
                        foreach (int key in sortByColumns.Keys)
                        {
                            if (sortByColumns[key] != cols[key])
                                separatorChanged = true;
                        }
                    }

                    // Updated for every row, header included, so each comparison is against the
                    // row just written.
                    foreach (int k in sortByColumns.Keys.ToList())
                        sortByColumns[k] = cols[k];

                    if (separatorChanged == true)
                    {
                        if (bandedText == String.Empty)
                            bandedText = "Banded";
                        else
                            bandedText = String.Empty;
                    }

                    // Filtered-out rows get the template's style class on each of their cells.
                    if (d.FilteredOut == true)
                        extraClasses = mReportTemplate.ShowOnMissingStyleClass;

                    reportOutput.AppendLine("<tr>");
                    bool isFirstCol = true;
                    int colIndex = 0;
                    foreach (string s in cols)
                    {
                        // Hidden columns write no cell but still move the index, so when column 0
                        // is hidden no cell gets the first-column class.
                        if (table.Columns[colIndex].Hidden == false)
                        {
                            if (firstRow == true)
                                reportOutput.AppendLine(String.Format("<th Class=\"ReportCell {1}\">{0}</th>", s, extraClasses));
                            else if (isFirstCol == true)
                                reportOutput.AppendLine(String.Format("<td Class=\"ReportCellFirstColumn {1}\">{0}</td>", s, extraClasses));
                            else
                                reportOutput.AppendLine(String.Format("<td Class=\"ReportCell{0} {2}\">{1}</td>", bandedText, s, extraClasses));
                        }
                        isFirstCol = false;
                        colIndex++;
                    }
                    reportOutput.AppendLine("</tr>");

                    if (firstRow == false)
                        firstData = false;
                    firstRow = false;

                }

                reportOutput.AppendLine("</table>");
                reportOutput.AppendLine("<br />");
            }

            reportOutput.AppendLine("</body>");
            reportOutput.AppendLine("</html>");

            // Output it to the file
            string reportPath = mTempReportPath + String.Format("\\{0}.htm", FileHelper.MakeValidFileName(template.HTMLTitle));
            File.WriteAllText(reportPath, reportOutput.ToString());
            mReportFile = reportPath;

            webBrowser1.Url = new Uri(reportPath);
        }

        /// <summary>
        /// Works out one cell's text: the column's value from the template, or its blank value when
        /// that trims to empty, with an indentation prefix on an indented first column. In test
        /// runs it only returns the text. Otherwise the text is appended to columnValues, or merged
        /// into existingColumnData according to the column's Mode. Math expression columns produce
        /// empty text and, outside test runs, add an expression bound to lookupID and to the column
        /// index.
        /// </summary>
        private string GetColumnValue(Guid lookupID, bool topLevel, ref bool firstCol, ref bool isMathExpression, ref ColumnData existingColumnData, int colVisibleI, ReportTable table, ref ReportTemplate template, ReportColumn column, ref List<ColumnData> columnData, ref List<string> columnValues, ref List<MathExpression> mathExpressions, bool testRun, int itemCount, bool group)
        {
            isMathExpression = false;
            string columnValue = String.Empty;
            if (column.ValueElement.Element("MathExpression") != null)
            {
                isMathExpression = true;
                if (testRun == false)
                    mathExpressions.Add(new MathExpression(lookupID, column.ValueElement.Element("MathExpression"), colVisibleI, table.ColumnKeys));
            }
            else
            {
                columnValue = template.GetValue(column.ValueElement, topLevel);

                if (columnValue.Trim() == String.Empty)
                    columnValue = template.GetValue(column.BlankValueElement, topLevel);

                // The prefix is TextHelper.Repeat of IndentedValue with the structure's current
                // indentation level, plus one when a top-level row is shown; top-level calls pass
                // firstCol false and get no prefix.
                if (firstCol == true && mAssemblyStructure.IndentBOM == true)
                    columnValue = TextHelper.Repeat(mReportTemplate.IndentedValue, mAssemblyStructure.CurrentIndentationLevel + (table.IncludeTopLevelAssembly == true ? 1 : 0)) + columnValue;
            }

            if (testRun == true)
                return columnValue;

            // Process group functions here
            if (existingColumnData != null || group == true)
            {
                switch (column.Mode)
                {
                    case ReportColumnMode.First:
                        {
                            if (existingColumnData == null)
                                columnValues.Add(columnValue);
                            break;
                        }
                    case ReportColumnMode.Last:
                        {
                            if (existingColumnData == null)
                                columnValues.Add(columnValue);
                            else
                                existingColumnData.Columns[colVisibleI] = columnValue;
                            break;
                        }
                    case ReportColumnMode.Min:
                        {
                            if (existingColumnData == null)
                                columnValues.Add(columnValue);
                            else if (MathHelper.IsNumber(columnValue) == true && MathHelper.IsNumber(existingColumnData.Columns[colVisibleI]) == true)
                                existingColumnData.Columns[colVisibleI] = Math.Min(decimal.Parse(columnValue), decimal.Parse(existingColumnData.Columns[colVisibleI])).ToString();
                            break;
                        }
                    case ReportColumnMode.Max:
                        {
                            if (existingColumnData == null)
                                columnValues.Add(columnValue);
                            else if (MathHelper.IsNumber(columnValue) == true && MathHelper.IsNumber(existingColumnData.Columns[colVisibleI]) == true)
                                existingColumnData.Columns[colVisibleI] = Math.Max(decimal.Parse(columnValue), decimal.Parse(existingColumnData.Columns[colVisibleI])).ToString();
                            break;
                        }
                    // Example: a new group row with value 2.5 and item count 4 stores 10.0. A
                    // later component with 1.5 and item count 2 makes it 13.0. Min and Max ignore
                    // item counts.
                    case ReportColumnMode.Sum:
                        {
                            if (existingColumnData == null)
                            {
                                if (MathHelper.IsNumber(columnValue) == true)
                                    columnValues.Add((decimal.Parse(columnValue) * itemCount).ToString());
                                else
                                    columnValues.Add(String.Empty);
                            }
                            else if (MathHelper.IsNumber(columnValue) == true && MathHelper.IsNumber(existingColumnData.Columns[colVisibleI]) == true)
                            {
                                existingColumnData.Columns[colVisibleI] = (decimal.Parse(columnValue) * itemCount + decimal.Parse(existingColumnData.Columns[colVisibleI])).ToString();
                            }
                            break;
                        }
                }
            }
            else
            {
                // Tables with no Group column store the value unchanged, so Sum is not multiplied
                // by item count there.
                columnValues.Add(columnValue);
            }

            return columnValue;
        }

        /// <summary>
        /// Compares two data rows by the sort at sorterIndex and moves on to the next sort only on
        /// a tie. Without IndentBOM it compares the sort column's text directly. With IndentBOM it
        /// keeps the tree shape: the top-level row comes first, then rows are ordered by their
        /// ancestors' values level by level, a child comes after its parent, and component Name2
        /// breaks the last tie.
        /// </summary>
        private int ColumnSorter(ColumnData a, ColumnData b, ReportTable table, int sorterIndex)
        {
            ColumnSort columnSorter = table.ColumnSorts[sorterIndex];
            string key = columnSorter.ColumnKey;
            int index = ColumnIndex(key, table.ColumnKeys);

            if (mAssemblyStructure.IndentBOM == true)
            {
                if (table.IncludeTopLevelAssembly == true)
                {
                    // With a top-level row shown, only that row has level 0, so it always sorts
                    // first; every row past this check has a component.
                    if (a.IndentationLevel == 0 && b.IndentationLevel == 0)
                        return 0;
                    if (a.IndentationLevel == 0)
                        return -1;
                    if (b.IndentationLevel == 0)
                        return 1;
                }

                // Ancestor chains are built from the row values stored by path during the first
                // pass.
                List<KeyValuePair<string, string[]>> parentValuesA = a.Component.GetParentValues(ref mColumnValuesFromPath);
                List<KeyValuePair<string, string[]>> parentValuesB = b.Component.GetParentValues(ref mColumnValuesFromPath);

                int retValue = 0;

                for (int i = 0; i < Math.Min(parentValuesA.Count, parentValuesB.Count); i++)
                {
                    KeyValuePair<string, string[]> kvpA = parentValuesA[i];
                    KeyValuePair<string, string[]> kvpB = parentValuesB[i];

                    // When the ancestors at the previous level are different components whose
                    // values tied, the search stops there.
                    if (i > 0 && parentValuesA[i - 1].Key != parentValuesB[i - 1].Key)
                        break;

                    // A missing ancestor key sorts after the other row in ascending order and
                    // before it in descending order.
                    if (kvpA.Key == null)
                    {
                        if (columnSorter.Order == ColumnSortOrder.Ascending)
                            retValue = 1;
                        else
                            retValue = -1;
                        break;
                    }

                    if (kvpB.Key == null)
                    {
                        if (columnSorter.Order == ColumnSortOrder.Ascending)
                            retValue = -1;
                        else
                            retValue = 1;
                        break;
                    }

                    // The sort column's text from each ancestor, or empty when the ancestor has no
                    // stored values.
                    string valA = kvpA.Value == null ? string.Empty : kvpA.Value[index];
                    string valB = kvpB.Value == null ? string.Empty : kvpB.Value[index];

                    if (columnSorter.Order == ColumnSortOrder.Ascending)
                        retValue = valA.CompareTo(valB);
                    else
                        retValue = valB.CompareTo(valA);

                    if (retValue != 0)
                        break;
                }

                if (retValue == 0)
                {
                    // On a tie, a row with a longer chain that the other row contains sorts after
                    // it. Example: B contains A, A's chain has 3 entries and B's has 2, so A sorts
                    // after B.
                    if (parentValuesA.Count != parentValuesB.Count)
                    {
                        if (parentValuesA.Count > parentValuesB.Count)
                        {
                            if (mAssemblyStructure.ContainsChild(b.ID, a.ID) == true)
                                return 1;
                        }
                        else
                        {
                            if (mAssemblyStructure.ContainsChild(a.ID, b.ID) == true)
                                return -1;
                        }
                    }

                    if (sorterIndex < table.ColumnSorts.Length - 1)
                        return ColumnSorter(a, b, table, ++sorterIndex);
                    else
                    {
                        // Return by name
                        if (columnSorter.Order == ColumnSortOrder.Ascending)
                            return a.Component.Component.Name2.CompareTo(b.Component.Component.Name2);
                        else
                            return b.Component.Component.Name2.CompareTo(a.Component.Component.Name2);
                    }
                }
                else
                    return retValue;
            }
            else
            {
                // Uses string.CompareTo, a culture-sensitive comparison, so numbers stored as text
                // sort character by character: "10" sorts before "9".
                int retValue = 0;

                if (columnSorter.Order == ColumnSortOrder.Ascending)
                    retValue = a.Columns[index].CompareTo(b.Columns[index]);
                else
                    retValue = b.Columns[index].CompareTo(a.Columns[index]);

                if (retValue == 0 && sorterIndex < table.ColumnSorts.Length - 1)
                    return ColumnSorter(a, b, table, ++sorterIndex);
                else
                    return retValue;

            }
        }

        /// <summary>
        /// Matches keys ignoring case; a key that is not found returns 0, so such a sort or
        /// separator silently uses the first column.
        /// </summary>
        private int ColumnIndex(string key, string[] keys)
        {
            int colIndex = 0;
            for (int i = 0; i < keys.Length; i++)
            {
                if (String.Equals(key, keys[i], StringComparison.InvariantCultureIgnoreCase))
                {
                    colIndex = i;
                    break;
                }
            }
            return colIndex;
        }

        /// <summary>
        /// Switches the structure's configuration, then refreshes while keeping the chosen style.
        /// </summary>
        private void ConfigurationCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            mAssemblyStructure.SetConfiguration(ConfigurationCombo.SelectedItem.ToString(), mTraverseOldStyle);
            RefreshReport(false, mTraverseOldStyle);
        }

        /// <summary>
        /// A new template brings back that template's own style.
        /// </summary>
        private void TemplateCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshReport(true, mTraverseOldStyle);
        }

        private void StyleCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            mCurrentStyleSheet = mStyleSheets[StyleCombo.SelectedItem.ToString()];
            RefreshReport(false, mTraverseOldStyle);
        }

        /// <summary>
        /// Each option is set on the structure before the refresh that uses it.
        /// </summary>
        private void TopLevelOnlyCheck_CheckedChanged(object sender, EventArgs e)
        {
            mAssemblyStructure.TopLevelOnly = TopLevelOnlyCheck.Checked;
            RefreshReport(false, mTraverseOldStyle);
        }

        private void ExcludeFromBOMCheck_CheckedChanged(object sender, EventArgs e)
        {
            mAssemblyStructure.ObeyExcludeFromBOM = ExcludeFromBOMCheck.Checked;
            RefreshReport(false, mTraverseOldStyle);
        }

        private void IndentBOMCheck_CheckedChanged(object sender, EventArgs e)
        {
            mAssemblyStructure.IndentBOM = IndentBOMCheck.Checked;
            RefreshReport(false, mTraverseOldStyle);
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            RefreshReport(false, mTraverseOldStyle);
        }

        /// <summary>
        /// Runs the save prompts, then writes the prompted copy to the chosen file. The default
        /// name is the template name plus the current time in yyyy-MM-dd HH-mm form. If the dialog
        /// is cancelled, the prompts have still been answered but nothing is written or logged.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            DoPrompts(false, true);
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "HTML Report File (*.htm)|*.htm";
                sfd.FileName = TemplateCombo.SelectedItem == null ? "No Template" : TemplateCombo.SelectedItem.ToString();
                sfd.FileName += " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm");
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllText(sfd.FileName, File.ReadAllText(mPromptedReportFile));
                    if (mReportTemplate.HistoricLogOfSaves == true)
                        LogSaveData(sfd.FileName, File.ReadAllText(mPromptedReportFile));
                }
            }
        }

        /// <summary>
        /// Logs a Save entry with the saved text, target path, assembly path, prompt answers, user
        /// and machine.
        /// </summary>
        private void LogSaveData(string location, string report)
        {
            mLogDatabase.WriteReport(
                new ReportResult(Guid.NewGuid(), ReportType.Save, DateTime.Now,
                report, location, 
                mAssemblyStructure.AssemblyPath, mPromptResults, 
                Environment.UserName, Environment.MachineName));
        }

        /// <summary>
        /// Same as a save entry, but with type Print and an empty location.
        /// </summary>
        private void LogPrintData(string report)
        {
            mLogDatabase.WriteReport(
                new ReportResult(Guid.NewGuid(), ReportType.Print, DateTime.Now,
                report, string.Empty,
                mAssemblyStructure.AssemblyPath, mPromptResults,
                Environment.UserName, Environment.MachineName));
        }

        /// <summary>
        /// Replaces the task pane's project list with the rows of the first table only; child rows
        /// added under ChildComponents are not included.
        /// </summary>
        private void SetProjectListItemsButton_Click(object sender, EventArgs e)
        {
            if (mReportTemplate == null || mReportTemplate.IsValid == false)
                return;

            mTaskpane.ProjectManager.ClearStore();
            foreach (ColumnData row in mReportTemplate.Tables[0].OutputTable)
            {
                // Rows with an empty path, such as the header row, are skipped.
                if (row.Path == string.Empty)
                {
                    // Top level
                    continue;
                }

                // A grouped row is added as many times as the item count of the component that
                // created it; later merged components do not change that count.
                for (int i = 0; i < row.ItemCount; i++)
                    mTaskpane.ProjectManager.Add(new ProjectStoreFile(row.Path), true, true);
            }
        }

        /// <summary>
        /// Runs the print prompts first so the browser shows the prompted copy. ShowPrintDialog
        /// returns nothing, so the log entry is written whether or not anything was printed.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            DoPrompts(true, false);
            webBrowser1.ShowPrintDialog();
            if (mReportTemplate.HistoricLogOfPrints == true)
                LogPrintData(File.ReadAllText(mPromptedReportFile));
        }

        /// <summary>
        /// Takes the current report and perform any prompts, then creates a temp file and updates the browser to browse it
        /// </summary>
        private void DoPrompts(bool print, bool save)
        {
            // Clear the URL to be safe
            webBrowser1.Url = new Uri(mTempReportPath);
            // Lets pending window messages run so the browser processes the navigation before the
            // report files are read and written.
            Application.DoEvents();
            // The text is read from the report as generated, so each run finds the prompt markers.
            string documentText = File.ReadAllText(mReportFile);
            // Cleared so that each save or print logs only its own answers.
            mPromptResults.Clear();

            // Only prompts flagged for the current action are asked. Custom prompts show no dialog
            // and record no answer.
            foreach (ReportPrompt prompt in mReportTemplate.Prompts.Where(f => (print && f.PromptOnPrint) || (save && f.PromptOnSave)))
            {
                mPromptForm.ControlHost.Controls.Clear();
                mPromptForm.Text = prompt.Title;
                mPromptForm.DescriptionLabel.Text = prompt.Description;
                mPromptForm.InputLabel.Text = prompt.InputTitle;
                mPromptForm.ReasonForChangeLabel.Visible = mPromptForm.ReasonForChangeText.Visible = prompt.ShowReasonForChange;
                mPromptForm.ReasonForChangeText.Text = string.Empty;

                switch (prompt.Type)
                {
                    case ReportPromptType.Custom:
                        // Do nothing
                        break;
                    case ReportPromptType.Select:
                        {
                            ComboBox combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                            mPromptForm.ControlHost.Controls.Add(combo);
                            combo.Dock = DockStyle.Fill;

                            // With RememberLast, the last logged value for this assembly, prompt
                            // name and action is found by Value, matching case; when it is not
                            // found, index 0 is used.
                            string lastPromptValue = null;
                            if (prompt.RememberLast == true)
                                lastPromptValue = mLogDatabase.GetLastPrompt(mAssemblyStructure.AssemblyPath, prompt.Name, print ? ReportType.Print : ReportType.Save);
                            var inputValues = prompt.InputValues as List<KeyValuePair<string, string>>;

                            int foundLastPromptValueIndex = 0;
                            int tmpFoundLastPromptValueIndex = 0;
                            foreach (var kvp in inputValues)
                            {
                                if (string.Equals(kvp.Value, lastPromptValue, StringComparison.InvariantCulture))
                                {
                                    foundLastPromptValueIndex = tmpFoundLastPromptValueIndex;
                                    break;
                                }
                                tmpFoundLastPromptValueIndex++;
                            }

                            // Build limits
                            int lowerLimit = prompt.PreviousItemLimit == -1 ? 0 : Math.Max(0, Math.Min(inputValues.Count - 1, foundLastPromptValueIndex - prompt.PreviousItemLimit));
                            int upperLimit = prompt.NextItemLimit == -1 ? inputValues.Count - 1 : Math.Max(0, Math.Min(inputValues.Count - 1, foundLastPromptValueIndex + prompt.NextItemLimit));

                            tmpFoundLastPromptValueIndex = -1;
                            foreach (var kvp in inputValues)
                            {
                                tmpFoundLastPromptValueIndex++;
                                if (tmpFoundLastPromptValueIndex < lowerLimit)
                                    continue;

                                if (tmpFoundLastPromptValueIndex > upperLimit)
                                    break;

                                combo.Items.Add(kvp.Key);
                            }

                            if (combo.Items.Count > 0)
                                combo.SelectedIndex = 0;

                            // Selects the remembered item; without RememberLast the first listed
                            // item stays selected.
                            if (prompt.RememberLast == true)
                                combo.SelectedItem = inputValues[foundLastPromptValueIndex].Key;

                            // The dialog result is not checked; the current selection is used
                            // however the dialog closes. With an empty list selectedItem is null
                            // and First throws.
                            mPromptForm.ShowDialog(this);
                            string selectedItem = combo.SelectedItem as string;
                            string selectedValue = inputValues.First(f => string.Equals(selectedItem, f.Key)).Value;
                            string reasonForChange = mPromptForm.ReasonForChangeText.Text;
                            mPromptResults.Add(new ReportPromptResult(prompt.Name, selectedValue, reasonForChange));
                            // The visible placeholder is tried first, comparing ignoring case.
                            // Only if it changed nothing is each hidden block, from its start
                            // marker to its end marker, replaced by the value, repeated until no
                            // start marker is left.
                            string newDocumentText = documentText.Replace(String.Format(ReportValue.PROMPT_VALUE_HOLDER, prompt.Name), selectedValue);
                            if (String.Equals(newDocumentText, documentText, StringComparison.InvariantCultureIgnoreCase) == false)
                            {
                                documentText = newDocumentText;
                            }
                            else
                            {
                                int hiddenIndex = -1;
                                do
                                {
                                    hiddenIndex = documentText.IndexOf(String.Format(ReportValue.PROMPT_VALUE_HIDDEN_HOLDER, prompt.Name, String.Empty));
                                    if (hiddenIndex != -1)
                                    {
                                        int hiddenEnd = documentText.Substring(hiddenIndex).IndexOf(ReportValue.PROMPT_VALUE_HIDDEN_END) + hiddenIndex;
                                        documentText = documentText.Substring(0, hiddenIndex) + selectedValue + documentText.Substring(hiddenEnd + ReportValue.PROMPT_VALUE_HIDDEN_END.Length);
                                    }
                                }
                                while(hiddenIndex != -1);
                            }
                        }

                        break;
                    default:
                        break;
                }
            }

            // The prompted copy goes to Reports\Temp under Documents and is named from the
            // browser's current DocumentTitle.
            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"BatchProcess\Reports\Temp");
            if (Directory.Exists(filePath) == false)
                Directory.CreateDirectory(filePath);

            filePath = filePath + "\\" + FileHelper.MakeValidFileName(webBrowser1.DocumentTitle) + ".htm";

            File.WriteAllText(filePath, documentText);
            mPromptedReportFile = filePath;

            // The browser is pointed at the prompted copy, so Print prints the filled-in values.
            webBrowser1.Url = new Uri(filePath);
            Application.DoEvents();
        }

        private void HistoricalDataButton_Click(object sender, EventArgs e)
        {
            // Opens a new log database from the current template's ReportPath on each click;
            // mReportTemplate must have been loaded.
            mHistoricalForm.LoadAndShow(mAssemblyStructure.AssemblyPath, new LogDatabase(mReportTemplate.ReportPath));
        }

        #endregion

        #region Designer

        private IContainer components = null;

        private GlassPanel panel2;
        internal Label lTitleDescription;
        private PictureBox pictureBox1;
        internal Label lTitle;
        private WebBrowser webBrowser1;
        private Label label1;
        private ComboBox TemplateCombo;
        internal GlassButton OKButton;
        private GlassButton CancelFormButton;
        private CheckBox TopLevelOnlyCheck;
        private Label label2;
        private ComboBox StyleCombo;
        internal GlassButton RefreshButton;
        private Label label3;
        private ComboBox ConfigurationCombo;
        private CheckBox ExcludeFromBOMCheck;
        internal GlassButton SetProjectListItemsButton;
        private CheckBox IndentBOMCheck;
        internal GlassButton PrintButton;
        internal GlassButton HistoricalDataButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every combo and checkbox handler is attached here, which the
        /// constructor's detach and reattach rely on. The X button has no click handler; its
        /// DialogResult of Cancel closes the form when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AssemblyReporter));
            this.panel2 = new GlassPanel();
            this.PrintButton = new GlassButton();
            this.IndentBOMCheck = new CheckBox();
            this.SetProjectListItemsButton = new GlassButton();
            this.ExcludeFromBOMCheck = new CheckBox();
            this.label3 = new Label();
            this.ConfigurationCombo = new ComboBox();
            this.RefreshButton = new GlassButton();
            this.label2 = new Label();
            this.StyleCombo = new ComboBox();
            this.TopLevelOnlyCheck = new CheckBox();
            this.label1 = new Label();
            this.TemplateCombo = new ComboBox();
            this.OKButton = new GlassButton();
            this.CancelFormButton = new GlassButton();
            this.webBrowser1 = new WebBrowser();
            this.lTitleDescription = new Label();
            this.pictureBox1 = new PictureBox();
            this.lTitle = new Label();
            this.HistoricalDataButton = new GlassButton();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.Transparent;
            this.panel2.Controls.Add(this.HistoricalDataButton);
            this.panel2.Controls.Add(this.PrintButton);
            this.panel2.Controls.Add(this.IndentBOMCheck);
            this.panel2.Controls.Add(this.SetProjectListItemsButton);
            this.panel2.Controls.Add(this.ExcludeFromBOMCheck);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.ConfigurationCombo);
            this.panel2.Controls.Add(this.RefreshButton);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.StyleCombo);
            this.panel2.Controls.Add(this.TopLevelOnlyCheck);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.TemplateCombo);
            this.panel2.Controls.Add(this.OKButton);
            this.panel2.Controls.Add(this.CancelFormButton);
            this.panel2.Controls.Add(this.webBrowser1);
            this.panel2.Controls.Add(this.lTitleDescription);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.lTitle);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.GlassColor = SystemColors.Window;
            this.panel2.Location = new Point(0, 0);
            this.panel2.MouseReflection = true;
            this.panel2.Name = "panel2";
            this.panel2.Opacity = 50;
            this.panel2.Radius = 5F;
            this.panel2.Size = new Size(766, 497);
            this.panel2.TabIndex = 1;
            // 
            // PrintButton
            // 
            this.PrintButton.AlternativeFormDirection = GlassButton.Direction.Right;
            this.PrintButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.PrintButton.BackColor = Color.Cornsilk;
            this.PrintButton.ForeColor = Color.Black;
            this.PrintButton.Image = LocalizedResources.printSmall;
            this.PrintButton.InnerBorderColor = Color.LightYellow;
            this.PrintButton.Location = new Point(561, 446);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.OuterBorderColor = Color.ForestGreen;
            this.PrintButton.Size = new Size(77, 42);
            this.PrintButton.TabIndex = 18;
            this.PrintButton.Text = "Print";
            this.PrintButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.PrintButton.Click += new EventHandler(this.PrintButton_Click);
            // 
            // IndentBOMCheck
            // 
            this.IndentBOMCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.IndentBOMCheck.AutoSize = true;
            this.IndentBOMCheck.Location = new Point(223, 446);
            this.IndentBOMCheck.Name = "IndentBOMCheck";
            this.IndentBOMCheck.Size = new Size(83, 17);
            this.IndentBOMCheck.TabIndex = 17;
            this.IndentBOMCheck.Text = "Indent BOM";
            this.IndentBOMCheck.UseVisualStyleBackColor = true;
            this.IndentBOMCheck.CheckedChanged += new EventHandler(this.IndentBOMCheck_CheckedChanged);
            // 
            // SetProjectListItemsButton
            // 
            this.SetProjectListItemsButton.AlternativeFormDirection = GlassButton.Direction.Right;
            this.SetProjectListItemsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.SetProjectListItemsButton.BackColor = SystemColors.GradientActiveCaption;
            this.SetProjectListItemsButton.ForeColor = Color.Black;
            this.SetProjectListItemsButton.InnerBorderColor = Color.LightYellow;
            this.SetProjectListItemsButton.Location = new Point(427, 446);
            this.SetProjectListItemsButton.Name = "SetProjectListItemsButton";
            this.SetProjectListItemsButton.OuterBorderColor = SystemColors.GradientActiveCaption;
            this.SetProjectListItemsButton.Size = new Size(128, 42);
            this.SetProjectListItemsButton.TabIndex = 16;
            this.SetProjectListItemsButton.Text = "Set Project List Items";
            this.SetProjectListItemsButton.Click += new EventHandler(this.SetProjectListItemsButton_Click);
            // 
            // ExcludeFromBOMCheck
            // 
            this.ExcludeFromBOMCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ExcludeFromBOMCheck.AutoSize = true;
            this.ExcludeFromBOMCheck.Location = new Point(70, 468);
            this.ExcludeFromBOMCheck.Name = "ExcludeFromBOMCheck";
            this.ExcludeFromBOMCheck.Size = new Size(142, 17);
            this.ExcludeFromBOMCheck.TabIndex = 15;
            this.ExcludeFromBOMCheck.Text = "Obey Exclude from BOM";
            this.ExcludeFromBOMCheck.UseVisualStyleBackColor = true;
            this.ExcludeFromBOMCheck.CheckedChanged += new EventHandler(this.ExcludeFromBOMCheck_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 82);
            this.label3.Name = "label3";
            this.label3.Size = new Size(69, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Configuration";
            // 
            // ConfigurationCombo
            // 
            this.ConfigurationCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ConfigurationCombo.FormattingEnabled = true;
            this.ConfigurationCombo.Location = new Point(87, 79);
            this.ConfigurationCombo.Name = "ConfigurationCombo";
            this.ConfigurationCombo.Size = new Size(162, 21);
            this.ConfigurationCombo.TabIndex = 13;
            this.ConfigurationCombo.SelectedIndexChanged += new EventHandler(this.ConfigurationCombo_SelectedIndexChanged);
            // 
            // RefreshButton
            // 
            this.RefreshButton.AlternativeFormDirection = GlassButton.Direction.Right;
            this.RefreshButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.RefreshButton.BackColor = SystemColors.GradientInactiveCaption;
            this.RefreshButton.ForeColor = Color.Black;
            this.RefreshButton.Image = LocalizedResources.refresh;
            this.RefreshButton.InnerBorderColor = Color.LightYellow;
            this.RefreshButton.Location = new Point(13, 446);
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.OuterBorderColor = Color.ForestGreen;
            this.RefreshButton.Size = new Size(51, 42);
            this.RefreshButton.TabIndex = 12;
            this.RefreshButton.Click += new EventHandler(this.RefreshButton_Click);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(576, 82);
            this.label2.Name = "label2";
            this.label2.Size = new Size(30, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Style";
            // 
            // StyleCombo
            // 
            this.StyleCombo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.StyleCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.StyleCombo.FormattingEnabled = true;
            this.StyleCombo.Location = new Point(612, 79);
            this.StyleCombo.Name = "StyleCombo";
            this.StyleCombo.Size = new Size(142, 21);
            this.StyleCombo.TabIndex = 10;
            this.StyleCombo.SelectedIndexChanged += new EventHandler(this.StyleCombo_SelectedIndexChanged);
            // 
            // TopLevelOnlyCheck
            // 
            this.TopLevelOnlyCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.TopLevelOnlyCheck.AutoSize = true;
            this.TopLevelOnlyCheck.Location = new Point(70, 446);
            this.TopLevelOnlyCheck.Name = "TopLevelOnlyCheck";
            this.TopLevelOnlyCheck.Size = new Size(98, 17);
            this.TopLevelOnlyCheck.TabIndex = 8;
            this.TopLevelOnlyCheck.Text = "Top Level Only";
            this.TopLevelOnlyCheck.UseVisualStyleBackColor = true;
            this.TopLevelOnlyCheck.CheckedChanged += new EventHandler(this.TopLevelOnlyCheck_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(255, 82);
            this.label1.Name = "label1";
            this.label1.Size = new Size(51, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Template";
            // 
            // TemplateCombo
            // 
            this.TemplateCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TemplateCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TemplateCombo.FormattingEnabled = true;
            this.TemplateCombo.Location = new Point(312, 79);
            this.TemplateCombo.Name = "TemplateCombo";
            this.TemplateCombo.Size = new Size(258, 21);
            this.TemplateCombo.TabIndex = 6;
            this.TemplateCombo.SelectedIndexChanged += new EventHandler(this.TemplateCombo_SelectedIndexChanged);
            // 
            // OKButton
            // 
            this.OKButton.AlternativeForm = true;
            this.OKButton.AlternativeFormDirection = GlassButton.Direction.Right;
            this.OKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OKButton.BackColor = Color.Cornsilk;
            this.OKButton.ForeColor = Color.Black;
            this.OKButton.InnerBorderColor = Color.LightYellow;
            this.OKButton.Location = new Point(680, 446);
            this.OKButton.Name = "OKButton";
            this.OKButton.OuterBorderColor = Color.ForestGreen;
            this.OKButton.Size = new Size(71, 42);
            this.OKButton.TabIndex = 5;
            this.OKButton.Text = "Save";
            this.OKButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // CancelFormButton
            // 
            this.CancelFormButton.AlternativeForm = true;
            this.CancelFormButton.AlternativeFormDirection = GlassButton.Direction.Right;
            this.CancelFormButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.CancelFormButton.BackColor = Color.Red;
            this.CancelFormButton.DialogResult = DialogResult.Cancel;
            this.CancelFormButton.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.CancelFormButton.GlowColor = Color.Red;
            this.CancelFormButton.InnerBorderColor = Color.LightYellow;
            this.CancelFormButton.Location = new Point(642, 446);
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.OuterBorderColor = Color.Red;
            this.CancelFormButton.Size = new Size(62, 42);
            this.CancelFormButton.TabIndex = 4;
            this.CancelFormButton.Text = "X";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.webBrowser1.Location = new Point(12, 106);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(742, 326);
            this.webBrowser1.TabIndex = 3;
            // 
            // lTitleDescription
            // 
            this.lTitleDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lTitleDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lTitleDescription.Location = new Point(10, 33);
            this.lTitleDescription.Name = "lTitleDescription";
            this.lTitleDescription.Size = new Size(703, 43);
            this.lTitleDescription.TabIndex = 1;
            this.lTitleDescription.Text = resources.GetString("lTitleDescription.Text");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBox1.Image = LocalizedResources.txt_icon_medium;
            this.pictureBox1.Location = new Point(719, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lTitle.ForeColor = Color.Navy;
            this.lTitle.Location = new Point(9, 9);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new Size(187, 24);
            this.lTitle.TabIndex = 0;
            this.lTitle.Text = "Assembly Reporter";
            // 
            // HistoricalDataButton
            // 
            this.HistoricalDataButton.AlternativeFormDirection = GlassButton.Direction.Right;
            this.HistoricalDataButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.HistoricalDataButton.BackColor = Color.Orange;
            this.HistoricalDataButton.ForeColor = Color.Black;
            this.HistoricalDataButton.InnerBorderColor = Color.LightYellow;
            this.HistoricalDataButton.Location = new Point(342, 446);
            this.HistoricalDataButton.Name = "HistoricalDataButton";
            this.HistoricalDataButton.OuterBorderColor = SystemColors.GradientActiveCaption;
            this.HistoricalDataButton.Size = new Size(79, 42);
            this.HistoricalDataButton.TabIndex = 19;
            this.HistoricalDataButton.Text = "Historical Data";
            this.HistoricalDataButton.Click += new EventHandler(this.HistoricalDataButton_Click);
            // 
            // AssemblyReporter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.SlateGray;
            this.ClientSize = new Size(766, 497);
            this.Controls.Add(this.panel2);
            this.Icon = ((Icon)(resources.GetObject("$Icon")));
            this.Name = "AssemblyReporter";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Assembly Reporter";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
