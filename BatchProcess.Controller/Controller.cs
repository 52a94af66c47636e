using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using BatchProcess.Core;
using BatchProcess.Core.Support;
using BatchProcess.Support;
using System.ServiceModel;

namespace BatchProcess.SolidWorksIntegration.Controller
{
    /// <summary>
    /// Called when job is queued
    /// </summary>
    /// <param name="queuedJobID"></param>
    public delegate void QueuedJobEventArgs(Guid queuedJobID, RunJobDetails details);
    /// <summary>
    /// Called when the job report has completed
    /// </summary>
    public delegate void JobReportEventArgs(Guid queuedJobID, string report);
    /// <summary>
    /// Called when a job's state has changed
    /// </summary>
    public delegate void JobRunEventArgs(QueuedAgentDetails agentDetails);
    /// <summary>
    /// Called when a service state changed
    /// </summary>
    public delegate void ServiceStateChangedEventArgs(ServiceState state);
    /// <summary>
    /// Called when a text string value has changed
    /// </summary>
    public delegate void StringChangedEventArgs(string value);
    /// <summary>
    /// Called when a boolean value has changed
    /// </summary>
    public delegate void BoolEventArgs(bool value);

    /// <summary>
    /// Represents the current status of a job
    /// </summary>
    public enum QueuedJobState
    {
        /// <summary>
        /// Job has been received and is waiting in the queue for an agent to run it
        /// </summary>
        Queued,
        /// <summary>
        /// Job is currently being run by an agent
        /// </summary>
        Running,
        /// <summary>
        /// Job is complete, but report has not been received yet
        /// </summary>
        Done,
        /// <summary>
        /// Job was aborted as the agent died
        /// </summary>
        AgentFailed,
        /// <summary>
        /// Job was cancelled
        /// </summary>
        Cancelled,
    }

