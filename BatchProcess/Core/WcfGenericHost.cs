/*
 * Wraps a WCF ServiceHost that serves one contract on a single endpoint built from the given URI
 * and binding. Start builds the host from a ready instance or from the implementation type and
 * hooks its lifecycle events. It registers known types on every operation, lifts the throttling
 * limits, opens the host within ten seconds and then attaches an optional error handler. Each
 * lifecycle event sets State, whose setter runs UpdateState. That starts or resets the uptime
 * stopwatch, and on Closed or Faulted it releases the host so Start can build a new one.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.Diagnostics;

namespace BatchProcess.Core
{
    /// <summary>
    /// TContract is the endpoint contract; TCallbackContract is used only by CurrentCallback to
    /// fetch the caller's duplex channel.
    /// </summary>
    public class WcfGenericHost<TImplementation, TContract, TCallbackContract>
        where TImplementation : class
        where TContract : class
        where TCallbackContract : class 
    {
        #region Fields
        private readonly string mUri;
        private ServiceHost mServiceHost;
        private readonly TImplementation mServiceInstance;
        private readonly Binding mBinding;
        private readonly Stopwatch mUptimeWatch;
        /// <summary>
        /// Written only through the State setter, so UpdateState runs on every change.
        /// </summary>
        private ServiceState mState;
        private readonly Type[] mKnownTypes;
        #endregion

        #region Constructor
        public WcfGenericHost(TImplementation implementation,
                              string listenUri,
                              Binding channelBinding,
                              Type[] knownTypes)
        {
            mUri = listenUri;
            mServiceInstance = implementation;
            mBinding = channelBinding;
            mKnownTypes = knownTypes;
            mUptimeWatch = new Stopwatch();
        }
        /// <summary>
        /// With no instance, mServiceInstance stays null, Start passes typeof(TImplementation) so
        /// WCF creates instances itself, and Implementation returns null.
        /// </summary>
        public WcfGenericHost(string listenUri, Binding channelBinding, Type[] knownTypes)
        {
            mUri = listenUri;
            mBinding = channelBinding;
            mKnownTypes = knownTypes;
            mUptimeWatch = new Stopwatch();
        }
        #endregion

        #region Events

        public event EventHandler Stopping;
        public event EventHandler StateChanged;

        #endregion

        #region Properties
        public TCallbackContract CurrentCallback
        {
            get
            {
                // OperationContext.Current is only set on a thread running a service operation, so
                // calls from elsewhere get null.
                if (OperationContext.Current == null)
                    return default(TCallbackContract);

                TCallbackContract callback = OperationContext.Current
                    .GetCallbackChannel<TCallbackContract>();

                // A callback channel that is closing, closed or faulted also yields null, so
                // callers must check before invoking it.
                if (((ICommunicationObject)callback).State != CommunicationState.Opened)
                    return default(TCallbackContract);

                return callback;
            }
        }
        public ServiceState State
        {
            get { return mState; }
            // Private so that only the host event handlers change the state.
            private set
            {
                mState = value;
                UpdateState();
            }
        }
        public TImplementation Implementation
        {
            get { return mServiceInstance; }
        }
        /// <summary>
        /// Counts from the last Opened event and reads zero after Closing, Closed or Faulted, since
        /// those reset the stopwatch.
        /// </summary>
        public TimeSpan Uptime
        {
            get { return mUptimeWatch.Elapsed; }
        }
        #endregion

        #region Methods

        public void Start()
        {
            Start(null);
        }
        public void Start(IErrorHandler errorHandler)
        {
            // A second Start while a host exists does nothing; mServiceHost is cleared only after
            // Closed or Faulted.
            if (mServiceHost != null)
                return;

            if (mServiceInstance == null)
                mServiceHost = new ServiceHost(typeof(TImplementation));
            else
                mServiceHost = new ServiceHost(mServiceInstance);
            // Handlers are hooked before Open so that the Opening and Opened events reach State.
            mServiceHost.Closed += new EventHandler(mServiceHost_Closed);
            mServiceHost.Closing += new EventHandler(mServiceHost_Closing);
            mServiceHost.Faulted += new EventHandler(mServiceHost_Faulted);
            mServiceHost.Opened += new EventHandler(mServiceHost_Opened);
            mServiceHost.Opening += new EventHandler(mServiceHost_Opening);


            ServiceEndpoint endpoint = mServiceHost.AddServiceEndpoint(
                typeof(TContract), mBinding, new Uri(mUri));

            // Known types must be added before Open, because the description is fixed once the
            // host opens.
            foreach(OperationDescription op in endpoint.Contract.Operations)
            {
                // Register the required known types
                if (mKnownTypes != null)
                {
                    foreach (Type t in mKnownTypes)
                        op.KnownTypes.Add(t);
                }
                // Register the primitive types
                op.KnownTypes.Add(typeof(Guid[]));
                op.KnownTypes.Add(typeof(string[]));
            }

            // Adjust settings here
            mServiceHost.Description.Behaviors.Find<ServiceDebugBehavior>()
                .IncludeExceptionDetailInFaults = true;

            mServiceHost.Description.Behaviors.Add(new ServiceThrottlingBehavior());
            // Setting all three limits to int.MaxValue removes the per-host caps on instances,
            // calls and sessions.
            mServiceHost.Description.Behaviors.Find<ServiceThrottlingBehavior>()
               .MaxConcurrentInstances = int.MaxValue;
            mServiceHost.Description.Behaviors.Find<ServiceThrottlingBehavior>()
               .MaxConcurrentCalls = int.MaxValue;
            mServiceHost.Description.Behaviors.Find<ServiceThrottlingBehavior>()
               .MaxConcurrentSessions = int.MaxValue;

            // Blocks for at most ten seconds and throws a TimeoutException if the host has not
            // opened by then.
            mServiceHost.Open(new TimeSpan(0, 0, 10));

            // Channel dispatchers only exist once the host has opened, so error handlers can only
            // be attached after Open.
            if (errorHandler != null)
            {
                foreach (ChannelDispatcherBase dispatcher in mServiceHost.ChannelDispatchers)
                {
                    ChannelDispatcher cd = dispatcher as ChannelDispatcher;
                    if (cd != null)
                    {
                        cd.ErrorHandlers.Add(errorHandler);
                    }
                }
            }
        }

        public void Stop()
        {
            if (mServiceHost == null)
                return;

            // Subscribers hear Stopping while the host is still open, before Close begins.
            if (Stopping != null)
            {
                Stopping(this, EventArgs.Empty);
            }

            // Close waits at most two seconds; the Closing and Closed events then reset the uptime
            // and release the host.
            mServiceHost.Close(new TimeSpan(0, 0, 2));
        }

        #endregion

        #region Event Handlers

        void mServiceHost_Closed(object sender, EventArgs e)
        {
            State = ServiceState.Closed;
        }
        void mServiceHost_Opening(object sender, EventArgs e)
        {
            State = ServiceState.Opening;
        }
        void mServiceHost_Opened(object sender, EventArgs e)
        {
            State = ServiceState.Opened;
        }
        void mServiceHost_Faulted(object sender, EventArgs e)
        {
            // Setting Faulted unhooks the handlers and nulls mServiceHost, so the host can only be
            // reached through sender for the Abort.
            State = ServiceState.Faulted;
            // The dropped host still holds its listener and channels
            ((ServiceHost)sender).Abort();
        }
        void mServiceHost_Closing(object sender, EventArgs e)
        {
            State = ServiceState.Closing;
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// The new state is stored before this runs, so StateChanged handlers that read State see
        /// the new value.
        /// </summary>
        private void UpdateState()
        {
            switch (mState)
            {
                case ServiceState.Closed:
                case ServiceState.Faulted:
                    UnbindServiceHost();
                    StopUptime();
                    break;

                case ServiceState.Closing:
                    StopUptime();
                    break;

                case ServiceState.Opened:
                    StartUptime();
                    break;

                default:
                    break;
            }

            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }

        }
        /// <summary>
        /// Removing a handler with a new delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        private void UnbindServiceHost()
        {
            if (mServiceHost == null)
                return;

            mServiceHost.Closed -= new EventHandler(mServiceHost_Closed);
            mServiceHost.Closing -= new EventHandler(mServiceHost_Closing);
            mServiceHost.Faulted -= new EventHandler(mServiceHost_Faulted);
            mServiceHost.Opened -= new EventHandler(mServiceHost_Opened);
            mServiceHost.Opening -= new EventHandler(mServiceHost_Opening);

            // Clearing the field is what lets a later Start create a fresh host.
            mServiceHost = null;
        }
        private void StartUptime()
        {
            mUptimeWatch.Start();
        }
        private void StopUptime()
        {
            // Reset stops the watch and zeroes it, so the next Opened starts counting from zero.
            mUptimeWatch.Reset();
        }

        #endregion
    }
}
