/*
 * Keeps a duplex WCF connection from this agent to the coordinator alive and answers the
 * coordinator's callbacks. A background worker loops every 3 s: it replaces a missing or faulted
 * client, connects and registers a client that is Created or Closed, and disposes the client once
 * cancelled. Job and server-state callbacks are handed to the thread pool so the callback returns
 * before any call goes back to the coordinator. Results reach the task pane through the DoJob,
 * CancelJob, StateChanged and RemoteServerStateChanged events. mServerProxy is shared between the
 * worker, which owns it, and the callbacks, which read whatever instance it holds.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using Microsoft.Win32;

namespace BatchProcess.Core
{
	/// <summary>
	/// Reentrant lets coordinator callbacks be dispatched while this agent is itself waiting inside
	/// an outgoing call on the same channel.
	/// </summary>
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant)]
	class AgentService : IAgentContract
	{
		private readonly BPTaskpane mTaskpane;
		/// <summary>
		/// Only the connection worker creates, replaces or nulls this field; the other members read
		/// the current instance.
		/// </summary>
		private WcfGenericClient<ICoordinatorContract> mServerProxy;
		private readonly NetTcpBinding mBinding;
		private readonly BackgroundWorker mServerConnectionWorker;

		public ClientState State
		{
			get { return mServerProxy.ClientState; }
		}
		public ICoordinatorContract Proxy
		{
			get { return mServerProxy.RealChannel; }
		}

		public AgentService(BPTaskpane taskpane)
		{
			mTaskpane = taskpane;

			// prepare WCF TCP binding
			mBinding = NetHelper.GetDefaultTCPBinding();

			// create server connection thread
			mServerConnectionWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
			mServerConnectionWorker.DoWork += mServerConnectionWorker_DoWork;
		}

		public event RemoteServerStateEventArgs RemoteServerStateChanged;
		public event EventHandler StateChanged;
		public event EventHandler CancelJob;
		public event DoJobEventArgs DoJob;

		#region Connect / Disconnect to server
		/// <summary>
		/// attempt connection to server
		/// </summary>
		public void Start()
		{
			mServerConnectionWorker.RunWorkerAsync();
		}

		void mServerConnectionWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			while (true)
			{
				// Cancellation is checked only here, so a stop can wait out the 3 s sleep plus an
				// open that may run to its 10 s timeout.
				if (mServerConnectionWorker.CancellationPending)
				{
					try
					{
						mServerProxy?.Dispose();
					}
					finally
					{
						// Nulling in finally lets Stop's blocking wait end even if Dispose throws.
						mServerProxy = null;
					}

					return;
				}

				// A faulted client cannot be reopened, so it is unhooked, disposed and replaced by
				// a new one built on this service as the callback context.
				if (mServerProxy == null || mServerProxy.State == CommunicationState.Faulted)
				{
					if (mServerProxy != null)
					{
						mServerProxy.StateChanged -= mServerProxy_StateChanged;
						mServerProxy.Dispose();
					}

					mServerProxy = new WcfGenericClient<ICoordinatorContract>(
							new InstanceContext(this), mBinding,
							new EndpointAddress("net.tcp://localhost:6001/BatchProcess/Coordinator"),
							NetHelper.GetKnownTypes());

					mServerProxy.StateChanged += mServerProxy_StateChanged;
				}

				// coordinator has no communication route to agent, connect agent to coordinator
				if (mServerProxy.State == CommunicationState.Closed || mServerProxy.State == CommunicationState.Created)
				{
					// Connect throws when the open fails; RegisterServerSubmission is sent only
					// over an opened channel.
					try
					{
						mServerProxy.Connect();
						mServerProxy.RealChannel.RegisterServerSubmission();
					}
					catch
					{
						// Any failure drops the client, so the next pass, 3 s later, builds a
						// fresh one.
						mServerProxy.StateChanged -= mServerProxy_StateChanged;
						mServerProxy.Dispose();
						mServerProxy = null;
					}
				}

				System.Threading.Thread.Sleep(3000);
			}
		}


		void mServerProxy_StateChanged(object sender, EventArgs e)
		{
			if (StateChanged != null)
				StateChanged(sender, e);
		}

		/// <summary>
		/// stop server connection and disconnect
		/// </summary>
		/// <param name="blocking">sleep until fully stopped</param>
		public void Stop(bool blocking)
		{
			mServerConnectionWorker.CancelAsync();

			if (blocking)
				while (mServerProxy != null)
					;
		}
		#endregion

		#region job lifetime linking
		public void DoServerJob(Guid queuedJobID, RunJobDetails details)
		{
			// Run off the callback's thread: under Mono the channel reads nothing else until a callback
			// returns, and the pane's DoJob waits for the UI thread, which may be waiting for the reply
			// to its QueueNewJobToServer
			System.Threading.ThreadPool.QueueUserWorkItem(delegate {
				try
				{
					// DoJob returns the report text; a failure writing the registry timestamp is
					// swallowed so it never stops the report.
					string report = DoJob(details.ProjectFiles, details.Jobs, details.JobOptions);

					// record current time as last run time in registry
					try
					{
						// The key is opened writable and skipped when absent, never created.
						using (RegistryKey key = Registry.CurrentUser.OpenSubKey(
							"Software\\BatchProcess\\Controller", true))
						{
							if (key != null)
								key.SetValue("LastAutoRun", DateTime.UtcNow);
						}
					}
					catch
					{
					}

					// Sends through whichever client the worker holds when the job finishes, not
					// necessarily the one that delivered the callback.
					mServerProxy.RealChannel.JobReport(queuedJobID, report);
				}
				catch
				{
					// as when the callback's dispatcher ran it: a job that throws sends no report
				}
			});
		}

		public void CancelCurrentJob()
		{
			if (CancelJob != null)
				CancelJob(null, null);
		}
		#endregion

		#region agent updates
		public void Ping() { }
		#endregion

		public void RemoteServerState(bool connected)
		{
			// With the local client not connected, only a disconnect is reported, with both server
			// flags false; a connected=true call is then ignored.
			if (!mServerProxy.IsProxyAlive())
			{
				if (!connected && RemoteServerStateChanged != null)
					RemoteServerStateChanged(false, new Server.RemoteServerState(false, false));
			}
			else
			{
				// Asked off the callback's thread: under Mono the channel reads no reply until the
				// callback returns
				System.Threading.ThreadPool.QueueUserWorkItem(delegate {
					try
					{
						// WillServerAccept is asked, with this machine's name, only when connected
						// is true; otherwise the accept flag is false.
						if (RemoteServerStateChanged != null)
							RemoteServerStateChanged
								(connected, new Server.RemoteServerState 
									(connected ? Proxy.WillServerAccept(Environment.MachineName) : false,
									 Proxy.IsServerSolidWorksAvailable()));
					}
					catch
					{
					}
				});
			}
		}

		public bool IsSolidWorksAvailable()
		{
			// True whenever the task pane currently holds an application instance.
			return mTaskpane.SolidWorksInstance != null;
		}
	}
}
