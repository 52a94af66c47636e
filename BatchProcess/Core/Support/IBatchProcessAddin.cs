using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;
using SldWorks = SolidWorks.Interop.sldworks;
using SolidWorksTools;
using BatchProcess.Core;
using System.Xml.Serialization;


namespace BatchProcess.Core.Support
{
    /// <summary>
    /// Defines a common interface between our .NET and C++ interpretations
    /// </summary>
    public interface IBatchProcessAddin
    {
        #region Methods

        /// <summary>
        /// Connects to the instance of SOLIDWORKS
        /// </summary>
        /// <param name="ThisSW"></param>
        /// <param name="Cookie"></param>
        /// <returns>True if connected, false otherwise</returns>
        Boolean ConnectToSW(object ThisSW, int Cookie);

        /// <summary>
        /// Disconnects from the instance of SOLIDWORKS
        /// </summary>
        /// <returns>True if disconnected, false otherwise</returns>
        Boolean DisconnectFromSW();

        /// <summary>
        /// Reports when there is an exception in the given source either from C# or C++
        /// </summary>
        /// <param name="source">The source of the exception</param>
        /// <param name="ex">The exception thrown</param>
        void OnException(string source, Exception ex);

        #endregion

        #region Properties

        /// <summary>
        /// The name of the BatchProcess Add-In
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Version of BatchProcess
        /// </summary>
        String Version { get; }

        /// <summary>
        /// MAJOR Version of SOLIDWORKS Instance
        /// </summary>
        int SolidWorksVersionMajor {get;}

        /// <summary>
        /// MINOR Version of SOLIDWORKS Instance
        /// </summary>
        int SolidWorksVersionMinor { get; }

        /// <summary>
        /// A pointer to the current instance of SOLIDWORKS
        /// </summary>
        SldWorks.SldWorks SolidWorksInstance { get; }

        #endregion
    }
}
