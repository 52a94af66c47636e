using System;
using Microsoft.Win32;
using SolidWorks.Interop.swconst;
using System.Windows.Forms;
using SolidWorks.Interop.swdocumentmgr;
using System.IO;
using System.Text.RegularExpressions;
using BatchProcess.Core;

namespace BatchProcess.Support
{
    /// <summary>
    /// Helper methods to assist when working with SolidWorks properties.
    /// </summary>
    public class SolidWorksHelpers
    {
        #region Static Methods (public)

        /// <summary>
        /// Converts a SolidWorks file extension or path into a Document Manager file type.
        /// <para>If the extension/path is not recognized, returns SwDmDocumentType.swDmDocumentUnknown.</para>
        /// </summary>
        /// <param name="extensionOrPath">The extension (e.g. ".sldprt") or path (e.g. "C:\Test\Part.sldprt").</param>
        /// <returns>SwDmDocumentType representing the current document type.</returns>
        /// <exception cref="System.ArgumentNullException">extensionOrPath is null.</exception>
        public static SwDmDocumentType GetSolidWorksDMTypeFromPath(string extensionOrPath)
        {
            // Null throws, while an empty string is simply Unknown.
            if (extensionOrPath == null)
                throw new ArgumentNullException("extensionOrPath");

            if (extensionOrPath.Length == 0)
                return SwDmDocumentType.swDmDocumentUnknown;

            // Anything without a leading dot is treated as a path. For example,
            // "C:\Test\Part.SLDPRT" reduces to ".SLDPRT", which matches the part type. A bare
            // "sldprt" has no extension and comes out as Unknown.
            if (extensionOrPath[0] != '.')
                extensionOrPath = Path.GetExtension(extensionOrPath);

            // The comparison ignores case, so ".SLDASM" and ".sldasm" give the same result.
            if (".sldasm".Equals(extensionOrPath, StringComparison.OrdinalIgnoreCase))
                return SwDmDocumentType.swDmDocumentAssembly;

            if (".sldprt".Equals(extensionOrPath, StringComparison.OrdinalIgnoreCase))
                return SwDmDocumentType.swDmDocumentPart;

            if (".slddrw".Equals(extensionOrPath, StringComparison.OrdinalIgnoreCase))
                return SwDmDocumentType.swDmDocumentDrawing;

            return SwDmDocumentType.swDmDocumentUnknown;
        }

        /// <summary>
        /// Converts a SolidWorks file extension or path into a project file type.
        /// <para>If the extension/path is not recognized, returns ProjectFileType.swDocNONE.</para>
        /// </summary>
        /// <param name="extensionOrPath">The extension (e.g. ".sldprt") or path (e.g. "C:\Test\Part.sldprt").</param>
        /// <returns>ProjectFileType representing the current document type.</returns>
        /// <exception cref="System.ArgumentNullException">extensionOrPath is null.</exception>
        public static ProjectFileType GetSolidWorksTypeFromPath(string extensionOrPath)
        {
            // Same rules as GetSolidWorksDMTypeFromPath. Native extensions are checked before the
            // external-format pattern, so they always take precedence.
            if (extensionOrPath == null)
                throw new ArgumentNullException("extensionOrPath");

            if (extensionOrPath.Length == 0)
                return ProjectFileType.swDocNONE;

            if (extensionOrPath[0] != '.')
                extensionOrPath = Path.GetExtension(extensionOrPath);

            // Check for default SolidWorks extensions...
            if (".sldasm".Equals(extensionOrPath, StringComparison.OrdinalIgnoreCase))
                return ProjectFileType.swDocASSEMBLY;

            if (".sldprt".Equals(extensionOrPath, StringComparison.OrdinalIgnoreCase))
                return ProjectFileType.swDocPART;

            if (".slddrw".Equals(extensionOrPath, StringComparison.OrdinalIgnoreCase))
                return ProjectFileType.swDocDRAWING;

            // Next, check for external formats...
            if (Regex.Match(Path.GetExtension(extensionOrPath), BPTaskpane.EXTERNAL_FORMATS,
                RegexOptions.IgnoreCase).Success)
                return ProjectFileType.swDocExternalFile;

            // Unknown file type - so return that!
            return ProjectFileType.swDocNONE;
        }

