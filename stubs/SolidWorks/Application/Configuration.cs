// Stand-in for the SOLIDWORKS configuration, component and feature objects (Configuration, ConfigurationManager,
// Component2, Feature and the sketch a ProfileFeature holds), read from a StandInDocument.
namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class Configuration
    {
        readonly ModelDoc2 mModel;

        internal Configuration(ModelDoc2 model, string name)
        {
            mModel = model;
            Name = name;
        }

        public string Name { get; private set; }

        public Component2 IGetRootComponent2()
        {
            return GetRootComponent3(true);
        }

        /// <summary>The component that stands for the document itself in this configuration.</summary>
        public Component2 GetRootComponent3(bool Resolve)
        {
            // Resolve is ignored here, and each call builds a new component object; in SOLIDWORKS
            // the flag decides whether lightweight components are resolved.
            return new Component2(mModel, Name);
        }
    }

    public class ConfigurationManager
    {
        readonly ModelDoc2 mModel;

        internal ConfigurationManager(ModelDoc2 model)
        {
            mModel = model;
        }

        public Configuration ActiveConfiguration { get { return mModel.IGetActiveConfiguration(); } }
    }

    public class Component2
    {
        readonly ModelDoc2 mOwner;
        readonly XElement mElement;
        readonly Component2 mParent;
        readonly string mPath;
        readonly bool mRoot;

        /// <summary>A component placed in the owner assembly (parent null at the top level).</summary>
        internal Component2(ModelDoc2 owner, XElement element, Component2 parent)
        {
            mOwner = owner;
            mElement = element;
            mParent = parent;
            mPath = owner.Document.ResolvePath((string)element.Attribute("path"));
            ReferencedConfiguration = (string)element.Attribute("configuration") ?? "";
            Name2 = (parent == null ? "" : parent.Name2 + "/") + ((string)element.Attribute("name") ?? Path.GetFileNameWithoutExtension(mPath) + "-1");
        }

        /// <summary>The root component of a document's configuration.</summary>
        internal Component2(ModelDoc2 model, string configuration)
        {
            mOwner = model;
            mRoot = true;
            mPath = model.Document.Path;
            ReferencedConfiguration = configuration;
            Name2 = model.Document.Title;
        }

        public string Name2 { get; private set; }

        public string ReferencedConfiguration { get; private set; }

        public bool ExcludeFromBOM { get { return !mRoot && ((bool?)mElement.Attribute("excludeFromBOM") ?? false); } }

        public bool IsSuppressed()
        {
            return !mRoot && ((bool?)mElement.Attribute("suppressed") ?? false);
        }

        public string GetPathName()
        {
            return mPath;
        }

        public Component2 GetParent()
        {
            return mParent;
        }

        /// <summary>The component's document, loaded (hidden) when it is not open; null when suppressed or missing.</summary>
        public object GetModelDoc2()
        {
            if (mRoot)
                return mOwner;
            if (IsSuppressed())
                return null;
            int errors = 0;
            return mOwner.mApp.Load(mPath, ref errors);
        }

        public object GetChildren()
        {
            var model = mRoot ? mOwner : GetModelDoc2() as AssemblyDoc;
            if (model == null)
                return new object[0];
            return model.Components(ReferencedConfiguration, mRoot ? null : this).Cast<object>().ToArray();
        }

        public Feature FirstFeature()
        {
            var model = GetModelDoc2() as ModelDoc2;
            return model?.Features(mRoot ? null : this).FirstOrDefault();
        }
    }

    public class Feature
    {
        readonly List<Feature> mSiblings;
        readonly List<Feature> mSubFeatures = new List<Feature>();
        readonly XElement mElement;
        readonly object mSpecific;

        /// <summary>A feature from the document's feature elements, with its sub-features.</summary>
        internal Feature(List<Feature> siblings, XElement element)
        {
            mSiblings = siblings;
            mElement = element;
            Name = (string)element.Attribute("name") ?? "";
            foreach (var sub in element.Elements("feature"))
                mSubFeatures.Add(new Feature(mSubFeatures, sub));
            if (GetTypeName2() == "ProfileFeature")
                mSpecific = new Sketch(element);
        }

        /// <summary>The Reference feature that places a component.</summary>
        internal Feature(List<Feature> siblings, Component2 component)
        {
            mSiblings = siblings;
            mSpecific = component;
            Name = component.Name2;
        }

        internal string Name { get; private set; }

        internal IEnumerable<Feature> AllSubFeatures()
        {
            return mSubFeatures.SelectMany(f => new[] { f }.Concat(f.AllSubFeatures()));
        }

        public string GetTypeName2()
        {
            return mElement == null ? "Reference" : (string)mElement.Attribute("type") ?? "";
        }

        public object GetSpecificFeature2()
        {
            return mSpecific;
        }

        public object GetNextFeature()
        {
            var index = mSiblings.IndexOf(this);
            return index + 1 < mSiblings.Count ? mSiblings[index + 1] : null;
        }

        public object GetFirstSubFeature()
        {
            return mSubFeatures.FirstOrDefault();
        }

        public object GetNextSubFeature()
        {
            return GetNextFeature();
        }

        /// <summary>
        /// Nothing is selected in this stub: Append and Mark are ignored and true always comes
        /// back, whereas SOLIDWORKS adds the feature to the selection and reports whether that
        /// worked.
        /// </summary>
        public bool Select2(bool Append, int Mark)
        {
            return true;
        }
    }

    /// <summary>The sketch of a ProfileFeature; the project reaches it late-bound.</summary>
    public class Sketch
    {
        readonly XElement mElement;

        internal Sketch(XElement element)
        {
            mElement = element;
        }

        /// <summary>The element's constrained status (3 = fully constrained); the argument is not used.</summary>
        public int GetConstrainedStatus(int status)
        {
            return (int?)mElement.Attribute("constrained") ?? 3;
        }

        public bool IsSuppressed()
        {
            return (bool?)mElement.Attribute("suppressed") ?? false;
        }
    }
}
