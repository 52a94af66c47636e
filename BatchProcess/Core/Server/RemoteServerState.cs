/*
 * Carries two flags, whether remote use is allowed and whether SolidWorks is available, as
 * data-contract members that DataContractSerializer includes when it serializes an instance.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using SolidWorks.Interop.sldworks;

namespace BatchProcess.Core.Server
{
    [DataContract]
    public class RemoteServerState
    {
        [DataMember]
        public bool RemoteAllowed { get; set; }

        [DataMember]
        public bool SolidWorksIsAvailable { get; set; }

        public RemoteServerState(bool remoteAllowed, bool swAvailable)
        {
            RemoteAllowed = remoteAllowed;
            SolidWorksIsAvailable = swAvailable;
        }
    }
}