        /// <summary>
        /// Takes a swDocumentTypes_e enumeration, and returns the appropriate SolidWorks extension.
        /// </summary>
        /// <param name="type">The swDocumentTypes_e enum to convert.</param>
        /// <returns>The appropriate extension, such as ".sldprt".</returns>
        public static string GetExtensionFromSolidWorksType(swDocumentTypes_e type)
        {
            // Only the three native document types map to an extension. Every other value gives an
            // empty string, never null.
            switch (type)
            {
                case swDocumentTypes_e.swDocASSEMBLY:
                    return ".sldasm";

                case swDocumentTypes_e.swDocDRAWING:
                    return ".slddrw";

                case swDocumentTypes_e.swDocPART:
                    return ".sldprt";
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts an OLE image object, provided by SWFileProperties.GetPreviewPicture, into a .NET
        /// image object.
        /// </summary>
        /// <param name="swImage">The OLE image provided by the SolidWorks API.</param>
        /// <returns>A .NET image object.</returns>
        public static System.Drawing.Image GetImageFromSWImage(object swImage)
        {
            // Throws InvalidCastException if swImage does not implement IPictureDisp.
            stdole.IPictureDisp pic = (stdole.IPictureDisp)swImage;
            return PictureHost.GetPictureFromIPictureDisp(pic);
        }

        /// <summary>
        /// Returns the installation path for SolidWorks, or null if it could not be found.
        /// </summary>
        /// <returns></returns>
        public static string GetSolidWorksPath()
        {
            // Open SldWorks.Application\CLSID key
            const string CLSID = @"SldWorks.Application\CLSID";
            // The default value of SldWorks.Application\CLSID is the class GUID. The LocalServer32
            // key under that GUID holds the COM server's executable command line, which is what
            // this method returns, not a folder.
            const string CLSID_PATH = @"CLSID\{0}\LocalServer32";

            using (RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(CLSID))
            {
                // Each missing registry key returns null instead of throwing.
                if (rootKey == null)
                    return null;

                string appID = rootKey.GetValue(null) as string;

                string path = string.Format(CLSID_PATH, appID);

                using (RegistryKey swKey = Registry.ClassesRoot.OpenSubKey(path))
                {
                    if (swKey == null)
                        return null;

                    return swKey.GetValue(null) as string;
                }
            }
        }

        /// <summary>
        /// Checks a filename and returns true if the file is a valid project file type.
        /// </summary>
        /// <param name="file">The filename to check.</param>
        public static bool IsValidProjectFileType(string file)
        {
            // This overload treats external formats as invalid.
            return IsValidProjectFileType(file, false);
        }

        /// <summary>
        /// Checks a filename and returns true if the file is a valid project file type.
        /// </summary>
        /// <param name="file">The filename to check.</param>
        /// <param name="allowExternalFormats">If true, external formats are considered valid.</param>
        public static bool IsValidProjectFileType(string file, bool allowExternalFormats)
        {
            var type = GetSolidWorksTypeFromPath(file);

            // swDocNONE is never valid. An external file is valid only when allowExternalFormats
            // is true. Native part, assembly and drawing files are always valid.
            return type != ProjectFileType.swDocNONE && (allowExternalFormats || type != ProjectFileType.swDocExternalFile);
        }
        #endregion

        #region Private helper classes
        /// <summary>
        /// Wraps .NET's AxHost class as a local type.
        /// </summary>
        internal sealed class PictureHost : AxHost
        {
            /// <summary>
            /// Subclassing AxHost only gives access to its protected static GetPictureFromIPicture.
            /// No instance is needed to convert an image.
            /// </summary>
            public PictureHost() : base(string.Empty) { }

            /// <summary>
            /// Gets a .NET image from a PictureDisp object.
            /// </summary>
            public static System.Drawing.Image GetPictureFromIPictureDisp(stdole.IPictureDisp ipic)
            {
                return AxHost.GetPictureFromIPicture(ipic);
            }
        }
        #endregion
    }
}
