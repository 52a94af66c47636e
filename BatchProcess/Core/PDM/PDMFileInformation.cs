/*
 * Collects, for one vault file, the files it references and the files that reference it.
 * CalculateReferences gets the reference tree of the file in its parent folder and walks the
 * children depth-first; each child's own parents are added after that child's subtree. For each
 * name, compared without case, only the first reference seen is kept. The list is then sorted by
 * name. The lock-path helpers turn a failing COM read into null and a missing path into an empty
 * string.
 */
using EdmLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BatchProcess.Core.PDM
{
    public class PDMFileInformation
    {
        public IEdmFile5 EPDMFile { get; set; }
        public IEdmFolder5 EPDMParentFolder { get; set; }
        /// <summary>
        /// Set by the vault scan when the lock path can't be read.
        /// </summary>
        public Boolean IsMissing { get; set; }
        /// <summary>
        /// Null until CalculateReferences runs, and each call replaces it with a new list.
        /// </summary>
        public List<PDMReferenceInformation> EPDMReferences { get; set; }

        public PDMFileInformation(IEdmFile5 file, IEdmFolder5 folder)
        {
            EPDMFile = file;
            EPDMParentFolder = folder;
        }

        public void CalculateReferences()
        {
            EPDMReferences = new List<PDMReferenceInformation>();

            var rootReference = EPDMFile.GetReferenceTree(EPDMParentFolder.ID, 0);
            // The flag given to GetFirstChildPosition is true only for this root call, and false
            // for every nested call.
            AddChildReferences(rootReference, true);
            AddParentReferences(rootReference, true);

            EPDMReferences.Sort(PDMReferenceSorter);
        }

        private void AddChildReferences(IEdmReference5 reference, bool isTop)
        {
            IEdmReference5 childReference = null;
            var configuration = string.Empty;

            var childPosition = reference.GetFirstChildPosition(ref configuration, isTop, true, 0);
            while (childPosition != null)
            {
                try
                {
                    childReference = reference.GetNextChild(childPosition);
                    var pdmReference = new PDMReferenceInformation(PDMReferenceType.Child, childReference);
                    // Names are matched without case, so "A.x" and "a.x" count once, and the first
                    // kind seen wins: a name already added as a child is not added again as a
                    // parent. Recursing only for new names also ends the walk when references loop
                    // back.
                    if (!(from f in EPDMReferences where String.Equals(f.EPDMReference.Name, childReference.Name, StringComparison.InvariantCultureIgnoreCase) select f).Any())
                    {
                        EPDMReferences.Add(pdmReference);
                        AddChildReferences(childReference, false);
                        AddParentReferences(childReference, false);
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // A COM error ends the walk at this level only, and the caller's loop goes on
                    // with its next child.
                    return;
                }
            }
        }

        private void AddParentReferences(IEdmReference5 reference, Boolean recursive)
        {
            IEdmReference5 parentReference = null;
            var parentPosition = reference.GetFirstParentPosition(0, false);
            while (parentPosition != null)
            {
                try
                {
                    parentReference = reference.GetNextParent(parentPosition);
                    var pdmReference = new PDMReferenceInformation(PDMReferenceType.Parent, parentReference);
                    // Parents are added but not followed further up.
                    if (!(from f in EPDMReferences where String.Equals(f.EPDMReference.Name, parentReference.Name, StringComparison.InvariantCultureIgnoreCase) select f).Any())
                        EPDMReferences.Add(pdmReference);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return;
                }
            }
        }

        private Int32 PDMReferenceSorter(PDMReferenceInformation refA, PDMReferenceInformation refB)
        {
            // string.CompareTo is culture-aware, so this order can differ from an ordinal sort.
            return refA.EPDMReference.Name.CompareTo(refB.EPDMReference.Name);
        }

        /// <summary>
        /// Null and empty mean different things: null means the COM read threw, and empty means the
        /// vault gave no path. The vault scan relies on null to mark a file as missing.
        /// </summary>
        public string SafeLockPath
        {
            get
            {
                try { return EPDMFile.LockPath ?? string.Empty; }
                catch (System.Runtime.InteropServices.COMException) { return null; }
            }
        }

        public static string GetSafeLockPath(IEdmReference5 reference)
        {
            try { return reference.LockPath ?? string.Empty; }
            catch (System.Runtime.InteropServices.COMException) { return null; }
        }

        public static string GetSafeLockPath(IEdmFile5 file)
        {
            try { return file.LockPath ?? string.Empty; }
            catch (System.Runtime.InteropServices.COMException) { return null; }
        }
    }

    /// <summary>
    /// Pairs a reference with whether it was found below the file or above it.
    /// </summary>
    public class PDMReferenceInformation
    {
        public IEdmReference5 EPDMReference { get; set; }
        public PDMReferenceType Type { get; set; }

        public PDMReferenceInformation(PDMReferenceType type, IEdmReference5 reference)
        {
            EPDMReference = reference;
            Type = type;
        }
    }
}
