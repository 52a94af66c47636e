/*
 * Opens an assembly through the task pane and builds a tree of ComponentObject nodes for one
 * configuration, then lets callers walk that tree depth-first. The constructor opens the file,
 * reads its configuration names and property managers, and calls SetConfiguration for the active
 * configuration. SetConfiguration disposes the old tree and rebuilds it, either from child
 * components or from the feature tree's Reference features, both through ProcessComponent, which
 * merges repeats into one node with a higher ItemCount. MoveNext advances CurrentComponent,
 * ResetPosition rewinds the walk and the IncrementalValue counters, and Dispose releases the
 * handles and closes the file unless the task pane found it already open.
 */
using System;
using System.Collections.Generic;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Runtime.InteropServices;
using System.Linq;


namespace BatchProcess.Core.Reports
{
    internal class AssemblyStructure : IDisposable
    {
        #region Private Members

        private readonly BPTaskpane mTaskpane;
        private readonly bool mAssemblyOK;

        /// <summary>
        /// Every node created by ProcessComponent, keyed by its new Guid; ContainsChild looks
        /// parents up here.
        /// </summary>
        private readonly Dictionary<Guid, ComponentObject> mParentComponents;
        private string mLastConfigName;
        private ModelDoc2 mModel = null;
        private ModelDocExtension mModelExtension = null;
        private AssemblyDoc mAssembly = null;
        private readonly ComponentObject mAssemblyComponent;
        private ConfigurationManager mConfigurationManager = null;
        private CustomPropertyManager mAssemblyCustomPropertyManager = null;
        private CustomPropertyManager mAssemblyConfigurationPropertyManager = null;
        /// <summary>
        /// Node last found or created by ProcessComponent, which also returns it.
        /// </summary>
        private ComponentObject mNextComponent;
        private readonly string[] mAssemblyConfigurations;
        private readonly string mAssemblyPath;
        /// <summary>
        /// Counters handed out by IncrementalValue, indexed by key; ResetPosition sets each back to
        /// 1.
        /// </summary>
        private readonly List<int> mIncrementalValues;
        /// <summary>
        /// Distinct component paths added by AddCurrentItemToUnfilteredList, in first-seen order;
        /// SetConfiguration empties it.
        /// </summary>
        private readonly List<string> mUnfilteredItems;
        /// <summary>
        /// Top-level nodes only; deeper nodes live in their parent's ChildComponents.
        /// </summary>
        private readonly List<ComponentObject> mAssemblyComponents;
        /// <summary>
        /// Every node at any depth, searched by ProcessComponent so a repeated component is counted
        /// instead of added again.
        /// </summary>
        private readonly List<ComponentObject> mFlatComponents;
        /// <summary>
        /// Index into mAssemblyComponents of the tree MoveNext is walking.
        /// </summary>
        private int mComponentPosition;
        private ComponentObject mCurrentComponent;

        #endregion

        #region Public Properties

        public ComponentObject AssemblyComponent { get { return mAssemblyComponent; } }
        public Configuration CurrentConfiguration { get; set; }
        public string[] AssemblyConfigurations { get { return mAssemblyConfigurations; } }
        public List<ComponentObject> Components { get { return mAssemblyComponents; } }
        public CustomPropertyManager AssemblyCustomPropertyManager { get { return mAssemblyCustomPropertyManager; } }
        public CustomPropertyManager AssemblyConfigurationPropertyManager { get { return mAssemblyConfigurationPropertyManager; } }

        public string AssemblyPath { get { return mAssemblyPath; } }

        public ComponentObject CurrentComponent { get { return mCurrentComponent; } }

        /// <summary>
        /// Is 0 before the first MoveNext and after ResetPosition, since no component is current
        /// then.
        /// </summary>
        public int CurrentIndentationLevel
        {
            get
            {
                if (mCurrentComponent == null) return 0;
                return mCurrentComponent.IndentationLevel;
            }
        }

