/*
 * Wraps one component of an assembly, or the assembly's own document, together with its COM
 * handles, property managers and the child nodes AssemblyStructure hangs under it. Next walks the
 * node and its subtree depth-first, one node per call, reporting each in NextComponent, and
 * ResetPosition rewinds that walk. Property reads use the custom property managers when a model is
 * loaded and otherwise go to the SWDocumentManager held in mDM. Dispose releases the held COM
 * objects and disposes the child nodes.
 */
using System;
using System.Collections.Generic;
using SolidWorks.Interop.sldworks;
using System.Runtime.InteropServices;
using System.Linq;

namespace BatchProcess.Core.Reports
{
    internal class ComponentObject : IDisposable
    {
        private Component2 mComponent;
        /// <summary>
        /// The component's parent as returned by GetParent; null for the node built from the
        /// assembly document, and released in Dispose.
        /// </summary>
        private Component2 mParentComponent = null;
        private ModelDoc2 mModel = null;
        private ModelDocExtension mModelExtension = null;
        private CustomPropertyManager mCPM = null;
        private CustomPropertyManager mConfigPM = null;
        /// <summary>
        /// File-level property manager of the parent's model, set only when the parent returns a
        /// model.
        /// </summary>
        private CustomPropertyManager mParentCPM = null;
        /// <summary>
        /// Node reported by the last successful Next: this node or one of its descendants.
        /// </summary>
        private ComponentObject mNextComponent;
        private readonly SWDocumentManager mDM;

        #region Public Properties

        public Guid ID { get; set; }
        public string CurrentConfiguration { get; set; }
        public string Path { get; set; }
        public string[] Configurations { get; set; }


        public Component2 Component { get { return mComponent; } }
        public Component2 ParentComponent { get { return mParentComponent; } }
        public ModelDoc2 Model { get { return mModel; } }
        public ModelDocExtension ModelExtension { get { return mModelExtension; } }
        public CustomPropertyManager CustomPropertyManager { get { return mCPM; } }
        public CustomPropertyManager ConfigurationPropertyManager { get { return mConfigPM; } }
        public CustomPropertyManager ParentCustomPropertyManager { get { return mParentCPM; } }
        public ComponentObject NextComponent { get { return mNextComponent; } }

        public int IndentationLevel { get; set; }

        public List<ComponentObject> ChildComponents { get; set; }

        /// <summary>
        /// Occurrences merged into this node by AssemblyStructure; SetConfiguration resets it and
        /// GroupedCount to 1.
        /// </summary>
        public int ItemCount { get; set; }

        public int GroupedCount { get; set; }

        #endregion
        #region "Constructor"
        /// <summary>
        /// Builds a node for a component in the tree. The parent's model is released as soon as its
        /// file-level manager is taken. When GetModelDoc2 gives no model, ModelExtension,
        /// Configurations and both managers stay null, so property reads fall back to the document
        /// manager.
        /// </summary>
        public ComponentObject(Guid id, Component2 component, int indentLevel, SWDocumentManager swDM)
        {
            mComponent = component;
            ID = id;

            mDM = swDM;

            ChildComponents = new List<ComponentObject>();
            IndentationLevel = indentLevel;

            mParentComponent = component.GetParent();
            if (mParentComponent != null)
            {
                ModelDoc2 parentModel = mParentComponent.GetModelDoc2() as ModelDoc2;
                if (parentModel != null)
                {
                    mParentCPM = parentModel.Extension[string.Empty];
                    ComObjects.Release(parentModel);
                }
            }

            mModel = component.GetModelDoc2() as ModelDoc2;
            Path = component.GetPathName();
            if (mModel != null)
            {
                mModelExtension = mModel.Extension;
                Configurations = mModel.GetConfigurationNames();
            }

            // The component's referenced configuration decides which configuration-level manager
            // is fetched.
            CurrentConfiguration = mComponent.ReferencedConfiguration;
            SetConfiguration(CurrentConfiguration);
        }

        /// <summary>
        /// -1 means this node has not yet been returned by Next; otherwise it is the index of the
        /// child whose subtree is being walked.
        /// </summary>
        int mNextPosition = -1;

        /// <summary>
        /// Builds the node for the assembly document itself, using its active configuration; it has
        /// no component or parent.
        /// </summary>
        public ComponentObject(ModelDoc2 model, SWDocumentManager swDM)
        {
            mDM = swDM;
            ChildComponents = new List<ComponentObject>();
            mModel = model;
            Path = mModel.GetPathName();
            if (mModel != null)
            {
                mModelExtension = mModel.Extension;
                Configurations = mModel.GetConfigurationNames();
            }

            CurrentConfiguration = mModel.ConfigurationManager.ActiveConfiguration.Name;
            SetConfiguration(CurrentConfiguration);
        }

        #endregion
        /// <summary>
        /// Releases any managers already held before fetching new ones, so a repeated call does not
        /// leave old COM references behind. An empty name gives the file-level manager, the given
        /// name the configuration-level one; CurrentConfiguration itself is not changed here.
        /// </summary>
        public void SetConfiguration(string configuration)
        {
            if (mCPM != null) ComObjects.FinalRelease(mCPM);
            if (mConfigPM != null) ComObjects.FinalRelease(mConfigPM);

            if (mModelExtension != null)
            {
                mCPM = mModelExtension[string.Empty];
                mConfigPM = mModelExtension[configuration];
            }

            ItemCount = 1;
            GroupedCount = 1;
        }

        #region Private Functions

