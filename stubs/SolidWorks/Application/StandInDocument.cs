// Stand-in for SOLIDWORKS document files: the one XML format that the application stand-in (SldWorks), the Document
// Manager stand-in (SwDMApplication) and the tests share. A file with a SOLIDWORKS extension holds
//   <document activeConfiguration="Default" activeSheet="Sheet1">
//     <summary title="" subject="" author="" keywords="" comment="" />
//     <property name="Material" type="30" value="Steel" />                 (file-level custom properties)
//     <configuration name="Default">
//       <property name="PartNo" type="30" value="100" />                  (configuration properties)
//       <component name="bolt-1" path="bolt.sldprt" configuration="Default" suppressed="false" excludeFromBOM="false" />
//     </configuration>
//     <feature type="ProfileFeature" name="Sketch1" constrained="3" suppressed="false"> <feature .../> </feature>
//     <reference path="part.sldprt" />                                      (models a drawing shows)
//     <sheet name="Sheet1" template="a4.slddrt" paperSize="12" templateType="12" scale1="1" scale2="1"
//            firstAngle="true" width="0.297" height="0.21" />
//   </document>
// Paths may be relative to the document's folder.
namespace SolidWorks.Interop.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using SolidWorks.Interop.swconst;

    public class StandInDocument
    {
        public string Path { get; set; }

        public XElement Root { get; private set; }

        public StandInDocument(string path, XElement root)
        {
            Path = path;
            Root = root;
            if (!Root.Elements("configuration").Any())
                Root.Add(new XElement("configuration", new XAttribute("name", "Default")));
        }

        public static StandInDocument Load(string path)
        {
            return new StandInDocument(System.IO.Path.GetFullPath(path), XElement.Load(path));
        }

        public void Save(string path)
        {
            Root.Save(path);
        }

        public static swDocumentTypes_e TypeFromPath(string path)
        {
            switch ((System.IO.Path.GetExtension(path) ?? "").ToLowerInvariant())
            {
                case ".sldprt": return swDocumentTypes_e.swDocPART;
                case ".sldasm": return swDocumentTypes_e.swDocASSEMBLY;
                case ".slddrw": return swDocumentTypes_e.swDocDRAWING;
            }
            return swDocumentTypes_e.swDocNONE;
        }

        public swDocumentTypes_e Type { get { return TypeFromPath(Path); } }

        public string Title { get { return System.IO.Path.GetFileNameWithoutExtension(Path); } }

        public string ResolvePath(string path)
        {
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path) ?? "", path));
        }

        public string[] ConfigurationNames
        {
            get { return Root.Elements("configuration").Select(c => (string)c.Attribute("name")).ToArray(); }
        }

        public XElement Configuration(string name)
        {
            return Root.Elements("configuration").FirstOrDefault(c => string.Equals((string)c.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        public string ActiveConfiguration
        {
            get { return (string)Root.Attribute("activeConfiguration") ?? ConfigurationNames[0]; }
            set { Root.SetAttributeValue("activeConfiguration", value); }
        }

        /// <summary>The element that holds the properties of a configuration, or of the file for an empty name; null for an unknown configuration.</summary>
        public XElement PropertyOwner(string configuration)
        {
            return string.IsNullOrEmpty(configuration) ? Root : Configuration(configuration);
        }

        public static XElement Property(XElement owner, string name)
        {
            return owner?.Elements("property").FirstOrDefault(p => string.Equals((string)p.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        public static string[] PropertyNames(XElement owner)
        {
            return owner.Elements("property").Select(p => (string)p.Attribute("name")).ToArray();
        }

        /// <summary>The value with each $PRP:"name" link replaced by that file-level property's value.</summary>
        public string Resolve(string value)
        {
            return Regex.Replace(value ?? "", "\\$PRP:\"([^\"]*)\"", m => (string)Property(Root, m.Groups[1].Value)?.Attribute("value") ?? "");
        }

        public IEnumerable<XElement> Components(string configuration)
        {
            return Configuration(configuration)?.Elements("component") ?? Enumerable.Empty<XElement>();
        }

        /// <summary>Paths of the models this document uses directly: the components of every configuration and the referenced models.</summary>
        public IEnumerable<string> References()
        {
            return Root.Elements("configuration").Elements("component").Concat(Root.Elements("reference"))
                .Select(e => ResolvePath((string)e.Attribute("path"))).Distinct(StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerable<XElement> Sheets { get { return Root.Elements("sheet"); } }

        public string SummaryInfo(string field)
        {
            return (string)Root.Element("summary")?.Attribute(field) ?? "";
        }

        public void SetSummaryInfo(string field, string value)
        {
            if (Root.Element("summary") == null)
                Root.AddFirst(new XElement("summary"));
            Root.Element("summary").SetAttributeValue(field, value);
        }
    }
}
