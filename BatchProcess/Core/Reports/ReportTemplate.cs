/*
 * Turns one XML report template into the settings a report run needs: the HTML header and title,
 * body text, prompts, static lookups, and tables with their filters, sorts and columns. The
 * constructor does all of this in one pass inside a single try, reading the Root element in a
 * fixed order. Element text is resolved through the ReportValue helper, which also backs the
 * public GetValue. ParseFilters walks nested filter groups recursively. LoadStaticLookups follows
 * Source references into other files, filling the same StaticLookups dictionary that later value
 * resolution can read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Parsed form of one XML report template file. Any exception during loading is caught, leaving
    /// IsValid false and the exception text in ErrorMessage.
    /// </summary>
    internal class ReportTemplate
    {
        /// <summary>
        /// Created first in the constructor and handed this template while its other fields are
        /// still unset. Every value resolution in this class, and the public GetValue, goes through
        /// this one instance.
        /// </summary>
        private readonly ReportValue mReportValue;

        private readonly string mReportPath;

        private readonly bool mIsValid;

        /// <summary>
        /// File name without folder or extension; for example, C:\Reports\Parts.xml gives Parts.
        /// </summary>
        private readonly string mName;

        /// <summary>
        /// Kept only to answer Reporter and Log; no log reference is copied here.
        /// </summary>
        private readonly AssemblyReporter mReporter;

        /// <summary>
        /// Holds ex.ToString(), so it carries the exception type, message and stack trace; stays
        /// null when loading succeeds.
        /// </summary>
        public string ErrorMessage { get; set; }

        public string ReportPath
        {
            get { return this.mReportPath; }
        }

        public AssemblyReporter Reporter
        {
            get { return this.mReporter; }
        }

        public bool IsValid
        {
            get { return this.mIsValid; }
        }

        public string Name
        {
            get { return this.mName; }
        }

        /// <summary>
        /// Maps each HtmlHeaderType to its DOCTYPE line; filled before the HTMLHead value is looked
        /// up.
        /// </summary>
        Dictionary<HtmlHeaderType, String> mHtmlHeaderStrings = new Dictionary<HtmlHeaderType,string>();
        /// <summary>
        /// The chosen DOCTYPE line followed directly by the UTF-8 META tag and, optionally, the IE7
        /// meta tag, joined with no line breaks.
        /// </summary>
        public String HTMLHeader { get; set; }
        public String HTMLTitle { get; set; }

        public String StyleName { get; set; }
        public String BodyText { get; set; }
        /// <summary>
        /// One entry per Table element, in document order; stays null if loading throws before the
        /// array is assigned.
        /// </summary>
        public ReportTable[] Tables { get; set; }
        public String IndentedValue { get; set; }
        public bool ShowOnMissing { get; set; }
        public string ShowOnMissingStyleClass { get; set; }

        /// <summary>
        /// Both log flags depend only on whether the SaveLog or PrintLog element is present; the
        /// element's content is never read.
        /// </summary>
        public bool HistoricLogOfSaves { get; set; }
        public bool HistoricLogOfPrints { get; set; }

        /// <summary>
        /// Reads the reporter's ReportLog on every access, so it always reflects the reporter's
        /// current log.
        /// </summary>
        public LogDatabase Log
        {
            get
            {
                return this.mReporter.ReportLog;
            }
        }

        /// <summary>
        /// Public fields filled while loading; duplicate lookup names throw from Add and make the
        /// template invalid.
        /// </summary>
        public Dictionary<String, StaticLookup> StaticLookups = new Dictionary<string, StaticLookup>();
        /// <summary>
        /// Filled in document order. Entries added before a later step throws stay in place even
        /// though the template is then invalid.
        /// </summary>
        public List<ReportPrompt> Prompts = new List<ReportPrompt>();

        /// <summary>
        /// Any missing required element or attribute below yields a null dereference, and any bad
        /// enum or bool text throws. The single catch turns either case into an invalid template
        /// rather than letting the error escape.
        /// </summary>
        public ReportTemplate(AssemblyReporter reporter, AssemblyStructure structure, string reportPath, BPTaskpane taskpane)
        {
            try
            {
                this.mReporter = reporter;
                mReportValue = new ReportValue(this, structure, taskpane);
                mName = Path.GetFileNameWithoutExtension(reportPath);
                mReportPath = reportPath;


                mHtmlHeaderStrings.Add(HtmlHeaderType.HtmlStrict, "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.HtmlTransitionalLoose, "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.HtmlTransitional, "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.HtmlFrameSet, "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\" \"http://www.w3.org/TR/html4/frameset.dtd\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.XHtmlStrict, "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.XHtmlTransitional, "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.XHtmlFrameSet, "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Frameset//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.Html32Final, "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 3.2 Final//EN\">");
                mHtmlHeaderStrings.Add(HtmlHeaderType.IETFHtml, "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">");

                // A missing file or malformed XML throws here, before any template setting is
                // read.
                var doc = XDocument.Load(reportPath);
                // The element name match is case-sensitive, so a document whose root is named
                // differently gives null, and the next access throws.
                XElement root = doc.Element("Root");

                // The HTMLHead text, after value resolution, is matched to an HtmlHeaderType
                // ignoring case; an unknown name throws and the template is invalid.
                HTMLHeader = mHtmlHeaderStrings[(HtmlHeaderType)Enum.Parse(typeof(HtmlHeaderType), mReportValue.GetValue(root.Element("HTMLHead")), true)];
                HTMLHeader += "<META HTTP-EQUIV=\"CONTENT-TYPE\" CONTENT=\"text/html; charset=UTF-8\">";

                if (root.Element("HTMLIE7Compatible") != null)
                    HTMLHeader += "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=EmulateIE7\" >";

                // The title, body text, table titles and column names are all resolved through
                // ReportValue rather than taken as raw text.
                HTMLTitle = mReportValue.GetValue(root.Element("HTMLTitle"));
                this.HistoricLogOfSaves = root.Element("SaveLog") != null;
                this.HistoricLogOfPrints = root.Element("PrintLog") != null;

                // Without TableIndentValue, indented rows use "-".
                if (root.Element("TableIndentValue") == null)
                    IndentedValue = "-";
                else
                    IndentedValue = mReportValue.GetValue(root.Element("TableIndentValue"));

                // Unlike most settings, DefaultStyle is taken as raw element text without value
                // resolution.
                if (root.Element("DefaultStyle") != null)
                    this.StyleName = root.Element("DefaultStyle").Value;

                if (root.Element("BodyText") != null)
                    this.BodyText = mReportValue.GetValue(root.Element("BodyText"));

                if (root.Element("Prompts") != null)
                {
                    foreach (var element in root.Element("Prompts").Elements("Prompt"))
                    {
                        // Name, the Title and Description elements, and the Input element with its
                        // Title attribute are all required; a missing one throws and invalidates
                        // the template.
                        String name = element.Attribute("Name").Value;
                        // These flags are true when the attribute is present, regardless of its
                        // value, so PromptOnSave="false" still enables it.
                        bool promptOnSave = element.Attribute("PromptOnSave") != null;
                        bool promptOnPrint = element.Attribute("PromptOnPrint") != null;
                        bool showReasonForChange = element.Attribute("ShowReasonForChange") != null;

                        String title = element.Element("Title").Value;
                        String description = element.Element("Description").Value;
                        bool rememberLast = element.Attribute("RememberLast") != null;

                        var inputElement = element.Element("Input");
                        String inputTitle = inputElement.Attribute("Title").Value;
                        // The first child of Input decides the prompt type by its element name; an
                        // Input with no child throws.
                        var valuesElement = inputElement.Elements().First();
                        // The match ignores case; for example, an element named select maps to
                        // ReportPromptType.Select.
                        var type = (ReportPromptType)(Enum.Parse(typeof(ReportPromptType), valuesElement.Name.LocalName, true));
                        // Stays null for every prompt type except Select, which is the only case
                        // the switch handles.
                        object values = null;
                        switch (type)
                        {
                            case ReportPromptType.Select:
                                var selectValues = new List<KeyValuePair<string, string>>();
                                foreach (var valueElement in valuesElement.Elements())
                                    selectValues.Add(new KeyValuePair<string, string>(valueElement.Attribute("DisplayText").Value, valueElement.Attribute("Value").Value));

                                values = selectValues;
                                break;
                        }

                        // -1 marks an absent limit. The limits are read from the type element, not
                        // from Prompt; for example, a Select element with PreviousItemLimit="5"
                        // gives 5.
                        int previousItemLimit = -1;
                        int nextItemLimit = -1;
                        // TryParse leaves the limit as 0, not -1, when the attribute is present
                        // but not a valid integer.
                        if (valuesElement.Attribute("PreviousItemLimit") != null)
                            int.TryParse(valuesElement.Attribute("PreviousItemLimit").Value, out previousItemLimit);

                        if (valuesElement.Attribute("NextItemLimit") != null)
                            int.TryParse(valuesElement.Attribute("NextItemLimit").Value, out nextItemLimit);

                        this.Prompts.Add(new ReportPrompt(name, title, description, rememberLast, inputTitle, type, values, promptOnSave, promptOnPrint, previousItemLimit, nextItemLimit, showReasonForChange));
                    }
                }

                // Static lookups are loaded before tables so that values resolved while reading
                // tables can refer to them.
                this.LoadStaticLookups(root, reportPath);
                var tables = new List<ReportTable>();
                foreach (var element in root.Elements("Table"))
                {
                    // Presence alone turns this on; the attribute's value is never read.
                    bool includeTopLevel = element.Attribute("IncludeTopLevelAssembly") != null;
                    String title = mReportValue.GetValue(element.Element("Title"));

                    // ShowOnMissing and its style class are template-wide but reset per table, so
                    // the last table's Filters settings win.
                    this.ShowOnMissing = false;
                    // Used when Filters is absent or has no ShowOnMissingStyleClass attribute.
                    this.ShowOnMissingStyleClass = "BadRow";
                    var filters = new List<IReportFilter>();
                    if (element.Element("Filters") != null)
                    {
                        XElement filtersElement = element.Element("Filters");
                        if (filtersElement.Attribute("ShowOnMissing") != null)
                            this.ShowOnMissing = bool.Parse(filtersElement.Attribute("ShowOnMissing").Value);

                        if (filtersElement.Attribute("ShowOnMissingStyleClass") != null)
                            this.ShowOnMissingStyleClass = filtersElement.Attribute("ShowOnMissingStyleClass").Value;


                        // The filters list is appended in place; ParseFilters never replaces it.
                        ParseFilters(ref filters, filtersElement);
                    }

                    var columnSorts = new List<ColumnSort>();
                    if (element.Element("ColumnSort") != null)
                    {
                        foreach (var sortElement in element.Element("ColumnSort").Elements("Sort"))
                            columnSorts.Add(new ColumnSort(sortElement.Attribute("ColumnKey").Value, (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), sortElement.Attribute("Order").Value, true),sortElement.Attribute("Seperator") != null  ));
                    }
                    var columns = new List<ReportColumn>();
                    // Every Table must have a Columns element or loading throws.
                    foreach (var columnElement in element.Element("Columns").Elements("Column"))
                    {
                        // Key is required, but the Name element is passed through ReportValue as
                        // it stands.
                        String columnKey = columnElement.Attribute("Key").Value;
                        String name = mReportValue.GetValue(columnElement.Element("Name"));
                        // Mode defaults to First; when present it is parsed case-sensitively, so
                        // first instead of First throws.
                        ReportColumnMode mode = ReportColumnMode.First;
                        if ( columnElement.Attribute("Mode") != null)
                            mode = (ReportColumnMode)(Enum.Parse(typeof(ReportColumnMode), columnElement.Attribute("Mode").Value));
                        // The Value and BlankValue elements are passed as XElements, unresolved at
                        // this point. Group and Hidden are presence-only flags.
                        columns.Add(new ReportColumn(columnKey, name, columnElement.Element("Value"), columnElement.Attribute("Group") != null, columnElement.Element("BlankValue"), mode, columnElement.Attribute("Hidden") != null));
                    }

                    // Each table receives its own filter, sort and column arrays, built in
                    // document order.
                    tables.Add(new ReportTable(title, filters.ToArray(), columnSorts.ToArray(), columns.ToArray(), includeTopLevel));
                }

                this.Tables = tables.ToArray();
                // Reached only when every step above succeeded; any throw leaves IsValid false.
                mIsValid = true;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = ex.ToString();
            }
        }

        /// <summary>
        /// Recursively turns Filters children into filter objects; FilterAnd and FilterOr nest
        /// their own children, any other element name becomes a ValueFilter.
        /// </summary>
        private void ParseFilters(ref List<IReportFilter> filters, XElement filtersElement)
        {
            // Filters keep their document order. Recursion depth follows the nesting of FilterAnd
            // and FilterOr elements.
            foreach (var filterElement in filtersElement.Elements())
            {
                // Type defaults to White and is parsed case-sensitively; it is read for every
                // element but only groups and value filters use it.
                FilterType filterType = FilterType.White;
                if ( filterElement.Attribute("Type") != null )
                    filterType = (FilterType)(Enum.Parse(typeof(FilterType), filterElement.Attribute("Type").Value));


                // Element names are compared ignoring case, so filterand also forms an AND group.
                if (String.Equals("FilterAnd", filterElement.Name.LocalName, StringComparison.InvariantCultureIgnoreCase))
                {
                    var subFilters = new List<IReportFilter>();
                    ParseFilters(ref subFilters, filterElement);
                    var group = new AndFilterGroup(filterType, subFilters);
                    filters.Add(group);
                }
                else if (String.Equals("FullyDefinedSketchFilter", filterElement.Name.LocalName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The sketch filter's only setting is IgnoreSuppressed.
                    FullyDefinedSketchFilter sketchFilter = new FullyDefinedSketchFilter();
                    if ( filterElement.Attribute("IgnoreSuppressed") != null )
                    {
                        bool ignoreSuppressed;
                        // An IgnoreSuppressed value that is not a valid bool is ignored and the
                        // filter keeps its default.
                        if (bool.TryParse(filterElement.Attribute("IgnoreSuppressed").Value, out ignoreSuppressed))
                            sketchFilter.IgnoreSuppressed = ignoreSuppressed;
                    }

                    filters.Add(sketchFilter);
                }
                else if (String.Equals("FilterOr", filterElement.Name.LocalName, StringComparison.InvariantCultureIgnoreCase))
                {
                    var subFilters = new List<IReportFilter>();
                    ParseFilters(ref subFilters, filterElement);
                    var group = new OrFilterGroup(filterType, subFilters);
                    filters.Add(group);
                }
                else
                {
                    // Every element name not matched above lands here, including misspelled group
                    // names; for example, FilterXor becomes a ValueFilter.
                    bool trimWhitespace = false;
                    // The null-conditional lets a filter without a Value element skip this
                    // attribute instead of throwing.
                    if (filterElement.Element("Value")?.Attribute("TrimWhitespace") != null)
                        trimWhitespace = bool.Parse(filterElement.Element("Value").Attribute("TrimWhitespace").Value);

                    bool ignoreCase = false;
                    if (filterElement.Attribute("IgnoreCase") != null)
                        ignoreCase = bool.Parse(filterElement.Attribute("IgnoreCase").Value);

                    FilterResultsMode mode = FilterResultsMode.Any;
                    if ( filterElement.Element("Results")?.Attribute("Mode") != null )
                        mode = (FilterResultsMode)(Enum.Parse(typeof(FilterResultsMode), filterElement.Element("Results").Attribute("Mode").Value));

                    
                    List<ReportFilterResult> values = new List<ReportFilterResult>();
                    if (filterElement.Element("Results") != null)
                    {
                        // Every child of Results becomes a result, whatever its element name, and
                        // the whole child element is handed over with its mode.
                        foreach (var resultElement in filterElement.Element("Results").Elements())
                        {
                            // Each result entry defaults to Match when it has no Mode attribute.
                            values.Add(new ReportFilterResult(
                                resultElement.Attribute("Mode") == null 
                                ? ReportFilterResultMode.Match 
                                : (ReportFilterResultMode)(Enum.Parse(typeof(ReportFilterResultMode), resultElement.Attribute("Mode").Value)),
                                resultElement));
                        }
                    }

                    // The Value element may be null here when the filter has none; it is passed as
                    // it stands.
                    var filter = new ValueFilter(filterType, filterElement.Element("Value"), trimWhitespace, values, mode, ignoreCase);
                    filters.Add(filter);
                }
            }
        }

        /// <summary>
        /// Reads StaticLookup elements; those with a Source pull in lookups from another file,
        /// which may itself contain Source references.
        /// </summary>
        private void LoadStaticLookups(XElement rootElement, String reportPath)
        {
            // Lookups are added in document order, and lookups from Source files are added at the
            // point where the Source element appears.
            foreach (var element in rootElement.Elements("StaticLookup"))
            {
                if (element.Attribute("Source") != null)
                {
                    String value = element.Attribute("Source").Value;
                    // Stays equal to the attribute text when the first load succeeds, so nested
                    // relative sources are then resolved against the folder of that text.
                    String sourcePath = value;
                    XDocument lookupSource = null;
                    try
                    {
                        // The Source is first tried as given, then relative to the folder of the
                        // file that names it; if both loads fail the reference is silently skipped.
                        lookupSource = XDocument.Load(value);
                    }
                    catch
                    {
                        // For example, with reportPath C:\R\a.xml and Source common.xml, the
                        // second attempt loads C:\R\common.xml.
                        sourcePath = Path.Combine(Path.GetDirectoryName(reportPath), value);
                        try
                        {
                            lookupSource = XDocument.Load(sourcePath);
                        }
                        catch { }
                    }

                    // A source file whose top element is not Root contributes nothing and raises
                    // no error.
                    if (lookupSource != null)
                    {
                        var sourceRoot = lookupSource.Element("Root");
                        if (sourceRoot != null)
                            this.LoadStaticLookups(sourceRoot, sourcePath);
                    }
                }
                else
                {
                    // Name is required. Source files and the template all feed one dictionary, so
                    // a name defined twice anywhere makes Add throw.
                    var name = element.Attribute("Name").Value;
                    // Keys are taken as raw text while the default and item values are resolved. A
                    // duplicate Key within one lookup throws from items.Add.
                    var defaultValue = mReportValue.GetValue(element.Element("DefaultValue"));
                    var items = new Dictionary<String, String>();
                    foreach (var itemElement in element.Elements("Item"))
                        items.Add(itemElement.Element("Key").Value, mReportValue.GetValue(itemElement.Element("Value")));

                    StaticLookups.Add(name, new StaticLookup(name, defaultValue, items));
                }
            }
        }

        /// <summary>
        /// Exposes the ReportValue resolution with the topLevel flag that the one-argument calls in
        /// this class do not pass.
        /// </summary>
        public string GetValue(XElement element, bool topLevel)
        {
            return mReportValue.GetValue(element, topLevel);
        }
    }
}
