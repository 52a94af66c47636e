/*
 * Wraps a duplex WCF client so callers see a single ClientState that follows the inner channel's
 * events. Connect hooks those events, opens with a 10 s timeout and throws a
 * CommunicationException unless the Opened event moved the state to Connected; timeouts and
 * communication errors are kept in LastFault with a matching state. Reading the state probes the
 * socket through reflection and aborts a channel whose server has gone, while setting it raises
 * StateChanged and marks the client disposed on any terminal state. Dispose stops a connected
 * channel and then always aborts, so a client already marked disposed is still released.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;

namespace BatchProcess.Core
{
    // class wraps the current WCF connection
    // state:
    // initial: closed, 
    // on call of StartService: created?, opening, opened
    // on call of StopService: closing, closed
    // if an exception occurrs: faulted
    // Duplex: Mono's ClientBase drops every callback that arrives on the InstanceContext given to it
    public class WcfGenericClient<T> : DuplexClientBase<T>, IDisposable
        where T : class
    {
        /// <summary>
        /// Changed only through the ClientState setter, so StateChanged fires once per real change.
        /// </summary>
        ClientState mState;
        Exception mLastFault;
        /// <summary>
        /// Set by the setter on terminal states as well as by Dispose, so Dispose(bool) skips
        /// StopService for a client that has already closed or failed.
        /// </summary>
        bool mDisposed = false;

        public WcfGenericClient(InstanceContext ctx, 
                                System.ServiceModel.Channels.Binding binding,
                                EndpointAddress endpoint,
                                Type[] knownTypes)
            : base(ctx, binding, endpoint)
        {
            Initialize(binding, endpoint, knownTypes);
        }

        ~WcfGenericClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs from the constructor, before the channel opens; every contract operation gets the
        /// given types plus Guid[], so the serializer accepts them in parameters and results.
        /// </summary>
        void Initialize(System.ServiceModel.Channels.Binding binding,
                        EndpointAddress endpoint, Type[] knownTypes)
        {
            // register known types
            foreach (System.ServiceModel.Description.OperationDescription op in this.Endpoint.Contract.Operations)
            {
                // register given type
                if (knownTypes != null)
                {
                    foreach (Type type in knownTypes)
                    {
                        op.KnownTypes.Add(type);
                    }
                }

                // register Guid arrays
                op.KnownTypes.Add(typeof(Guid[]));
            }
        }

        /// <summary>
        /// Open the connection, throw if it could not be established
        /// </summary>
        public void Connect()
        {
            StartService();

            // opened connection?
            if (ClientState != ClientState.Connected)
            {
                // The state is Connected only if the Opened event fired; a failed open leaves
                // NoServiceDetected or CommunicationFault with LastFault set, and this branch
                // covers a non-Connected state with no fault recorded.
                if (LastFault == null)
                {
                    throw new CommunicationException("connection to server proxy failed");
                }
                else
                {
                    throw new CommunicationException(
                        string.Format("connection to server proxy ({0}): {1}",
                                      LastFault.Message, LastFault));
                }
            }
        }

        private void StartService()
        {
            // try open, notify change if successful
            InnerChannel.Closed += InnerChannel_Closed;
            InnerChannel.Closing += InnerChannel_Closing;
            InnerChannel.Faulted += InnerChannel_Faulted;
            InnerChannel.Opened += InnerChannel_Opened;
            InnerChannel.Opening += InnerChannel_Opening;

            // The handlers attached above drive the state during Open: Opening sets Connecting,
            // Opened sets Connected, and exceptions other than the two caught below reach
            // Connect's caller.
            try
            {
                // start service (synch mode), with timeout of 10 secs
                InnerChannel.Open(new TimeSpan(0, 0, 10));
            }
            catch (TimeoutException te) // server connection timed out
            {
                mLastFault = te;
                // NoServiceDetected is one of the terminal states, so the setter also marks the
                // client disposed.
                ClientState = ClientState.NoServiceDetected;
            }
            catch (CommunicationException ce)    // general service failure
            {
                mLastFault = ce;
                ClientState = ClientState.CommunicationFault;
            }
        }

        public bool IsProxyAlive()
        {
            return ClientState == ClientState.Connected;
        }

        public void StopService()
        {
            // stop service
            if (ClientState == ClientState.Connected)
            {
                try
                {
                    // Abort: under Mono, Close of a duplex channel blocks 60 s and then throws
                    InnerChannel.Abort();

                    ClientState = ClientState.Closed;
                }
                catch (FaultException) // faulted task exception
                {
                    ClientState = ClientState.Faulted;
                }
            }
        }

        #region properties
        public T RealChannel
        {
            get { return this.Channel; }
        }

        #endregion

        #region events
        public event EventHandler StateChanged;
        #endregion

        #region event handlers
        public ClientState ClientState
        {
            // Even a plain read can abort the channel and so change the state and raise
            // StateChanged.
            get
            {
                // Under .NET the channel faults when its server goes away; under Mono it stays Opened though its socket
                // has read the end, so it is aborted then and its Closed event sets the state
                if (mState == ClientState.Connected && ServerClosed())
                    InnerChannel.Abort();
                return mState;
            }
            private set
            {
                // Equal values are dropped, so setting Closed after the channel has already
                // reported Closed notifies only once.
                if (value == mState)
                    return;

                mState = value;

                // mark as disposed on fatal errors
                switch(value)
                {
                    case ClientState.Closed:
                    case ClientState.Faulted:
                    case ClientState.FailedLogin:
                    case ClientState.NoServiceDetected:
                    case ClientState.CommunicationFault:
                        this.mDisposed = true;
                        break;
                }

                // Raised on whichever thread changed the state: a channel event thread, the caller
                // of Connect, or a reader of the getter.
                if (StateChanged != null)
                {
                    StateChanged(this, EventArgs.Empty);
                }
            }
        }

        // Mono's channel proxy > its runtime channel > the net.tcp channel > the socket, which reads as readable with
        // nothing to read once the server has closed it
        bool ServerClosed()
        {
            // Each step looks up a non-public member by name; if any is absent the chain yields
            // null and the method returns false, so the probe does nothing where these members do
            // not exist.
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var proxy = System.Runtime.Remoting.RemotingServices.GetRealProxy(InnerChannel);
            var runtime = proxy?.GetType().GetField("channel", flags)?.GetValue(proxy);
            var tcp = runtime?.GetType().GetProperty("DuplexChannel", flags)?.GetValue(runtime);
            var socket = (tcp?.GetType().GetField("client", flags)?.GetValue(tcp) as TcpClient)?.Client;
            // Poll with a zero timeout returns at once; readable with 0 bytes available means the
            // peer has closed the connection, while readable with data pending is still a live
            // server.
            return socket != null && socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0;
        }

        public Exception LastFault
        {
          get { return mLastFault; }
        }

        void InnerChannel_Closed(object sender, EventArgs e)
        {
          ClientState = ClientState.Closed;
        }

        void InnerChannel_Closing(object sender, EventArgs e)
        {
          ClientState = ClientState.Closing;
        }

        void InnerChannel_Faulted(object sender, EventArgs e)
        {
          // The Faulted event carries no exception, so a new FaultException is recorded and
          // Connect's message then uses its default text.
          mLastFault = new FaultException();
          ClientState = ClientState.CommunicationFault;
        }

        void InnerChannel_Opened(object sender, EventArgs e)
        {
          ClientState = ClientState.Connected;
        }

        void InnerChannel_Opening(object sender, EventArgs e)
        {
          ClientState = ClientState.Connecting;
        }
        #endregion

        #region implement IDisposable interface
        private void Dispose(bool disposing)
        {
            // The finalizer passes false and only sets the flag, touching no channel.
            if (mDisposed) return;

            mDisposed = true;

            if (disposing)
            {
                // managed resources
                StopService();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The state setter marks a failed or faulted client disposed, which still holds its channel and factory
            Abort();
            // Nothing remains for the finalizer after Abort.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
