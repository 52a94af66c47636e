/*
 * Flags a model for removal from a report when any sketch in its feature tree is not fully
 * constrained. IsFilteredOut walks the tree depth-first through TraverseFeatures, and its callback
 * clears a shared flag, which also stops the walk.
 */
using SolidWorks.Interop.sldworks;
using System;
using System.Runtime.InteropServices;

namespace BatchProcess.Core.Reports
{
    internal class FullyDefinedSketchFilter : IReportFilter
    {
        public bool IgnoreSuppressed { get; set; } = true;
        public bool IsFilteredOut(ReportTemplate template, ComponentObject component, bool topLevel)
        {
            bool defined = true;
            // Counting back from the end, position count - 1 is the earliest feature, so the walk
            // starts at the top of the tree.
            TraverseFeatures((Feature)component.Model.FeatureByPositionReverse(component.Model.GetFeatureCount() - 1), 0, (Feature feature, int indentLevel) =>
            {
                if (feature.GetTypeName2() == "ProfileFeature") //Sketch
                {
                    dynamic sketch = feature.GetSpecificFeature2();
                    // A suppressed sketch is excused only while IgnoreSuppressed is true, which is
                    // its default.
                    if (sketch.GetConstrainedStatus(3) != 3 &&
                        (!IgnoreSuppressed || !sketch.IsSuppressed()))
                        defined = false;
                    ComObjects.Release(sketch);
                }
                return defined;
            });

            return !defined;
        }

        private void TraverseFeatures(Feature firstfeature, int indentLevel, Func<Feature, int, bool> process)
        {
            Feature feature = firstfeature;
            while (feature != null)
            {
                if (!process(feature, indentLevel))
                    return;
                TraverseFeatures((Feature)feature.GetFirstSubFeature(), indentLevel + 1, process);
                // Top-level features are chained with GetNextFeature and nested ones with
                // GetNextSubFeature. Once the callback returns false it keeps doing so, so each
                // enclosing level also stops at its next feature.
                if (indentLevel == 0)
                    feature = (Feature)feature.GetNextFeature();
                else
                    feature = (Feature)feature.GetNextSubFeature();
            }
        }
    }
}
