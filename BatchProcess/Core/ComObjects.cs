using System.Runtime.InteropServices;

namespace BatchProcess.Core
{
    /// <summary>
    /// Releases COM objects as Marshal does, but skips objects that are not COM objects (such as a
    /// managed stand-in's), for which Marshal throws.
    /// </summary>
    internal static class ComObjects
    {
        public static int Release(object o)
        {
            return Marshal.IsComObject(o) ? Marshal.ReleaseComObject(o) : 0;
        }

        public static int FinalRelease(object o)
        {
            return Marshal.IsComObject(o) ? Marshal.FinalReleaseComObject(o) : 0;
        }
    }
}