        /// <summary>
        /// Read only by MoveNext, which then skips every node whose component has a parent;
        /// ObeyExcludeFromBOM is read while the tree is built, so changing it takes effect on the
        /// next SetConfiguration or RefreshConfiguration.
        /// </summary>
        public bool TopLevelOnly { get; set; }
        public bool ObeyExcludeFromBOM { get; set; }
        public bool IndentBOM { get; set; }
        public string AssemblyName { get; set; }
        public List<string> UnfilteredItems { get { return mUnfilteredItems; } }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Opens the file first and throws with the localized failure message if the task pane
        /// cannot; the model, extension and assembly handles are taken from the task pane's current
        /// document only after that, so the open must succeed before they are read.
        /// </summary>
        public AssemblyStructure(BPTaskpane taskPane, string assemblyPath, bool traverseOldStyle)
        {
            mParentComponents = new Dictionary<Guid, ComponentObject>();
            mIncrementalValues = new List<int>();
            mUnfilteredItems = new List<string>();
            mAssemblyComponents = new List<ComponentObject>();
            mFlatComponents = new List<ComponentObject>();
            mTaskpane = taskPane;

            mAssemblyOK = mTaskpane.OpenDocumentInSolidWorks(assemblyPath, false);

            if (!mAssemblyOK) throw new System.Exception(string.Format(LocalizedResources.FailedToOpenFile, assemblyPath));

            mModel = mTaskpane.CurrentModel;
            mModelExtension = mTaskpane.CurrentModelExtension;
            mAssembly = mTaskpane.CurrentAssembly;

            // The assembly itself is wrapped as a node too, built from its own model; it is not
            // part of Components.
            mAssemblyComponent = new ComponentObject(mModel, mTaskpane.DocumentManager);

            if (mModel != null) mAssemblyPath = mModel.GetPathName();

            mConfigurationManager = mModel.ConfigurationManager;
            // An empty configuration name gives the file-level property manager; the
            // configuration-level one is fetched below once the active name is known.
            mAssemblyCustomPropertyManager = mModelExtension[string.Empty];

            mAssemblyConfigurations = mModel.GetConfigurationNames();

            // Only the active configuration's name is kept, so the COM object is released at once.
            // RefreshConfiguration later rebuilds the tree for the configuration last set, this one
            // at first.
            var activeConfig = mConfigurationManager.ActiveConfiguration;
            mLastConfigName = activeConfig.Name;
            ComObjects.FinalRelease(activeConfig);
            activeConfig = null;
            mAssemblyConfigurationPropertyManager = mModelExtension[mLastConfigName];

            SetConfiguration(mLastConfigName, traverseOldStyle);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Resets the walk, then disposes the old nodes and empties every list and lookup, so a
        /// rebuild or Dispose starts from nothing.
        /// </summary>
        private void ClearComponents()
        {
            ResetPosition();
            mParentComponents.Clear();

            // Dispose of all old components
            foreach (var component in Components)
            {
                foreach (var child in component.ChildComponents)
                    child.Dispose();
                component.Dispose();
            }

            Components.Clear();
            mFlatComponents.Clear();
        }

        /// <summary>
        /// Walks a chain of sibling features through GetNextFeature. Each feature whose type name
        /// is Reference, compared ignoring case, is a component: it is added through
        /// ProcessComponent and, unless skipped, the component's own features are walked one
        /// indentation level deeper with its node as parent.
        /// </summary>
        private void TraverseFeatures(Feature firstfeature, int indentLevel, ComponentObject parentComponent)
        {
            var ftr = firstfeature;
            while (ftr != null)
            {
                if (string.Equals(ftr.GetTypeName2(), "Reference", StringComparison.InvariantCultureIgnoreCase))
                {
                    var comp = (Component2) ftr.GetSpecificFeature2();
                    var node = ProcessComponent(comp, indentLevel, parentComponent);
                    if (node != null)
                        TraverseFeatures(comp.FirstFeature(), indentLevel + 1, node);
                }

                ftr = (Feature) ftr.GetNextFeature();
            }
        }

        /// <summary>
        /// Adds one component to the tree under its parent and returns its node. Suppressed
        /// components, and BOM-excluded ones when ObeyExcludeFromBOM is set, are skipped with
        /// their children: null is returned.
        /// </summary>
        private ComponentObject ProcessComponent(Component2 comp, int indentLevel, ComponentObject parentComponent)
        {
            // Skip Suppressed Components (Added in Level 2.0)
            if (comp.IsSuppressed())
                return null;

            var compPath = comp.GetPathName();

            //If the BOM option to 'Obey Exclude From Bill of Materials' (Added for Level 2.0) is checked, then exclude these items parts.
            if (comp.ExcludeFromBOM && ObeyExcludeFromBOM) return null;
            var compModel = (ModelDoc2) comp.GetModelDoc2();

            // A component counts as a repeat when its path matches exactly and its referenced
            // configuration matches ignoring case. Traversal still descends into the matched node,
            // so its children are counted again too: a subassembly placed twice holding one part
            // ends with ItemCount 2 on both the subassembly and the part.
            mNextComponent = mFlatComponents.FirstOrDefault(f => string.Equals(f.Path, compPath) && string.Equals(comp.ReferencedConfiguration, f.Component.ReferencedConfiguration, StringComparison.InvariantCultureIgnoreCase));

            if (mNextComponent != null)
            {
                mNextComponent.ItemCount++;
            }
            else
            {
                // A new node gets a fresh Guid and is registered for ContainsChild; it goes into
                // Components when there is no parent, otherwise into the parent's ChildComponents,
                // and into the flat list in both cases.
                var id = Guid.NewGuid();
                mNextComponent = new ComponentObject(id, comp, indentLevel, mTaskpane.DocumentManager);
                mParentComponents.Add(id, mNextComponent);
                if (parentComponent == null)
                    Components.Add(mNextComponent);
                else
                    parentComponent.ChildComponents.Add(mNextComponent);

                mFlatComponents.Add(mNextComponent);
            }

            // The model fetched above is only released here; the node takes its own reference in
            // its constructor.
            if (compModel != null)
                ComObjects.Release(compModel);
            return mNextComponent;
        }

        /// <summary>
        /// Same recursion as TraverseFeatures, but reads children straight from GetChildren; called
        /// with the root component, whose direct children become top-level nodes at level 0.
        /// </summary>
        private void TraverseComponent(Component2 component, int indentLevel, ComponentObject parentComponent)
        {
            var children = (object[])component.GetChildren();
            if (children.Length == 0) return;
            foreach (Component2 child in children)
            {
                var node = ProcessComponent(child, indentLevel, parentComponent);
                if (node != null)
                    TraverseComponent(child, indentLevel + 1, node);
            }
        }

        /// <summary>
        /// True when childID belongs to any node at any depth below parentID; the parent itself is
        /// not counted, and an unknown parentID gives false.
        /// </summary>
        public bool ContainsChild(Guid parentID, Guid childID)
        {
            if (!mParentComponents.ContainsKey(parentID))
                return false;

            var parentComp = mParentComponents[parentID];
            var children = new List<ComponentObject>();
            GetChildren(ref children, parentComp);
            return (children.FirstOrDefault(f => f.ID == childID)) != null;
        }

        /// <summary>
        /// Collects the subtree in pre-order: each child, then that child's own descendants, before
        /// the next child.
        /// </summary>
        private void GetChildren(ref List<ComponentObject> childComponents, ComponentObject parentComponent)
        {
            if (parentComponent.ChildComponents == null) return;
            foreach (var comp in parentComponent.ChildComponents)
            {
                childComponents.Add(comp);
                GetChildren(ref childComponents, comp);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the tree for the configuration last set, picking up changes to
        /// ObeyExcludeFromBOM or a different traversal style.
        /// </summary>
        internal void RefreshConfiguration(bool traverseOldStyle)
        {
            SetConfiguration(mLastConfigName, traverseOldStyle);
        }

        /// <summary>
        /// Releases the previous configuration's COM object before fetching the new one. The
        /// component tree and the unfiltered list are then rebuilt from scratch, and the name is
        /// kept for RefreshConfiguration.
        /// </summary>
        public void SetConfiguration(string configuration, bool traverseOldStyle)
        {
            mLastConfigName = configuration;
            if (CurrentConfiguration != null)
                ComObjects.FinalRelease(CurrentConfiguration);

            CurrentConfiguration = (Configuration)mModel.GetConfigurationByName(configuration);

            ClearComponents();
            mUnfilteredItems.Clear();
            var rootComponent = CurrentConfiguration.GetRootComponent3(true);
            AssemblyName = rootComponent.Name2;
            // Both walks below start at level 0 with no parent node; the feature walk starts at
            // reverse position count − 1, which is the first feature of the tree.
            mNextComponent = null;

            // Work through the root component first to build the tree
            if (traverseOldStyle)
                TraverseComponent(rootComponent, 0, null);
            else
                TraverseFeatures((Feature) AssemblyComponent.Model.FeatureByPositionReverse(AssemblyComponent.Model.GetFeatureCount() - 1), 0, null);
        }

        /// <summary>
        /// Must run before walking again: MoveNext leaves every node's own position at its end, so
        /// without this each node's Next returns false and the next walk yields nothing. Counters
        /// restart at 1 as well.
        /// </summary>
        public void ResetPosition()
        {
            mComponentPosition = 0;
            mCurrentComponent = null;
            foreach (var comp in mAssemblyComponents)
                comp.ResetPosition();

            for (var i = 0; i < mIncrementalValues.Count; i++)
                mIncrementalValues[i] = 1;
        }

        /// <summary>
        /// For tree A holding B and C, then tree D, successive calls give A, B, C, D and then
        /// false, which rewinds the tree index but not the nodes. With TopLevelOnly set, the loop
        /// repeats until it reaches a node whose component has no parent.
        /// </summary>
        public bool MoveNext()
        {
            bool goDeep;
            do
            {
                if (mComponentPosition >= mAssemblyComponents.Count)
                {
                    mComponentPosition = 0;
                    return false;
                }
                // Next yields the node itself first, then its descendants depth-first; once that
                // tree is spent, the next one is tried by recursion.
                if (mAssemblyComponents[mComponentPosition].Next())
                {
                    mCurrentComponent = mAssemblyComponents[mComponentPosition].NextComponent;
                }
                else
                {
                    mComponentPosition++;
                    return MoveNext();
                }
                goDeep = (mCurrentComponent.ParentComponent != null && TopLevelOnly);
            }
            while (goDeep);
            return true;
        }

        /// <summary>
        /// Returns the current count for key and then raises it. A key is appended only when it
        /// equals the list's count, so keys are first used as 0, 1, 2 in turn; e.g. the first two
        /// calls with key 0 return 1 and then 2.
        /// </summary>
        public int IncrementalValue(int key)
        {
            if (key >= mIncrementalValues.Count)
                mIncrementalValues.Add(1);

            return mIncrementalValues[key]++;
        }

        /// <summary>
        /// Releases the property managers, disposes the node tree, and closes the document only
        /// when the task pane's LastFileWasAlreadyOpen is false.
        /// </summary>
        public void Dispose()
        {
            if (mConfigurationManager != null) ComObjects.FinalRelease(mConfigurationManager);
            if (mAssemblyCustomPropertyManager != null) ComObjects.FinalRelease(mAssemblyCustomPropertyManager);
            if (mAssemblyConfigurationPropertyManager != null) ComObjects.FinalRelease(mAssemblyConfigurationPropertyManager);

            mModel = null;
            mModelExtension = null;
            mAssembly = null;

            mConfigurationManager = null;
            mAssemblyCustomPropertyManager = null;
            mAssemblyConfigurationPropertyManager = null;

            ClearComponents();

            if (!mTaskpane.LastFileWasAlreadyOpen)
                mTaskpane.CloseDocument();
        }

        /// <summary>
        /// Needs a current component, so it is called after MoveNext returned true; each path is
        /// stored once.
        /// </summary>
        internal void AddCurrentItemToUnfilteredList()
        {
            var path = CurrentComponent.Component.GetPathName();
            if (!mUnfilteredItems.Contains(path))
                mUnfilteredItems.Add(path);
        }

        /// <summary>
        /// Returns the resolved value of the file-level property; the raw text is ignored.
        /// </summary>
        internal string GetAssemblyCustomProperty(string name)
        {
            // Without a manager the result is an empty string rather than null.
            if (AssemblyCustomPropertyManager != null)
            {
                string value, resolvedValue;
                AssemblyCustomPropertyManager.Get3(name, false, out value, out resolvedValue);
                return resolvedValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the resolved value of the property from the configuration that was active when
        /// the assembly was opened.
        /// </summary>
        internal string GetAssemblyConfigurationProperty(string name)
        {
            if (AssemblyConfigurationPropertyManager != null)
            {
                string value, resolvedValue;
                AssemblyConfigurationPropertyManager.Get3(name, false, out value, out resolvedValue);
                return resolvedValue;
            }
            return string.Empty;
        }
    }
}
