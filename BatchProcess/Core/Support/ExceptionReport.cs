using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace BatchProcess.Core.Support
{
    /// <summary>
    /// An XML error report: the exception with its inner exceptions, the environment, custom entries and registry keys
    /// </summary>
    public class ExceptionReport
    {
        XElement mCustomEntries = new XElement("CustomEntries");
        XElement mRegistry = new XElement("Registry");
        XElement mException;

        public ExceptionReport(Exception ex)
        {
            mException = ExceptionElement(ex);
        }

        static XElement ExceptionElement(Exception ex)
        {
            var element = new XElement("Exception",
                new XAttribute("Type", ex.GetType().FullName),
                new XElement("Message", ex.Message),
                new XElement("Source", ex.Source ?? string.Empty),
                new XElement("StackTrace", ex.StackTrace ?? string.Empty));
            if (ex.InnerException != null)
                element.Add(new XElement("InnerException", ExceptionElement(ex.InnerException)));
            return element;
        }

        /// <summary>
        /// Adds a named value to the report
        /// </summary>
        public void AddCustomEntry(string name, string value)
        {
            mCustomEntries.Add(new XElement("Entry", new XAttribute("Name", name), value ?? string.Empty));
        }

        /// <summary>
        /// Adds the values of the key and its subkeys under the label; valueNames limits the values taken (null: all).
        /// A null key (absent) is recorded as missing.
        /// </summary>
        public void IncludeRegistryKey(string label, RegistryKey key, string[] valueNames)
        {
            var element = new XElement("Key", new XAttribute("Label", label));
            if (key == null)
                element.Add(new XAttribute("Missing", true));
            else
                AddKey(element, key, valueNames);
            mRegistry.Add(element);
        }

        static void AddKey(XElement element, RegistryKey key, string[] valueNames)
        {
            element.Add(new XAttribute("Path", key.Name));
            foreach (string name in key.GetValueNames().Where(n => valueNames == null || valueNames.Contains(n)))
                element.Add(new XElement("Value", new XAttribute("Name", name), Convert.ToString(key.GetValue(name))));
            foreach (string subKeyName in key.GetSubKeyNames())
                using (var subKey = key.OpenSubKey(subKeyName))
                {
                    var child = new XElement("Key");
                    AddKey(child, subKey, valueNames);
                    element.Add(child);
                }
        }

        /// <summary>
        /// Writes the report as XML
        /// </summary>
        public void Save(string path)
        {
            new XDocument(new XElement("ExceptionReport",
                new XAttribute("Created", DateTime.Now.ToString("o")),
                mException,
                new XElement("Environment",
                    new XElement("MachineName", Environment.MachineName),
                    new XElement("UserName", Environment.UserName),
                    new XElement("OSVersion", Environment.OSVersion.ToString()),
                    new XElement("CLRVersion", Environment.Version.ToString())),
                mCustomEntries,
                mRegistry)).Save(path);
        }
    }
}
