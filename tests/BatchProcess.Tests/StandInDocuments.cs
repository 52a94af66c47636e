using System.IO;
using System.Xml.Linq;

namespace BatchProcess.Tests
{
    /// <summary>
    /// Writes documents in the SOLIDWORKS stand-in's format (stubs/SolidWorks/Application/StandInDocument.cs), which
    /// the stand-in application and Document Manager read: e.g.
    /// Write(path, Property("Material", "Steel"), Configuration("Default", Component("bolt-1", "bolt.sldprt"))).
    /// </summary>
    internal static class StandInDocuments
    {
        /// <summary>A new empty folder under the temp folder.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "bp-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Writes a document (its type comes from the extension) and returns its path.</summary>
        public static string Write(string path, params object[] content)
        {
            new XElement("document", content).Save(path);
            return path;
        }

        public static XElement Property(string name, string value, int type = 30)
        {
            return new XElement("property", new XAttribute("name", name), new XAttribute("type", type), new XAttribute("value", value));
        }

        public static XElement Configuration(string name, params object[] content)
        {
            return new XElement("configuration", new XAttribute("name", name), content);
        }

        /// <summary>A component of an assembly configuration; the path may be relative to the assembly's folder.</summary>
        public static XElement Component(string name, string path, string configuration = "Default", bool suppressed = false, bool excludeFromBOM = false)
        {
            return new XElement("component", new XAttribute("name", name), new XAttribute("path", path), new XAttribute("configuration", configuration),
                new XAttribute("suppressed", suppressed), new XAttribute("excludeFromBOM", excludeFromBOM));
        }

        /// <summary>A model that a drawing shows.</summary>
        public static XElement Reference(string path)
        {
            return new XElement("reference", new XAttribute("path", path));
        }

        /// <summary>A drawing sheet; width and height in metres.</summary>
        public static XElement Sheet(string name, string template = "", double width = 0.297, double height = 0.21)
        {
            return new XElement("sheet", new XAttribute("name", name), new XAttribute("template", template), new XAttribute("width", width), new XAttribute("height", height));
        }

        /// <summary>A feature, e.g. Feature("ProfileFeature", "Sketch1", new XAttribute("constrained", 2)) for an under-defined sketch.</summary>
        public static XElement Feature(string type, string name, params object[] content)
        {
            return new XElement("feature", new XAttribute("type", type), new XAttribute("name", name), content);
        }
    }
}