    /// <summary>
    /// Represents the controller that passes jobs through to the 
    /// server that has been connected to
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    internal partial class Controller : IServerContract, ICoordinatorContract, IDisposable
    {
        // The controllers connection to the server (could be itself
        // or another controller)
        WcfGenericClient<IServerContract> mServerProxy = null;
        
        /// <summary>
        /// Host for agent connections. The keep-alive worker recreates it when it is missing or
        /// faulted.
        /// </summary>
        WcfGenericHost<Controller, ICoordinatorContract, IAgentContract> mAgentProxy = null;
        /// <summary>
        /// Announces this controller's endpoint while the own server is running.
        /// </summary>
        ControllerBroadcaster mControllerBroadcaster = null;

        /// <summary>
        /// Null or empty means no remote server; the server connection loop then builds no proxy.
        /// </summary>
        string mServerName = null;
        /// <summary>
        /// Read by all three worker loops, each of which exits on its next pass once this is set.
        /// </summary>
        bool mDisposing = false;
        /// <summary>
        /// Starts true, so the first non-empty server name always creates a proxy. SetServer sets
        /// it again whenever the name changes.
        /// </summary>
        bool mNewServerConnection = true;
        /// <summary>
        /// While false, only jobs naming this machine are accepted.
        /// </summary>
        bool mAllowRemote = false;

        // The connected local agent
        IAgentContract mAgent = null;

        // The path to the SolidWorks installation
        string mSolidWorksPath = null;

        // Controllers own server proxy
        public WcfGenericHost<Controller, IServerContract, ICoordinatorContract> OwnServerProxy 
            { get; private set; }

        // Server and agent own worker threads
        Thread mOwnServerWorker = null;
        /// <summary>
        /// Rebuilds and starts the agent host once a second while needed.
        /// </summary>
        Thread mCoordinatorKeepAliveWorker = null;

        // The list of queued jobs
        readonly Dictionary<Guid, QueuedAgentDetails> mQueuedAgents = new Dictionary<Guid, QueuedAgentDetails>();
        /// <summary>
        /// Set by QueueNewJob when a job arrives and by Dispose so the server worker wakes up and
        /// sees mDisposing. Reset only by the server worker at the start of each pass.
        /// </summary>
        readonly ManualResetEvent mManualResetEvent = new ManualResetEvent(false);

        // When jobs are queued we store Coordinator so that we can send them back the report
        readonly Dictionary<Guid, ICoordinatorContract> mCallingCoordinators = new Dictionary<Guid, ICoordinatorContract>();

        // Keeps the connection to the remote server
        BackgroundWorker mServerConnectionWorker = null;

        // Current running job
        QueuedAgentDetails mRunningJob = null;

        // The default binding
        NetTcpBinding mBinding = null;
        
        //
        // Events
        //

        /// <summary>
        /// Called once job is queued
        /// </summary>
        public event QueuedJobEventArgs JobQueued;
        /// <summary>
        /// Called once the job report has been completed
        /// </summary>
        public event JobReportEventArgs JobReportCompleted;
        /// <summary>
        /// Called when the job state has changed (usually between queued/running/done
        /// </summary>
        public event JobRunEventArgs JobStateChanged;
        /// <summary>
        /// Called when the server name has changed
        /// </summary>
        public event StringChangedEventArgs ServerNameChanged;
        /// <summary>
        /// Called when SolidWorks cannot be found on the computer
        /// </summary>
        public event EventHandler SolidWorksNotInstalled;
        /// <summary>
        /// Called when the agent state has changed
        /// </summary>
        public event StringChangedEventArgs AgentStateChanged;
        /// <summary>
        /// Called when the controllers state has changed
        /// </summary>
        public event ServiceStateChangedEventArgs ControllerStateChanged;

        /// <summary>
        /// Sets up the controller
        /// </summary>
        public Controller()
        {
            
        }

        /// <summary>
        ///  Sets up the controller - call before
        ///  to ensure we can change the service before loading it up
        /// </summary>
        public void Setup()
        {
            // Get SolidWorks path and ensure valid
            mSolidWorksPath = SolidWorksHelpers.GetSolidWorksPath();

            // If SolidWorks not installed, throw that we cannot find it
            if(mSolidWorksPath == null || mSolidWorksPath == string.Empty)
            {
                // Both the sender and the args are passed as null.
                SolidWorksNotInstalled?.Invoke(null, null);
                // Returning here leaves the binding, the hosts, the worker threads and
                // mPersistentSolidWorks unset, so StartServer and the job methods find nothing to
                // work with.
                return;
            }

            // Setup our default binding
            mBinding = NetHelper.GetDefaultTCPBinding();

            // Mono's configuration reader is not safe when two threads load the serviceModel section group at once,
            // as the keep-alive worker's host and StartServer's host would: it is read once here, before either
            System.Configuration.ConfigurationManager.GetSection("system.serviceModel/services");

            // Set up the host/server service
            SetupServerService();

            // Set up the coordinator service
            SetupCoordinatorService();

            // Setup a background worker to stay connected to remote server
            SetupRemoteServerConnection();

            // Create our SolidWorks process helper
            mPersistentSolidWorks = new PersistentSolidWorks(mSolidWorksPath);
        }

        /// <summary>
        /// Setus up our host server service
        /// </summary>
        private void SetupServerService()
        {
            // Set up server sevice
            OwnServerProxy = new WcfGenericHost<Controller, IServerContract, ICoordinatorContract>(
                    this,
                    "net.tcp://localhost:6000/BatchProcess/Server",
                    mBinding,
                    NetHelper.GetKnownTypes());

            // Start server task
            mOwnServerWorker = new Thread(OwnServerWorker_DoWork);
            // The worker runs before the host is started by StartServer. It simply blocks on
            // mManualResetEvent until the first job is queued.
            mOwnServerWorker.Start();
        }

        /// <summary>
        /// Sets up our coordinator client service
        /// </summary>
        private void SetupCoordinatorService()
        {
            // Start connector on another thread as that might need to time out
            // and we dont want the main thread lagging
            mCoordinatorKeepAliveWorker = new Thread(ControllerKeepAliveWorker_DoWork);
            // This keeps host creation, which can wait on timeouts, off the caller's thread.
            mCoordinatorKeepAliveWorker.Start();

            // The broadcaster is started here and again in StartServer. StopServer and Dispose
            // stop it.
            mControllerBroadcaster = new ControllerBroadcaster();
            mControllerBroadcaster.Start();
        }

        /// <summary>
        /// Sets up a connection to a remote server service
        /// </summary>
        private void SetupRemoteServerConnection()
        {
            // Create our server connection background task
            mServerConnectionWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            // Cancellation support is enabled, but the loop exits only through mDisposing.
            mServerConnectionWorker.DoWork += ServerConnectionWorker_DoWork;

            // Start
            mServerConnectionWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Starts our host server service
        /// </summary>
        public void StartServer()
        {
            // Starts the host on the fixed local port 6000 that remote controllers and local
            // clients address.
            OwnServerProxy?.Start();

            // Broadcast our controller endpoint
            mControllerBroadcaster?.Start();
        }

        /// <summary>
        /// Stops our host server service
        /// </summary>
        public void StopServer()
        {
            // Stop broadcaster
            mControllerBroadcaster?.Stop();

            // Stop our server
            OwnServerProxy?.Stop();
        }

        /// <summary>
        /// Sets whether to allow the server to accept jobs not just from ourselves (useful for dev env).
        /// Defaulted to false so not accepting from other machines for security reasons
        /// </summary>
        /// <param name="allowRemote"></param>
        public void SetAllowRemote(bool allowRemote)
        {
            // Only WillAccept reads this flag. While it is false, only an agent name equal to this
            // machine's name is accepted, ignoring case.
            mAllowRemote = allowRemote;
        }

        /// <summary>
        /// Asks the remote server if it will accept jobs for a given
        /// agent name over the network
        /// </summary>
        /// <param name="agentName"></param>
        /// <returns></returns>
        public bool WillServerAccept(string agentName)
        {
            // Short-circuits, so the remote call is made only on a proxy that exists and reports
            // itself alive.
            return
                (mServerProxy != null && mServerProxy.IsProxyAlive() &&
                mServerProxy.RealChannel.WillAccept(agentName));
        }

        /// <summary>
        /// Asks if it will accept jobs for a given agent name.
        /// We accept jobs both from ourselves and any machines that are allowed to run jobs on us remotely
        /// </summary>
        /// <param name="agentName"></param>
        /// <returns></returns>
        public bool WillAccept(string agentName)
        {
            // If we allow remote then accept from anywhere
            if (mAllowRemote)
                return true;

            // Else if local then accept
            return string.Equals(
                agentName, 
                Environment.MachineName, 
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Ask if the remote server has a local agent that can accept a job
        /// </summary>
        /// <returns></returns>
        public bool IsServerSolidWorksAvailable()
        {
            // Same guard as WillServerAccept: no remote call is made without a live proxy.
            return
                (mServerProxy != null && mServerProxy.IsProxyAlive() &&
                 mServerProxy.RealChannel.IsSolidWorksAvailable());
        }

        /// <summary>
        /// Asks if we have an agent and that SolidWorks is open
        /// (therefore available to run jobs)
        /// </summary>
        /// <returns>True if agent is available to run a job</returns>
        public bool IsSolidWorksAvailable()
        {
            // LocalAgentExists pings and may clear mAgent. The agent lives in the task pane inside
            // SolidWorks, so an agent that answers has SolidWorks (IAgentContract holds no
            // request-reply operation: Mono cannot carry one on a callback channel).
            return LocalAgentExists();
        }

        /// <summary>
        /// Our thread worker to listen for requests and run the jobs
        /// </summary>
        private void OwnServerWorker_DoWork()
        {
            // Each pass first clears the wake-up event, then drains the queue. Because the reset
            // happens before the scan, a job queued while the scan or a run is under way sets the
            // event again, and WaitOne at the bottom returns at once instead of sleeping through
            // it. Only mDisposing ends the thread. The thread runs jobs one at a time and does not
            // pick the next one until the current job has left the Running state.
            while (true)
            {
                // If disposing exit thread
                if (mDisposing)
                    return;

                // Set our blocking thread to empty
                mManualResetEvent.Reset();

                // Run jobs while we can get a job
                while (mRunningJob == null)
                {
                    // The service threads queue and cancel jobs meanwhile
                    lock (mQueuedAgents)
                    {
                        // Get the next job to run, or one cancelled while queued, which is only reported and removed
                        var agents = mQueuedAgents
                            .Where(f => f.Value.State == QueuedJobState.Queued || f.Value.State == QueuedJobState.Cancelled);

                        // Get the next job to run
                        mRunningJob = agents.Aggregate(
                            agents.Count() > 0
                                    // Take the first element in the array
                                    ?
                                    agents.First()
                                    // or a dummy empty value which will be null in .Value
                                    : new KeyValuePair<Guid, QueuedAgentDetails>(),
                            (a, b) => (b.Value.PriorityIndex > a.Value.PriorityIndex ? b : a)).Value;
                    }
                    
                    // Stop if no more jobs left to run yet
                    if (mRunningJob == null)
                        break;

                    // Run the job, unless it was cancelled while queued
                    if (mRunningJob.State == QueuedJobState.Queued)
                        RunJob(mRunningJob);

                    // Whilst job is running, keep checking the agent is alive!
                    while (mRunningJob.State == QueuedJobState.Running)
                    {
                        // Sleep a bit before next check!
                        Thread.Sleep(1000);

                        // Get agents service state
                        try
                        {
                            // Ping the agent to see if still alive
                            mAgent.Ping();
                        }
                        catch
                        {
                            // Uh oh, agent not responding! - abort job
                            UpdateRunningJobState(QueuedJobState.AgentFailed);
                        }
                    }

                    // Report job report back to the client that requested the job
                    InformClientJobComplete();

                    // Remove the job and its caller from our collections after job is done (or failed)
                    lock (mQueuedAgents)
                    {
                        mQueuedAgents.Remove(mRunningJob.QueuedJobID);
                        mCallingCoordinators.Remove(mRunningJob.QueuedJobID);
                    }

                    // Clear our reference back to the service
                    mRunningJob.Callback = null;

                    // Clear running agent
                    mRunningJob = null;
                }

                // Wait if none left to process
                mManualResetEvent.WaitOne();
            }
        }

        /// <summary>
        /// Informs the client that the job report has arrived
        /// </summary>
        private void InformClientJobComplete()
        {
            // Get coordinator that requested the job, so we can send them back the report
            ICoordinatorContract coordinator;
            lock (mQueuedAgents)
                coordinator = mCallingCoordinators[mRunningJob.QueuedJobID];

            // A report that cannot be delivered is dropped. The job is still removed from the
            // queue afterwards, so it is not retried.
            try
            {
                // Send report through
                coordinator.CompletedJobReport(
                    mRunningJob.QueuedJobID,
                    mRunningJob.JobReport);
            }
            catch
            {
                // Ignore, just means we cannot send the client the report..
            }
        }

        /// <summary>
        /// Keeps our controller coordinator proxy alive
        /// </summary>
        private void ControllerKeepAliveWorker_DoWork()
        {
            // Polls once a second. Only mDisposing ends it.
            while (true)
            {
                // If disposing exit thread
                if (mDisposing)
                    return;

                // Get our server host service
                if (mAgentProxy == null || mAgentProxy.State == ServiceState.Faulted)
                {
                    // The host is rebuilt whenever it is missing or Faulted. Agents connect to
                    // this fixed local port, 6001, and register through RegisterServerSubmission.
                    mAgentProxy = new WcfGenericHost<Controller, ICoordinatorContract, IAgentContract>(
                        this,
                        "net.tcp://localhost:6001/BatchProcess/Coordinator",
                        mBinding,
                        NetHelper.GetKnownTypes());
                    // Every rebuilt host gets its own handler, so state changes from the new host
                    // reach ControllerStateChanged.
                    mAgentProxy.StateChanged += AgentProxy_StateChanged;
                }

                // Start service if required
                if(mAgentProxy.State == ServiceState.Closed)
                {
                    // The host is started only from the Closed state: built and never started, or
                    // stopped. A failed start discards the host so that the next one-second pass
                    // builds a new one.
                    try { mAgentProxy.Start(); }
                    catch { mAgentProxy = null; }
                }

                // Check states/start service if required
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// A callback from the agent proxy that has changed its state
        /// </summary>
        private void AgentProxy_StateChanged(object sender, EventArgs e)
        {
            // Any state change of the coordinator host marks the running job AgentFailed. That
            // ends the server worker's Running poll, and the job is then reported and removed as
            // if finished.
            ControllerStateChanged?.Invoke(mAgentProxy.State);

            // If our agent dies, then the job is aborted
            if (mRunningJob != null)
                UpdateRunningJobState(QueuedJobState.AgentFailed);
        }

        /// <summary>
        /// Our thread worker used to keep our connection to the
        /// remote server alive, reconnecting when the server name changes.
        /// </summary>
        private void ServerConnectionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Keep the server connection
            while (true)
            {
                // If disposing exit thread
                if (mDisposing)
                {
                    // Stop server
                    try
                    {
                        // The finally clears the proxy even if Dispose throws. The exception still
                        // leaves DoWork, which ends this worker.
                        mServerProxy?.Dispose();
                    }
                    finally
                    {
                        mServerProxy = null;
                    }

                    // Ends the background worker. The loop is only left through this path.
                    return;
                }

                // Any failure while reconnecting is swallowed, so this loop keeps retrying every 3
                // seconds until disposal.
                try
                {
                    // If we have a server name
                    if(mServerName != null && mServerName != string.Empty)
                    {
                        // If we have changed our server connection
                        // or our proxy is null or its state is not open
                        if (
                                mNewServerConnection ||
                                    // Only reconnect if we are running on a certain address
                                (mServerName != null && mServerName != string.Empty &&
                                (mServerProxy == null || mServerProxy.ClientState != ClientState.Connected)))
                        {
                            // The old proxy is stopped only while it is open. Errors from stopping
                            // are ignored so that a replacement is always built.
                            try
                            {
                                // Only kill if we are running
                                if (mServerProxy != null && mServerProxy.ClientState == ClientState.Connected)
                                    mServerProxy.StopService();
                            }
                            catch
                            {
                                // ignore
                            }

                            // (Re)create proxy
                            mServerProxy = new WcfGenericClient<IServerContract>(
                                new InstanceContext(this),
                                mBinding,
                                new System.ServiceModel.EndpointAddress(
                                    $"net.tcp://{mServerName}:6000/BatchProcess/Server"),
                                NetHelper.GetKnownTypes());

                            // Inform of the server name change
                            ServerNameChanged?.Invoke(mServerName);

                            // Register state changes
                            mServerProxy.StateChanged += ServerProxy_StateChanged;

                            // Reset flag
                            mNewServerConnection = false;
                        }
                    }
                    
                    // Establish the connection
                    if (mServerProxy != null && mServerProxy.ClientState != ClientState.Connected)
                    {
                        // A failed connect discards the proxy. While a server name is set, the
                        // next pass builds a new proxy because it is null.
                        try
                        {
                            // Try connecting
                            mServerProxy.Connect();
                        }
                        catch
                        {
                            // If failed, release it and null it so it is collected
                            mServerProxy.StateChanged -= ServerProxy_StateChanged;
                            mServerProxy.Dispose();
                            mServerProxy = null;
                        }
                    }
                }
                catch
                {
                    // Ignore any problems with the server connection, just keep listening
                    // We dont want to give up on the server...
                }

                // wait a bit
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// A callback from the remote server proxy that has changed its state
        /// </summary>
        private void ServerProxy_StateChanged(object sender, EventArgs e)
        {
            // Only settled states are forwarded. The agent gets true only for Opened; Closed and
            // Faulted both send false, and transitional states send nothing.
            try
            {
                // If we have an agent, inform it of changes in server state
                if (LocalAgentExists() && mServerProxy != null &&
                    
                    // Inform agent if connection is open, closed or faulted - but not opening or closing states, etc...
                    ((mServerProxy.State == CommunicationState.Opened || mServerProxy.State == CommunicationState.Closed) ||
                      mServerProxy.State == CommunicationState.Faulted))
                {
                    // Inform agent of new remote server
                    mAgent.RemoteServerState(mServerProxy.State == CommunicationState.Opened);
                }
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Starts a job on an agent
        /// </summary>
        /// <param name="job"></param>
        private void RunJob(QueuedAgentDetails job)
        {
            // Ensure agent is running
            if(EnsureAgent())
            {
                // Running is set before the agent is told, so the report of a job it finishes at
                // once (Done) is not overwritten. Any exception, or an agent that cannot be
                // reached, marks the job AgentFailed. The server worker treats that state as
                // finished and moves on.
                try
                {
                    // Update running job flag
                    UpdateRunningJobState(QueuedJobState.Running);

                    // Tell agent to start working
                    mAgent.DoServerJob(
                        job.QueuedJobID,
                        job.Details);
                }
                catch 
                {
                    // Job start aborted - agent died!
                    UpdateRunningJobState(QueuedJobState.AgentFailed);
                }
                
            }
            else
            {
                // Cant connect to agent
                UpdateRunningJobState(QueuedJobState.AgentFailed);
            }
        }

        /// <summary>
        /// Updates the running job details/state
        /// </summary>
        /// <param name="state"></param>
        private void UpdateRunningJobState(QueuedJobState state)
        {
            // Update state
            mRunningJob.State = state;
            
            // Inform of job state change
            JobStateChanged?.Invoke(mRunningJob);
        }

        /// <summary>
        /// Ensures we have an agent connected
        /// </summary>
        private bool EnsureAgent()
        {
            // We have 3 tries
            int tries = 3;
            // SolidWorks and the add-in are only re-established when no agent responds. A
            // responsive agent breaks out on the first pass without touching the process.
            while(tries > 0)
            {
                // Make sure we have running agent
                if(!LocalAgentExists())
                {
                    // Ensure SolidWorks is running
                    EnsureSolidWorksAndBP();
                    
                    // Wait for SolidWorks to load agent
                    int timeoutWait = 10;
                    // The post-decrement gives exactly 10 checks of one second each, and the loop
                    // leaves early as soon as an agent answers.
                    while (timeoutWait-- > 0 && !LocalAgentExists())
                        Thread.Sleep(1000);

                    // If failed again then decrement try count and try again
                    if (!LocalAgentExists())
                        tries--;
                    // Succeeded
                    else
                        break;
                }
                else
                    break;
            }

            // Success means the agent answered a ping. At most 3 tries are made, each waiting up
            // to 10 one-second polls. That gives about 30 seconds of waiting on top of the time
            // SolidWorks takes to start.
            return LocalAgentExists();
        }

        /// <summary>
        /// Ensures SolidWorks process is running and the BP Agent is started
        /// attempts to restart process a few times before finally giving up
        /// </summary>
        private void EnsureSolidWorksAndBP()
        {
            // Inform on state change
            AgentStateChanged?.Invoke(LocalizedResources.EstablishingSolidWorks);

            // Ask SolidWorks
            var swApp = mPersistentSolidWorks.GetSolidWorks();

            // Inform some sort of suitable result
            if (swApp != null)
            {
                // Ask for addin, as it MIGHT already be loaded if the user loaded it manually
                // or the process was left open from last session!
                var addin = swApp.GetAddInObject("BelnoTra.BatchProcess.2");

                // If it hasnt been loaded yet, the load it now
                if(addin == null)
                {
                    //This isn't required if the addin is already connected but just incase where the callback fails

                    // Inform of change
                    AgentStateChanged?.Invoke(LocalizedResources.LoadingBPAddin);

                    // Get BP addin location and load it
                    var bpAddin = Core.Support.Internal.AssemblyHelper.GetBPAddinLocation();

                    // Load the addin - should be started already by SolidWorks
                    // and call back to us
                    if (swApp.LoadAddIn(bpAddin) == 0)
                        AgentStateChanged?.Invoke(LocalizedResources.AwaitingAgentConnection);
                    else
                        // Inform some sort of suitable result
                        AgentStateChanged?.Invoke(LocalizedResources.LoadingBPAddinFailed);
                }
            }
            else
            {
                // Inform some sort of suitable result
                if (mPersistentSolidWorks.SolidWorksProcess != null)
                    AgentStateChanged?.Invoke(LocalizedResources.SolidWorksCOMConnectFailed);
                else
                    AgentStateChanged?.Invoke(LocalizedResources.SolidWorksProcessFailed);
            }
        }

        /// <summary>
        /// Returns true if local agent is connected and alive
        /// </summary>
        /// <returns></returns>
        private bool LocalAgentExists()
        {
            // Make sure we have an agent
            if (mAgent == null)
                return false;

            // This check has side effects. A failed ping drops mAgent and raises AgentLost, so the
            // next EnsureAgent call restarts SolidWorks and the add-in instead of reusing a dead
            // channel.
            try
            {
                // Ping agent to ensure it is responding!
                mAgent.Ping();
            }
            catch
            {
                // No longer reliable connection to agent, so set to null
                mAgent = null;

                // Inform of change
                AgentStateChanged?.Invoke(LocalizedResources.AgentLost);
            }

            // We have an agent
            return mAgent != null;
        }

        /// <summary>
        /// Queues a new job for an agent
        /// </summary>
        /// <returns>A unique GUID of the queued job placed</returns>
        public Guid QueueNewJob(
            string machineName,
            RunJobDetails details,
            bool sendReportBack)
        {
            // Jobs are taken only from the machines WillAccept allows
            if (!WillAccept(machineName))
                throw new FaultException(string.Format("Jobs from {0} are not accepted", machineName));

            // Create a unique task ID
            var queuedJobID = Guid.NewGuid();

            // The server worker scans and removes jobs meanwhile
            lock (mQueuedAgents)
            {
                // Register the callback
                mCallingCoordinators.Add(queuedJobID, OwnServerProxy.CurrentCallback);

                // Push the queued job and let anyone waiting know of a new item!
                mQueuedAgents.Add(
                    queuedJobID,
                    new QueuedAgentDetails(
                        queuedJobID,
                        details,
                        OwnServerProxy.CurrentCallback));
            }

            // Let any blocked thread know theres a new job
            mManualResetEvent.Set();

            // Inform of job
            JobQueued?.Invoke(queuedJobID, details);

            // Retrun unique cancel key
            return queuedJobID;
        }

        /// <summary>
        /// Called when the job report has been sent from an agent
        /// to us so we can forward onto the requesting client
        /// </summary>
        /// <param name="queuedJobID"></param>
        /// <param name="htmlReport"></param>
        public void JobReport(Guid queuedJobID, string htmlReport)
        {
            // A cancelled run still reports when it stops, maybe after the next job has started: the report
            // belongs to the running job only when the IDs match, and a cancelled job stays Cancelled
            if (mRunningJob?.QueuedJobID != queuedJobID || mRunningJob.State == QueuedJobState.Cancelled)
                return;

            // Update report details
            mRunningJob.JobReport = htmlReport;
            // Moving to Done ends the server worker's polling loop, which then forwards the report
            // and removes the job.
            UpdateRunningJobState(QueuedJobState.Done);
        }

        /// <summary>
        /// Called when our own server service has sent the client report through
        /// </summary>
        /// <param name="queuedJobID"></param>
        /// <param name="htmlReport"></param>
        public void CompletedJobReport(Guid queuedJobID, string htmlReport)
        {
            // Inform any listeners of completed job report
            JobReportCompleted?.Invoke(queuedJobID, htmlReport);
        }

        /// <summary>
        /// The agent has registered a connection to us
        /// </summary>
        public void RegisterServerSubmission()
        {
            // Get agent proxy
            mAgent = mAgentProxy.CurrentCallback;

            // Update any remote server connections with the state of their remote server connection now that we have an agent
            ServerProxy_StateChanged(null, null);

            // Inform of connection
            AgentStateChanged?.Invoke(LocalizedResources.AgentConnected);
        }

        /// <summary>
        /// Sets the current remote server name we are connected to,
        /// and reconnects to the new one in the background
        /// </summary>
        /// <param name="serverName"></param>
        public void SetServer(string serverName)
        {
            // Only change if server name is different
            if (string.Equals(mServerName, serverName, StringComparison.InvariantCultureIgnoreCase))
                return;

            // Set new server name
            mServerName = serverName;

            // Flag to reconnect in our background worker
            mNewServerConnection = true;
        }

        /// <summary>
        /// Queues a new job for an agent on a server
        /// </summary>
        /// <returns>A unique GUID of the queued job placed</returns>
        public Guid QueueNewJobToServer(
            string machineName,
            RunJobDetails details,
            bool sendReportBack)
        {
            // Pass the job on to the remote server
            return mServerProxy.RealChannel.QueueNewJob(
                machineName,
                details,
                sendReportBack);
        }

        /// <summary>
        /// Cancels a job based on its ID
        /// </summary>
        /// <param name="queuedJobID"></param>
        public void CancelJob(Guid queuedJobID)
        {
            // Get agent
            QueuedAgentDetails agent;
            // TryGetValue leaves agent null when the ID is unknown, for example after the server
            // worker has already removed a finished job.
            lock (mQueuedAgents)
                mQueuedAgents.TryGetValue(queuedJobID, out agent);

            // If not found exit
            if (agent == null)
                return;

            // Cancel the job - lock to be thread safe
            lock (agent)
            {
                // If the job was not queued or running then exit out
                if (agent.State != QueuedJobState.Queued &&
                    agent.State != QueuedJobState.Running)
                    return;

                // If its running, kill the running process
                if (agent.State == QueuedJobState.Running)
                {
                    // Cancelling the agent is best effort. The job is marked Cancelled whether or
                    // not the call succeeds, and that ends the server worker's Running poll.
                    try
                    {
                        // Tell agent to cancel the current job
                        mAgent.CancelCurrentJob();
                    }
                    catch
                    {
                        // ignore
                    }
                }

                // Update job state as cancelled, and inform of it
                agent.State = QueuedJobState.Cancelled;
                JobStateChanged?.Invoke(agent);
            }
        }

        /// <summary>
        /// Returns the state of our controller's own host service
        /// </summary>
        public ServiceState OwnServerState 
            => OwnServerProxy == null ? ServiceState.Closed : OwnServerProxy.State;

        /// <summary>
        /// Clean up
        /// </summary>
        public void Dispose()
        {
            // Set our disposing flag so threads close
            mDisposing = true;

            // Whilst waiting for a job, release the waiter manually
            mManualResetEvent.Set();

            // Stop broadcaster and free its port
            mControllerBroadcaster?.Dispose();

            // Stop our server
            OwnServerProxy?.Stop();

            // Close agent proxy
            try
            {
                // The handler is detached first so that stopping the host does not raise a state
                // change that would mark a running job AgentFailed during disposal.
                // There is none when Setup found no SolidWorks.
                if (mAgentProxy != null)
                    mAgentProxy.StateChanged -= this.AgentProxy_StateChanged;
                mAgentProxy?.Stop();
            }
            finally
            {
                // Cleared even if Stop throws, so the keep-alive worker, if still running, would
                // build a new host rather than reuse this one.
                mAgentProxy = null;
            }
        }
    }
}