        /// <summary>
        /// Releases this node's own handles, then disposes every child and, through them, the whole
        /// subtree.
        /// </summary>
        public void Dispose()
        {
            if (mComponent != null) ComObjects.FinalRelease(mComponent);
            if (mModelExtension != null) ComObjects.FinalRelease(mModelExtension);
            if (mModel != null) ComObjects.Release(mModel);
            if (mCPM != null) ComObjects.FinalRelease(mCPM);
            if (mConfigPM != null) ComObjects.FinalRelease(mConfigPM);
            if (mParentComponent != null) ComObjects.Release(mParentComponent);
            if (mParentCPM != null) ComObjects.Release(mParentCPM);

            foreach (var comp in ChildComponents)
                comp.Dispose();

            mComponent = null;
            mParentComponent = null;
            mModel = null;
            mModelExtension = null;
            mCPM = null;
            mConfigPM = null;
            mParentComponent = null;
            mParentCPM = null;
        }

        /// <summary>
        /// Example for node A with children B and C, neither with children: calls return A, then B;
        /// B is then spent, so the position moves on and C is returned; a further call finds the
        /// position equal to the child count and returns false.
        /// </summary>
        internal bool Next()
        {
            if (mNextPosition == -1)
            {
                //We've not yet returned this item once, so do so.
                mNextComponent = this;
                mNextPosition++;
                return true;
            }
            else if (ChildComponents.Count == 0 || ChildComponents.Count <= mNextPosition)
                return false;
            else
            {
                if (ChildComponents[mNextPosition].Next())
                {
                    mNextComponent = ChildComponents[mNextPosition].NextComponent;
                    return true;
                }
                else
                {
                    mNextPosition++;
                    return Next();
                }
            }
        }

        internal void ResetPosition()
        {
            mNextPosition = -1;
        }

        /// <summary>
        /// Opens the file through the document manager only when no model is loaded, the same case
        /// in which property reads go to the document manager.
        /// </summary>
        internal void AccessDocument()
        {
            if (Model == null)
                mDM.OpenDoc(Path, true);
        }

        /// <summary>
        /// Closes the document manager's file, again only when no model is loaded.
        /// </summary>
        internal void ReleaseDocument()
        {
            if (Model == null)
                mDM.CloseDoc(false);
        }

        internal string GetCustomProperty(string name)
        {
            if (CustomPropertyManager != null)
            {
                string value, resolvedValue;
                CustomPropertyManager.Get3(name, false, out value, out resolvedValue);
                return resolvedValue;
            }
            else
            {
                // Falls back to the document manager with an empty configuration name, matching
                // the file-level read above.
                return mDM.GetCustomProperty(string.Empty, name);
            }

        }

        internal string GetConfigurationProperty(string name)
        {
            if (ConfigurationPropertyManager != null)
            {
                string value, resolvedValue;
                ConfigurationPropertyManager.Get3(name, false, out value, out resolvedValue);
                return resolvedValue;
            }
            else
            {
                // The fallback uses CurrentConfiguration, which starts as the component's
                // referenced configuration or the active one.
                return mDM.GetCustomProperty(CurrentConfiguration, name);
            }
        }

        /// <summary>
        /// Names are matched case-insensitively. When ignoreBlanks is set, a property with an empty
        /// resolved value counts as missing.
        /// </summary>
        internal bool CustomPropertyExists(string customPropertyName, bool ignoreBlanks)
        {
            string[] cpmNames = null;
            if(CustomPropertyManager != null)
                cpmNames = CustomPropertyManager.GetNames();
            else
                cpmNames = mDM.CustomPropertyNames();

            // No names at all means no match.
            if (cpmNames == null) return false;
            foreach (var name in cpmNames)
            {
                // The blank check reads the file-level value through GetCustomProperty, not a
                // configuration-level one.
                if (string.Equals(name, customPropertyName, System.StringComparison.InvariantCultureIgnoreCase))
                    if (!ignoreBlanks || !string.Equals(GetCustomProperty(name), string.Empty, StringComparison.InvariantCultureIgnoreCase))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Maps this node's path and each ancestor's path to its entry in columnValuesFromPath, or
        /// to null when it has none, and returns the pairs topmost ancestor first.
        /// </summary>
        internal List<KeyValuePair<string, string[]>> GetParentValues(ref Dictionary<string, string[]> columnValuesFromPath)
        {
            var parentComponentValues = new Dictionary<string, string[]>();
            
            //Add the parent component.
            if (columnValuesFromPath.ContainsKey(Path))
                parentComponentValues.Add(Path, columnValuesFromPath[Path]);
            else
                parentComponentValues.Add(Path, null);

            //Find each parent recursively until we hit the top.
            var breakout = 0;
            var comp = ParentComponent;
            // At most IndentationLevel + 1 ancestors are visited, so a node at level 1 looks at up
            // to two; the loop stops sooner at a null parent.
            while (breakout++ < IndentationLevel + 1)
            {
                if (comp == null)
                    break;

                var parentPath = comp.GetPathName();

                if (columnValuesFromPath.ContainsKey(parentPath))
                    parentComponentValues.Add(parentPath, columnValuesFromPath[parentPath]);
                else
                    parentComponentValues.Add(parentPath, null);

                var parent = comp.GetParent();
                // Each ancestor fetched here is released; ParentComponent is held until Dispose.
                if (comp != ParentComponent) ComObjects.Release(comp);
                comp = parent;
            }
            //Build a list of the parent component columns in descending order (I.e. the top most component first)
            return parentComponentValues.Reverse().ToList();
        }

        #endregion

    }

}
