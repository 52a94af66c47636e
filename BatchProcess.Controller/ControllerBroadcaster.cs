#region

using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Text;
using System.Threading;

#endregion

namespace BatchProcess.SolidWorksIntegration.Controller
{
    public class ControllerBroadcaster : IDisposable
    {
        #region Constructor

        public ControllerBroadcaster()
        {
            mClient = new UdpClient
                          {
                              EnableBroadcast = true
                          };
            mEndpoint = new IPEndPoint(IPAddress.Any, 6025);
            mClient.Client.Bind(mEndpoint);
        }

        #endregion

        #region Fields

        private readonly UdpClient mClient;
        private IPEndPoint mEndpoint;
        private Thread mDiscoverThread;
        private bool mDisposing = false;

        #endregion

        #region Functions

        public void Stop()
        {
            mDisposing = true;
        }

        public void Start()
        {
            mDisposing = false;
            // A thread still running (Setup and StartServer both start) goes on answering
            if(mDiscoverThread != null && mDiscoverThread.IsAlive)
                return;
            mDiscoverThread = new Thread(AnswerDiscoveryRequests)
                                                    {
                                                        Priority = ThreadPriority.Lowest
                                                    };
            mDiscoverThread.Start();
        }

        private void AnswerDiscoveryRequests()
        {
            while(true)
            {
                if(mDisposing)
                    return;
                if(mClient.Available > 0)
                {
                    byte[] data;
                    try
                    {
                        data = mClient.Receive(ref mEndpoint);
                    }
                    catch(Exception)
                    {
                        continue;
                    }
                    if(data.Length == 0 || data[0] != 2)
                        continue;
                    var sb = new StringBuilder();
                    sb.Append(Environment.MachineName);
                    sb.Append(";");
                    sb.Append(";");
                    var text = sb.ToString();
                    int length = Encoding.UTF8.GetByteCount(text);
                    int total = length + 3;
                    var response = new byte[total];
                    Encoding.UTF8.GetBytes(text, 0, text.Length, response, 3);
                    response[0] = 5;
                    BitConverter.GetBytes(Convert.ToInt16(length)).CopyTo(response, 1);
                    mClient.Send(response, total, mEndpoint);
                }
                Thread.Sleep(300);
            }
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            mDisposing = true;
            Stop();
            // Frees UDP 6025 once the thread has left
            mDiscoverThread?.Join();
            mClient.Close();
        }

        #endregion
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"),
     DebuggerNonUserCode()]
    internal class LocalizedResources
    {
        static ResourceManager resourceMan;

        static System.Globalization.CultureInfo resourceCulture;

        internal LocalizedResources() {}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if((resourceMan == null))
                {
                    var temp = new ResourceManager("BatchProcess.SolidWorksIntegration.Controller.LocalizedResources",
                                                   typeof(LocalizedResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AgentConnected
        {
            get { return ResourceManager.GetString("AgentConnected", resourceCulture); }
        }

        internal static string AgentLost
        {
            get { return ResourceManager.GetString("AgentLost", resourceCulture); }
        }

        internal static string AwaitingAgentConnection
        {
            get { return ResourceManager.GetString("AwaitingAgentConnection", resourceCulture); }
        }

        internal static string BatchProcessController
        {
            get { return ResourceManager.GetString("BatchProcessController", resourceCulture); }
        }

        internal static string ControllerState
        {
            get { return ResourceManager.GetString("ControllerState", resourceCulture); }
        }

        internal static string Done
        {
            get { return ResourceManager.GetString("Done", resourceCulture); }
        }

        internal static string EstablishingSolidWorks
        {
            get { return ResourceManager.GetString("EstablishingSolidWorks", resourceCulture); }
        }

        internal static string JobFailedHTMLReport
        {
            get { return ResourceManager.GetString("JobFailedHTMLReport", resourceCulture); }
        }

        internal static string LoadingBPAddin
        {
            get { return ResourceManager.GetString("LoadingBPAddin", resourceCulture); }
        }

        internal static string LoadingBPAddinFailed
        {
            get { return ResourceManager.GetString("LoadingBPAddinFailed", resourceCulture); }
        }

        internal static string MutexAlreadyRunning
        {
            get { return ResourceManager.GetString("MutexAlreadyRunning", resourceCulture); }
        }

        internal static string Queued
        {
            get { return ResourceManager.GetString("Queued", resourceCulture); }
        }

        internal static string QueuedJobsWillBeRemoved
        {
            get { return ResourceManager.GetString("QueuedJobsWillBeRemoved", resourceCulture); }
        }

        internal static string RestartServerForChanges
        {
            get { return ResourceManager.GetString("RestartServerForChanges", resourceCulture); }
        }

        internal static string Server
        {
            get { return ResourceManager.GetString("Server", resourceCulture); }
        }

        internal static string ServerErrorTitle
        {
            get { return ResourceManager.GetString("ServerErrorTitle", resourceCulture); }
        }

        internal static string ServerStartedSuccessfully
        {
            get { return ResourceManager.GetString("ServerStartedSuccessfully", resourceCulture); }
        }

        internal static string ServerStartError
        {
            get { return ResourceManager.GetString("ServerStartError", resourceCulture); }
        }

        internal static string ServerStopError
        {
            get { return ResourceManager.GetString("ServerStopError", resourceCulture); }
        }

        internal static string ServerStoppedSuccessfully
        {
            get { return ResourceManager.GetString("ServerStoppedSuccessfully", resourceCulture); }
        }

        internal static string SolidWorksCOMConnectFailed
        {
            get { return ResourceManager.GetString("SolidWorksCOMConnectFailed", resourceCulture); }
        }

        internal static string SolidWorksProcessFailed
        {
            get { return ResourceManager.GetString("SolidWorksProcessFailed", resourceCulture); }
        }
    }
}
