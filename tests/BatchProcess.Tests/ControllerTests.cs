using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BatchProcess.Core;
using BatchProcess.Core.Support;
using BatchProcess.Jobs;
using BatchProcess.SolidWorksIntegration.Controller;
using Microsoft.Win32;
using Xunit;

namespace BatchProcess.Tests
{
    /// <summary>
    /// The controller (its server on 6000, its coordinator on 6001, discovery on UDP 6025) with the pane's agent, in
    /// this process on 127.0.0.1. Tests that bind the controller's ports share a collection, so they run one at a time.
    /// </summary>
    [Collection("Controller ports")]
    public class ControllerTests
    {
        const string ClsidKey = @"SldWorks.Application\CLSID";
        const string TestClsid = "{5E7A11C0-0000-4000-8000-000000000001}";

        /// <summary>
        /// Setup reads the install path as SolidWorksHelpers does: HKCR SldWorks.Application\CLSID names the class,
        /// CLSID\{class}\LocalServer32 the program. Mono keeps HKCR for the whole machine, so what was there is put back
        /// as soon as Setup has read it.
        /// </summary>
        internal static void SetupWithInstallPath(Controller controller, string program)
        {
            string before;
            using (var key = Registry.ClassesRoot.OpenSubKey(ClsidKey))
                before = key == null ? null : key.GetValue(null) as string;
            try
            {
                using (var key = Registry.ClassesRoot.CreateSubKey(ClsidKey))
                    key.SetValue(null, TestClsid);
                using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + TestClsid + @"\LocalServer32"))
                    key.SetValue(null, program);
                controller.Setup();
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + TestClsid, false);
                if (before == null)
                    Registry.ClassesRoot.DeleteSubKeyTree(ClsidKey, false);
                else
                    using (var key = Registry.ClassesRoot.CreateSubKey(ClsidKey))
                        key.SetValue(null, before);
            }
        }

        [Fact]
        public void JobQueuedByTheAgentRunsOnItAndItsReportComesBack()
        {
            var controller = new Controller();
            var agent = new AgentService(null);
            var states = new List<QueuedJobState>();
            var serverReady = ServerReadyOnceNamed(agent);
            var reportBack = new ManualResetEvent(false);
            var queueReturned = new ManualResetEvent(false);
            bool ranAfterQueueReturned = false;
            string report = null;
            RunJobDetails ran = null;
            try
            {
                Assert.Equal(ServiceState.Closed, controller.OwnServerState);
                controller.JobStateChanged += job => { lock (states) states.Add(job.State); };
                controller.JobReportCompleted += (id, html) => { report = html; reportBack.Set(); };
                SetupWithInstallPath(controller, typeof(ControllerTests).Assembly.Location);
                controller.StartServer();
                Assert.Equal(ServiceState.Opened, controller.OwnServerState);

                // As the pane, whose DoJob gives the report's HTML (HtmlReportWriter.End) and waits for the UI thread,
                // which is waiting for QueueNewJobToServer to return
                agent.DoJob += (files, jobs, options) =>
                {
                    ranAfterQueueReturned = queueReturned.WaitOne(TimeSpan.FromSeconds(10));
                    ran = new RunJobDetails(null, files, jobs, options);
                    return "<html><body>3 files done</body></html>";
                };
                agent.Start();
                Assert.True(serverReady.WaitOne(TimeSpan.FromSeconds(30)), "the agent never heard that the server takes jobs");

                var job = new RunMacroItem(Guid.NewGuid(), Guid.NewGuid(), "Stamp", "", "", "/macros/stamp.swp", "main", true, false, false);
                var details = new RunJobDetails(Environment.MachineName,
                    new[] { new RawProjectFile(false, false, 0, "/parts/bracket.sldprt") }, new object[] { job },
                    new QuickJobOptions(true, false, false));
                var queuedID = agent.Proxy.QueueNewJobToServer(Environment.MachineName, details, true);
                queueReturned.Set();
                Assert.NotEqual(Guid.Empty, queuedID);

                Assert.True(reportBack.WaitOne(TimeSpan.FromSeconds(30)), "no report came back");
                Assert.True(ranAfterQueueReturned, "DoJob ran while the queueing call still waited for its reply");
                Assert.Equal("<html><body>3 files done</body></html>", report);
                Assert.Equal("/parts/bracket.sldprt", ran.ProjectFiles.Single().Path);
                Assert.Equal(ProjectFileType.swDocPART, ran.ProjectFiles.Single().ModelType);
                Assert.Equal("/macros/stamp.swp", Assert.IsType<RunMacroItem>(ran.Jobs.Single()).Location);
                Assert.True(ran.JobOptions.QuickView);
                lock (states)
                    Assert.Equal(new[] { QueuedJobState.Running, QueuedJobState.Done }, states.ToArray());

                // Another machine's job is refused by the server itself while remote jobs are not allowed
                Assert.ThrowsAny<FaultException>(() => agent.Proxy.QueueNewJobToServer("other-machine", details, true));

                // Discovery answers (asked on this machine only)
                Assert.Contains(Environment.MachineName, ControllerDiscovery.Discover("127.0.0.1"));

                serverReady.Reset();
                controller.StopServer();
                Assert.Equal(ServiceState.Closed, controller.OwnServerState);
                controller.StartServer();
                Assert.Equal(ServiceState.Opened, controller.OwnServerState);
                Assert.True(serverReady.WaitOne(TimeSpan.FromSeconds(30)), "the agent never heard that the restarted server takes jobs");
            }
            finally
            {
                agent.Stop(false);
                controller.Dispose();
            }

            // Disposing freed the discovery port, so another controller sets up in this process
            var next = new Controller();
            SetupWithInstallPath(next, typeof(ControllerTests).Assembly.Location);
            next.Dispose();
        }

        /// <summary>
        /// As the pane: names the server once connected. The event is set when the server allows jobs and has SOLIDWORKS,
        /// which is when the pane enables Run.
        /// </summary>
        static ManualResetEvent ServerReadyOnceNamed(AgentService agent)
        {
            var serverReady = new ManualResetEvent(false);
            agent.StateChanged += (s, e) =>
            {
                if (agent.State == ClientState.Connected)
                    ThreadPool.QueueUserWorkItem(_ => agent.Proxy.SetServer("localhost"));
            };
            agent.RemoteServerStateChanged += (connected, state) =>
            {
                if (connected && state.RemoteAllowed && state.SolidWorksIsAvailable)
                    serverReady.Set();
            };
            return serverReady;
        }

        [Fact]
        public void CancelledJobsReadCancelled()
        {
            var controller = new Controller();
            var agent = new AgentService(null);
            var states = new Dictionary<Guid, QueuedJobState>();
            var serverReady = ServerReadyOnceNamed(agent);
            var running = new ManualResetEvent(false);
            try
            {
                controller.JobStateChanged += job => { lock (states) states[job.QueuedJobID] = job.State; };
                SetupWithInstallPath(controller, typeof(ControllerTests).Assembly.Location);
                controller.StartServer();
                // As the pane: a cancelled run stops and still gives its report
                var cancelled = new ManualResetEvent(false);
                agent.CancelJob += (s, e) => cancelled.Set();
                agent.DoJob += (files, jobs, options) =>
                {
                    running.Set();
                    cancelled.WaitOne(TimeSpan.FromSeconds(10));
                    return "<html><body>stopped</body></html>";
                };
                agent.Start();
                Assert.True(serverReady.WaitOne(TimeSpan.FromSeconds(30)), "the agent never heard that the server takes jobs");

                var details = new RunJobDetails(Environment.MachineName,
                    new[] { new RawProjectFile(false, false, 0, "/parts/bracket.sldprt") }, new object[0],
                    new QuickJobOptions(true, false, false));
                var first = agent.Proxy.QueueNewJobToServer(Environment.MachineName, details, true);
                var second = agent.Proxy.QueueNewJobToServer(Environment.MachineName, details, true);
                Assert.True(running.WaitOne(TimeSpan.FromSeconds(30)), "the first job never ran");

                // As the window's Cancel job, the queued row first
                controller.CancelJob(second);
                controller.CancelJob(first);
                Thread.Sleep(2000); // the stopped run's report comes back meanwhile
                lock (states)
                {
                    Assert.Equal(QueuedJobState.Cancelled, states[first]);
                    Assert.Equal(QueuedJobState.Cancelled, states[second]);
                }
            }
            finally
            {
                agent.Stop(false);
                controller.Dispose();
            }
        }

        [Fact]
        public void ServerTakesJobsFromThisMachineUnlessRemoteIsAllowed()
        {
            var controller = new Controller();
            Assert.True(controller.WillAccept(Environment.MachineName.ToLowerInvariant()));
            Assert.False(controller.WillAccept("other-machine"));
            controller.SetAllowRemote(true);
            Assert.True(controller.WillAccept("other-machine"));
            // No server proxy yet: nothing is asked over the network
            Assert.False(controller.WillServerAccept(Environment.MachineName));
            Assert.False(controller.IsServerSolidWorksAvailable());
        }

        [Fact]
        public void ControllerWithoutSolidWorksDisposes()
        {
            var controller = new Controller();
            bool notInstalled = false;
            controller.SolidWorksNotInstalled += (s, e) => notInstalled = true;
            SetupWithInstallPath(controller, "");
            Assert.True(notInstalled);
            controller.Dispose();
        }
    }
}
