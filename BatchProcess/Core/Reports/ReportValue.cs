/*
 * Turns a report-value XML element into a string, either plain text or an HTML fragment, for the
 * assembly or for the component currently being reported. GetValue checks the element's children
 * in a fixed order and acts on the first kind found. Composite concatenates recursive results,
 * while the other kinds read literal text, preview images, custom or configuration properties,
 * parent properties, file facts, clock and user values, static lookups or prompt placeholders. The
 * topLevelItem flag decides whether a value comes from the assembly itself or from
 * AssemblyStructure.CurrentComponent. Branches that read a file through the SWDocumentManager open
 * the document and close it again before returning. StaticLookup is the named key-to-value table
 * these lookups read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using BatchProcess;
using BatchProcess.Core;
using BatchProcess.Support;

namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Used to get values from an assembly file
    /// </summary>
    class ReportValue
    {
        /// <summary>
        /// Placeholder written for a PromptValue, where {0} is the prompt text, e.g. prompt
        /// "Length" gives "###PROMPT###Length###".
        /// </summary>
        public const string PROMPT_VALUE_HOLDER = "###PROMPT###{0}###";
        /// <summary>
        /// Used when a previous answer exists. The prompt marker sits inside an HTML comment,
        /// followed by the last value ({1}), and PROMPT_VALUE_HIDDEN_END is appended after it.
        /// </summary>
        public const string PROMPT_VALUE_HIDDEN_HOLDER = "<!-- ###HIDDENPROMPT###{0}### -->{1}";
        public const string PROMPT_VALUE_HIDDEN_END = "<!--END-->";

        private readonly BPTaskpane mTaskpane;
        private readonly AssemblyStructure mAssemblyStructure;
        private readonly ReportTemplate mReportTemplate;
        private readonly SWDocumentManager mDM;

        public ReportValue(ReportTemplate template, AssemblyStructure assemblyStructure, BPTaskpane taskpane)
        {
            mTaskpane = taskpane;
            // The document manager is taken from the task pane once, here, and reused for every
            // preview image and parent-document read.
            mDM = taskpane.DocumentManager;
            mAssemblyStructure = assemblyStructure;
            mReportTemplate = template;
        }

        /// <summary>
        /// The single-argument form treats the element as a component value, not the top-level
        /// assembly.
        /// </summary>
        public string GetValue(XElement reportValueElement)
        {
            return GetValue(reportValueElement, false);
        }

        public string GetValue(XElement reportValueElement, bool topLevelItem)
        {
            // A null element yields an empty string rather than throwing.
            if (reportValueElement == null)
                return String.Empty;

            // Check for a composite setting
            if (reportValueElement.Element("Composite") != null)
            {
                // Create the return string
                string retVal = string.Empty;

                // for each of the child elements, create a new element, create some data in a leaf and get the value from 
                // the childed elements. pass the value and add it back as a real element
                foreach (XElement currentChild in reportValueElement.Element("Composite").Elements())
                {
                    // Create new element
                    XElement newElement = new XElement("Dummy");
                    // The outer Uppercase attribute is copied onto each wrapper so every part is
                    // uppercased in its own recursive call. XLinq's Add copies a node or attribute
                    // that already has a parent, so the source element is left unchanged.
                    if (reportValueElement.Attribute("Uppercase") != null)
                        newElement.Add(reportValueElement.Attribute("Uppercase"));
                    // add the child
                    newElement.Add(currentChild);

                    // Get the value
                    retVal += GetValue(newElement, topLevelItem);
                }

                // Returned as is: the folder-token replacement and uppercasing at the end have
                // already been applied to each part during recursion. Example: Text "Qty: "
                // followed by DynamicValue ItemCount 3 yields "Qty: 3".
                return retVal;
            }

            // Check for a text type value
            string returnValue = string.Empty;
            // Only the presence of Uppercase matters; its value is never read.
            bool uppercaseValue = (reportValueElement.Attribute("Uppercase") != null);
            // The first child kind found in this chain decides the result, so an element holding
            // both Text and CustomProperty returns only the Text.
            if (reportValueElement.Element("Text") != null)
            {
                returnValue = reportValueElement.Element("Text").Value;
            }
            else if (reportValueElement.Element("PreviewImage") != null)
            {
                // Open the model and get the image as an image
                mDM.OpenDoc(mAssemblyStructure.CurrentComponent.Path, true);
                // The preview is read while the component's document is open, and the document is
                // closed before the image is converted or written out.
                object swImg = mDM.GetPreviewImage();
                System.Drawing.Image image = SolidWorksHelpers.GetImageFromSWImage(swImg);
                mDM.CloseDoc(false);

                if(image != null)
                {
                    // Send to an image file
                    try
                    {
                        // Each preview gets a new random .png name in the reporter's temporary
                        // preview folder, so repeated rows do not overwrite each other's images.
                        string filePath = Path.Combine(mReportTemplate.Reporter.TempPreviewImagePath, Path.ChangeExtension(Path.GetRandomFileName(), ".png"));
                        image.Save(filePath);

                        ImageFilterType filterType = ImageFilterType.None;
                        string filterStr = reportValueElement.Element("PreviewImage").Attribute("Filter")?.Value;
                        // Any Invert attribute, whatever its value, turns inversion on.
                        bool invert = reportValueElement.Element("PreviewImage").Attribute("Invert")?.Value != null;
                        // When the Filter text does not parse, TryParse leaves filterType at the
                        // enum's default value.
                        if (filterStr != null)
                            Enum.TryParse(filterStr, out filterType);

                        // The saved file is edited in place, and only when a Filter or Invert
                        // attribute is present.
                        if (filterStr != null || invert)
                        {
                            // Apply the filter to the image
                            ImageFilter.EditImage(filePath, filterType, invert);
                        }

                        string maxWidthStr = string.Empty;
                        // MaxWidth is taken as pixels, e.g. MaxWidth="200" gives style="max-width:
                        // 200px".
                        if (reportValueElement.Element("PreviewImage").Attribute("MaxWidth") != null)
                            maxWidthStr = "style=\"max-width: " + reportValueElement.Element("PreviewImage").Attribute("MaxWidth").Value + "px\"";

                        returnValue = string.Format("<img src=\"file:///{0}\" {1} />", filePath, maxWidthStr);
                    }
                    catch
                    {
                        // Don't try and put in an invalid image.
                    }
                }
            }
            else if (reportValueElement.Element("HtmlImage") != null)
            {
                // The Src attribute is copied verbatim into the img tag.
                returnValue = string.Format("<img src=\"{0}\" />", reportValueElement.Element("HtmlImage").Attribute("Src").Value);
            }
            else if (reportValueElement.Element("CustomProperty") != null)
            {
                // Top-level values come from the assembly's own properties. When it has no
                // property manager the result is empty.
                if (topLevelItem)
                {
                    if (mAssemblyStructure.AssemblyCustomPropertyManager == null)
                        returnValue = string.Empty;
                    else
                        returnValue = mAssemblyStructure.GetAssemblyCustomProperty(reportValueElement.Element("CustomProperty").Value);
                }
                else
                {
					// Component values need a current component; without one the result is empty.
					if (mAssemblyStructure.CurrentComponent == null)
						returnValue = string.Empty;
					else
                    	returnValue = mAssemblyStructure.CurrentComponent.GetCustomProperty(reportValueElement.Element("CustomProperty").Value);
                }
            }
            else if (reportValueElement.Element("CustomPropertyExists") != null)
            {
                // Existence checks return the strings "True" or "False", and "False" whenever the
                // needed manager or component is missing.
                if (topLevelItem)
                {
                    if (mAssemblyStructure.AssemblyCustomPropertyManager == null)
                        returnValue = "False";
                    else
                        returnValue = mAssemblyStructure.AssemblyComponent.CustomPropertyExists(reportValueElement.Element("CustomPropertyExists").Value, false) ? "True" : "False";
                }
                else
                {
					if (mAssemblyStructure.CurrentComponent == null)
						returnValue = "False";
					else
                    	returnValue = mAssemblyStructure.CurrentComponent.CustomPropertyExists(reportValueElement.Element("CustomPropertyExists").Value, false) ? "True" : "False";
                }
            }
            else if (reportValueElement.Element("ConfigurationProperty") != null)
            {
                // With CustomPropertyFallback present, an empty configuration value is retried as
                // a custom property of the same name. For example, a configuration property
                // "Material" that is empty falls back to the custom property "Material".
                bool customPropertyFallback = reportValueElement.Element("ConfigurationProperty").Attribute("CustomPropertyFallback") != null;

                if (topLevelItem)
                {
                    if (mAssemblyStructure.AssemblyConfigurationPropertyManager == null)
                        returnValue = string.Empty;
                    else
                        returnValue = mAssemblyStructure.GetAssemblyConfigurationProperty(reportValueElement.Element("ConfigurationProperty").Value);
                        
                    if(customPropertyFallback && returnValue == string.Empty)
                    {
                        if(mAssemblyStructure.AssemblyCustomPropertyManager == null)
                            returnValue = string.Empty;
                        else
                            returnValue = mAssemblyStructure.GetAssemblyCustomProperty(reportValueElement.Element("ConfigurationProperty").Value);
                    }
                }
                else
                {
                    if (mAssemblyStructure.CurrentComponent == null)
                        returnValue = string.Empty;
                    else
                        returnValue = mAssemblyStructure.CurrentComponent.GetConfigurationProperty(reportValueElement.Element("ConfigurationProperty").Value);

                    if (customPropertyFallback && returnValue == string.Empty)
                    {
                        if (mAssemblyStructure.CurrentComponent == null)
                            returnValue = string.Empty;
                        else
                            returnValue = mAssemblyStructure.CurrentComponent.GetCustomProperty(reportValueElement.Element("ConfigurationProperty").Value);
                    }
                }
            }
            else if (reportValueElement.Element("ParentCustomProperty") != null)
            {
                if (topLevelItem)
                {
                    // A parent value is never produced for the top-level item.
                    returnValue = string.Empty; // Top level can't have a parent
                }
                else
                {
                    if (mAssemblyStructure.CurrentComponent == null)
                    {
                        returnValue = string.Empty;
                    }
                    else
                    {
                        // Open the parent document if it exists
                        SolidWorks.Interop.sldworks.CustomPropertyManager parentCPM = mAssemblyStructure.CurrentComponent.ParentComponent == null ? mAssemblyStructure.AssemblyCustomPropertyManager : mAssemblyStructure.CurrentComponent.ParentCustomPropertyManager;

                        // The parent's properties come from the assembly's manager when the
                        // component has no parent component, otherwise from the parent's manager.
                        // If that manager is null, the parent document is opened and read
                        // directly.
                        if(parentCPM != null)
                        {
                            // Get3 returns both the raw and the resolved text; only the resolved
                            // value is used.
                            parentCPM.Get3(reportValueElement.Element("ParentCustomProperty").Value, false, out string val, out string resolved);
                            returnValue = resolved;
                        }
                        else
                        {
                            mDM.OpenDoc(mAssemblyStructure.CurrentComponent.ParentComponent.GetPathName(), true);
                            returnValue = mDM.GetCustomProperty(string.Empty, reportValueElement.Element("ParentCustomProperty").Value);
                            mDM.CloseDoc(false);
                        }
                    }
                }
            }
            else if (reportValueElement.Element("ParentCustomPropertyExists") != null)
            {
                // Stays "False" for the top-level item, for a missing component, or when no
                // property name matches.
                returnValue = "False";
                if (topLevelItem == false && mAssemblyStructure.CurrentComponent != null)
                {
                    // Open the parent document if it exists
                    SolidWorks.Interop.sldworks.CustomPropertyManager parentCPM = mAssemblyStructure.CurrentComponent.ParentComponent == null ? mAssemblyStructure.AssemblyCustomPropertyManager : mAssemblyStructure.CurrentComponent.ParentCustomPropertyManager;
                    string propertyName = reportValueElement.Element("ParentCustomPropertyExists").Value;

                    string[] propertyList;
                    if (parentCPM != null)
                    {
                        propertyList = (string[])parentCPM.GetNames();
                    }
                    else
                    {
                        mDM.OpenDoc(mAssemblyStructure.CurrentComponent.ParentComponent.GetPathName(), true);
                        propertyList = mDM.CustomPropertyNames();
                        mDM.CloseDoc(false);
                    }

                    // A null name list is treated as empty, and names are compared ignoring case.
                    foreach (string parentProperty in propertyList ?? new string[0])
                    {
                        if (string.Equals(parentProperty, propertyName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            returnValue = "True";
                            break;
                        }
                    }
                }
                
            }
            else if (reportValueElement.Element("AssemblyCustomProperty") != null)
            {
                // This kind and the next ignore topLevelItem and always read the assembly.
                returnValue = mAssemblyStructure.GetAssemblyCustomProperty(reportValueElement.Element("AssemblyCustomProperty").Value);
            }
            else if (reportValueElement.Element("AssemblyCustomPropertyExists") != null)
            {
                returnValue = mAssemblyStructure.AssemblyComponent.CustomPropertyExists(reportValueElement.Element("AssemblyCustomPropertyExists").Value, false) ? "True" : "False";
            }
            else if (reportValueElement.Element("TableInput") != null)
            {
                // Makeup the shell of a HTML table input

                XElement element = reportValueElement.Element("TableInput");
                // Type is required. "Text" builds a text input and "Combo" builds a select; any
                // other type leaves only the optional trailing break. Label, Name and Value are
                // inserted as given, e.g. Label "Qty", Name "q", Value "1" with NewLineAfterLabel
                // gives: Qty<br/><Input Type="text" Name="q" Value="1" />
                string tableType = element.Attribute("Type").Value;
                string extraChars = string.Empty;
                if (element.Attribute("NewLineAfterLabel") != null) extraChars += "<br/>";

                // HTML input type (textbox)
                if (string.Equals(tableType, "Text", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = string.Format(@"{0}{1}<Input Type=""text"" Name=""{2}"" Value=""{3}"" />",
                        element.Attribute("Label").Value,
                        extraChars,
                        element.Attribute("Name").Value,
                        element.Attribute("Value").Value);
                }
                else if (string.Equals(tableType, "Combo", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = string.Format(@"{0}{1}<Select Name=""{2}"">",
                        element.Attribute("Label").Value,
                        extraChars,
                        element.Attribute("Name").Value);

                    // Each Item's text serves as both the option value and its visible label, one
                    // option per line.
                    foreach (XElement item in element.Elements("Item"))
                        returnValue += Environment.NewLine + string.Format("<option value=\"{0}\">{0}</option>", item.Value);


                    returnValue += Environment.NewLine + "</Select>";
                }
                
                if (element.Attribute("NewLineAfter") != null) returnValue += "<br/>";
            }
            else if (reportValueElement.Element("DynamicValue") != null)
            {
                // Dynamic value names are matched ignoring case, and an unknown name yields an
                // empty string.
                string dynamicvalue = reportValueElement.Element("DynamicValue").Value;
                if (string.Equals("ComponentName", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (topLevelItem)
                    {
                        returnValue = mAssemblyStructure.AssemblyName;
                    }
                    else
                    {
                        if (mAssemblyStructure.CurrentComponent == null)
                            returnValue = string.Empty;
                        else
                            returnValue = mAssemblyStructure.CurrentComponent.Component.Name2;
                    }
                }
                else if (string.Equals("FileExtension", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (topLevelItem)
                    {
                        returnValue = mAssemblyStructure.AssemblyPath;
                    }
                    else
                    {
                        if (mAssemblyStructure.CurrentComponent == null)
                            returnValue = string.Empty;
                        else
                            returnValue = mAssemblyStructure.CurrentComponent.Path;
                    }

                    // Keeps only the extension with its dot, e.g. a path ending "part.SLDPRT"
                    // gives ".SLDPRT". An empty path stays empty.
                    if (returnValue != string.Empty) returnValue = Path.GetExtension(returnValue);
                }
                else if (string.Equals("HasDrawing", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Check the filename

                    if (topLevelItem)
                        returnValue = mAssemblyStructure.AssemblyPath;
                    else if (mAssemblyStructure.CurrentComponent == null)
                        returnValue = string.Empty;
                    else
                        returnValue = mAssemblyStructure.CurrentComponent.Path;

                    // The drawing path is derived by uppercasing the whole path and swapping the
                    // part or assembly extension, e.g. "c:\a\b.sldprt" becomes "C:\A\B.SLDDRW". An
                    // empty path makes File.Exists return false, giving "False".
                    returnValue = returnValue.ToUpper().Replace(".SLDPRT", ".SLDDRW").Replace(".SLDASM", ".SLDDRW");

                    returnValue = File.Exists(returnValue) ? "True" : "False";
                }
                else if (string.Equals("FileSize", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Size is in bytes. A missing file gives "0", but a missing current component
                    // gives an empty string.
                    if (topLevelItem)
                        returnValue = File.Exists(mAssemblyStructure.AssemblyPath) ? new FileInfo(mAssemblyStructure.AssemblyPath).Length.ToString() : "0";
                    else if (mAssemblyStructure.CurrentComponent == null)
                        returnValue = string.Empty;
                    else
                        returnValue = File.Exists(mAssemblyStructure.CurrentComponent.Path) ? new FileInfo(mAssemblyStructure.CurrentComponent.Path).Length.ToString() : "0";
                }
                else if (string.Equals("DrawingFileSize", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Check the filename

                    if (topLevelItem)
                        returnValue = mAssemblyStructure.AssemblyPath;
                    else if (mAssemblyStructure.CurrentComponent == null)
                        returnValue = string.Empty;
                    else
                        returnValue = mAssemblyStructure.CurrentComponent.Path;

                    returnValue = returnValue.ToUpper().Replace(".SLDPRT", ".SLDDRW").Replace(".SLDASM", ".SLDDRW");

                    // Same drawing path derivation as HasDrawing, returning the drawing's byte
                    // size, or "0" when no drawing file exists.
                    returnValue = File.Exists(returnValue) ? new FileInfo(returnValue).Length.ToString() : "0";
                }
                else if (string.Equals("WindowsUserName", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = Environment.UserName;
                }
                else if (string.Equals("AssemblyName", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = mAssemblyStructure.AssemblyName;
                }
                else if (string.Equals("CurrentDateTime", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The date and time values are formatted with the current culture's patterns.
                    returnValue = DateTime.Now.ToString();
                }
                else if (string.Equals("CurrentDate", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = DateTime.Now.ToLongDateString();
                }
                else if (string.Equals("CurrentDateShort", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = DateTime.Now.ToShortDateString();
                }
                else if (string.Equals("CurrentTime", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = DateTime.Now.ToLongTimeString();
                }
                else if (string.Equals("CurrentTimeShort", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = DateTime.Now.ToShortTimeString();
                }
                else if (string.Equals("IncrementingValue", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = mAssemblyStructure.IncrementalValue(0).ToString();
                }
                else if (string.Equals("ParentName", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (topLevelItem)
                    {
                        returnValue = string.Empty;
                    }
                    else
                    {
                        if (mAssemblyStructure.CurrentComponent == null)
                            returnValue = string.Empty;
                        else
                        {
                            // A component with no parent component sits directly in the assembly,
                            // so the assembly name is used.
                            if (mAssemblyStructure.CurrentComponent.ParentComponent == null)
                                returnValue = mAssemblyStructure.AssemblyName;
                            else
                                returnValue = mAssemblyStructure.CurrentComponent.ParentComponent.Name2;
                        }
                    }
                }
                else if (string.Equals("ShortParentName", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (topLevelItem)
                    {
                        returnValue = string.Empty;
                    }
                    else
                    {
                        if (mAssemblyStructure.CurrentComponent == null)
                            returnValue = string.Empty;
                        else
                        {
                            if (mAssemblyStructure.CurrentComponent.ParentComponent == null)
                                returnValue = mAssemblyStructure.AssemblyName;
                            else
                                returnValue = mAssemblyStructure.CurrentComponent.ParentComponent.Name2;
                        }
                    }

                    // Keeps only the text after the last '/', e.g. "SubAsm-1/Bracket-2" gives
                    // "Bracket-2". A name without '/' is unchanged.
                    int index = returnValue.LastIndexOf('/');
                    if(index != -1)
                        returnValue = returnValue.Substring(index + 1);
                }
                else if (string.Equals("ItemCount", dynamicvalue, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (topLevelItem)
                    {
                        // The top-level assembly always counts as one item.
                        returnValue = "1";
                    }
                    else
                    {
                        if (mAssemblyStructure.CurrentComponent == null)
                            returnValue = string.Empty;
                        else
                            returnValue = mAssemblyStructure.CurrentComponent.ItemCount.ToString();
                    }
                }
                else
                {
                    returnValue = string.Empty;
                }
            }
            else if(reportValueElement.Element("StaticLookup") != null)
            {
                string name = reportValueElement.Element("StaticLookup").Attribute("Source").Value;
                // The lookup key is produced by recursing on the StaticLookup element itself, so
                // its child element, such as a CustomProperty, yields the key.
                string valueKey = GetValue(reportValueElement.Element("StaticLookup"), topLevelItem);
                bool fallBack = reportValueElement.Element("StaticLookup").Attribute("DefaultFallback") != null;
                // With no child elements the lookup is direct and returns the table's DefaultValue
                // without using a key.
                bool direct = !reportValueElement.Element("StaticLookup").HasElements;

                // Get the lookup item
                if( !mReportTemplate.StaticLookups.ContainsKey(name))
                {
                    // An unknown Source returns the key itself when DefaultFallback is present,
                    // otherwise an empty string.
                    returnValue = fallBack ? valueKey : string.Empty;
                }
                else
                {
                    StaticLookup mappedLookup = mReportTemplate.StaticLookups[name];

                    if (mappedLookup != null)
                    {
                        if (direct)
                            returnValue = mappedLookup.DefaultValue;
                        else
                        {
                            // For example, with Items {"ST": "Steel"}, the key "ST" gives "Steel".
                            // The key "AL" gives "AL" with DefaultFallback, or DefaultValue
                            // without it.
                            if (mappedLookup.Items.ContainsKey(valueKey))
                                returnValue = mappedLookup.Items[valueKey];
                            else
                                returnValue = fallBack ? valueKey : mappedLookup.DefaultValue;
                        }
                    }
                }
            }
            else if (reportValueElement.Element("PromptValue") != null)
            {
                string prompt = reportValueElement.Element("PromptValue").Value;
                returnValue = string.Format(PROMPT_VALUE_HOLDER, prompt);

                // With ShowLast, the log's last answer for this assembly path and prompt is
                // embedded after a hidden marker. For example, prompt "Length" with a last answer
                // of 25 gives "<!-- ###HIDDENPROMPT###Length### -->25<!--END-->".
                if (reportValueElement.Element("PromptValue").Attribute("ShowLast") != null)
                {
                    string lastValue = mReportTemplate.Log.GetLastPrompt(mAssemblyStructure.AssemblyPath, prompt, null);
                    if (lastValue != String.Empty)
                    {
                        returnValue = string.Format(PROMPT_VALUE_HIDDEN_HOLDER, prompt, lastValue);
                        returnValue += PROMPT_VALUE_HIDDEN_END;
                    }
                }
            }

            else
            {
                returnValue = string.Empty;
            }

            // The report-folder token is replaced in every non-composite result, including
            // generated HTML.
            returnValue = returnValue.Replace("###BATCHPROCESSREPORTFOLDER##", BPTaskpane.EXTERNAL_REPORT_TEMPLATE_FOLDER);

            // Uppercasing comes last, so it also applies to substituted paths and to any HTML
            // markup produced above.
            if (uppercaseValue)
                return returnValue.ToUpper();
            
            return returnValue;
        }
    }

    /// <summary>
    /// Named lookup table: Items maps keys to output text, and DefaultValue serves direct lookups
    /// and keys not in Items when no fallback is requested.
    /// </summary>
    class StaticLookup
    {
        public string Name { get; set; }
        public string DefaultValue { get; set; }
        public Dictionary<string, string> Items { get; set; }

        public StaticLookup(string name, string defaultValue, Dictionary<string, string> items)
        {
            Name = name;
            DefaultValue = defaultValue;
            Items = items;
        }
    }
}
