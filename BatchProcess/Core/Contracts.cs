using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace BatchProcess.Core
{
    /// <summary>
    /// Defines the client contract for both serve and coordinator
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ICoordinatorContract))]
    public interface IServerContract
    {
        /// <summary>
        /// Queue a new job
        /// </summary>
        /// <param name="machineName">The machine name of the client</param>
        /// <param name="details">Details of the job</param>
        /// <param name="sendReportBack">Whether report needs to be sent back</param>
        /// <returns>A guid identifying the job when processing starts</returns>
        [OperationContract]
        Guid QueueNewJob(string machineName, RunJobDetails details, bool sendReportBack);

        /// <summary>
        /// Returns true if the server will accept one or more jobs from the client
        /// </summary>
        /// <param name="machineName">The client machine name</param>
        /// <returns>True if will accept, false if cannot accept</returns>
        [OperationContract]
        bool WillAccept(string machineName);

        /// <summary>
        /// Checks if SolidWorks is available on this machine
        /// </summary>
        /// <returns>True if available, false otherwise</returns>
        [OperationContract]
        bool IsSolidWorksAvailable();
    }

    /// <summary>
    /// Defines the callback methods that the server and clients will call on this coordinator
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IAgentContract))]
    public interface ICoordinatorContract
    {
        /// <summary>
        /// When server has completed a job, reports are sent to the coordinator.
        /// The coordinator do whatever it likes with them (e.g. send an email)
        /// </summary>
        /// <param name="queuedJobID">The guid given to the job when it was queued</param>
        /// <param name="htmlReport">The report file contents</param>
        [OperationContract(IsOneWay = true)]
        void JobReport(Guid queuedJobID, string htmlReport);

        /// <summary>
        /// Server is processing a queued job from a client
        /// This tells the server a job has just been completed
        /// </summary>
        /// <param name="queuedJobID">The guid given to the job when it was queued</param>
        /// <param name="htmlReport">The report file contents</param>
        [OperationContract(IsOneWay = true)]
        void CompletedJobReport(Guid queuedJobID, string htmlReport);

        /// <summary>
        /// Registers a message from a server machine to say this machine is alive and well
        /// </summary>
        [OperationContract]
        void RegisterServerSubmission();

        /// <summary>
        /// Sets a new server for the agent to listen to for processing jobs
        /// </summary>
        /// <param name="serverName"></param>
        [OperationContract(IsOneWay = true)]
        void SetServer(string serverName);

        /// <summary>
        /// Checks whether the coordinator wants a particular agent/machine to submit a job to it
        /// </summary>
        /// <param name="agentName">The client machine name</param>
        /// <returns>True if will accept the job, false if blocked or like to all</returns>
        [OperationContract]
        bool WillAccept(string agentName);

        /// <summary>
        /// A client has queued a new job to a server immediately
        /// The server maintains a queued job list so we simply hand it over
        /// </summary>
        /// <param name="details">Details of the job</param>
        /// <param name="sendReportBack">Whether report needs to be sent back</param>
        /// <returns>A guid identifying the job when processing starts</returns>
        [OperationContract]
        Guid QueueNewJobToServer(string machineName, RunJobDetails details, bool sendReportBack);

        /// <summary>
        /// Checks if SolidWorks is available on this machine
        /// </summary>
        /// <returns>True if available, false otherwise</returns>
        [OperationContract]
        bool IsSolidWorksAvailable();

        /// <summary>
        /// Checks whether a coordinator will accept a job from another coordinator/client
        /// </summary>
        /// <param name="agentName">The client machine name</param>
        /// <returns>True if will accept the job, false if blocked or like to all</returns>
        [OperationContract]
        bool WillServerAccept(string agentName);

        /// <summary>
        /// Checks whether the server is busy either by clients or coordinator machines
        /// </summary>
        [OperationContract]
        bool IsServerSolidWorksAvailable();
    }

    /// <summary>
    /// Defines the callback methods that coordinator will call on this server/agent,
    /// as well as the services that we can call on the client
    /// </summary>
    public interface IAgentContract
    {
        /// <summary>
        /// Give a job to the server/agent for processing
        /// </summary>
        /// <param name="queuedJobID">Unique identifier given to this request</param>
        /// <param name="details">Files to run jobs on (Top Level Assemblies, Parts or Drawings), the jobs to
        /// process on each, and any customer user options; in one data contract, which carries the job types
        /// of its object[] under Mono, where a bare object[] parameter cannot</param>
        [OperationContract(IsOneWay = true)]
        void DoServerJob(Guid queuedJobID, RunJobDetails details);

        /// <summary>
        /// Cancels the currently running job
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void CancelCurrentJob();

        /// <summary>
        /// Checks whether a server is operating online
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Ping();

        /// <summary>
        /// Send notification of remote server state changing
        /// </summary>
        /// <param name="connected">The state of the connection</param>
        [OperationContract(IsOneWay = true)]
        void RemoteServerState(bool connected);

        // No request-reply operations here: under Mono a callback's reply reaches the caller's
        // dispatcher as a new request (or as the reply to the agent's own pending call), so
        // whether SolidWorks is available is known from the agent answering at all.
    }
}
