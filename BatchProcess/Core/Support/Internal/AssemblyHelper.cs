using System.IO;

namespace BatchProcess.Core.Support.Internal
{
    /// <summary>
    /// Where the program's assemblies are
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        /// Full path of the add-in (BatchProcess.SolidWorksIntegration.dll), which is built into the same folder as
        /// BatchProcess.dll
        /// </summary>
        public static string GetBPAddinLocation()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(AssemblyHelper).Assembly.Location), "BatchProcess.SolidWorksIntegration.dll");
        }
    }
}
