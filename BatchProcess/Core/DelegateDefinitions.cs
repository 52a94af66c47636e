namespace BatchProcess.Core
{
    /// <summary>
    /// Defines a delegate to report a remote server state has changed
    /// </summary>
    /// <param name="connected">Whether the server is connected or not</param>
    /// <param name="state">The state of the server</param>
    public delegate void RemoteServerStateEventArgs(bool connected, Server.RemoteServerState state);

    /// <summary>
    /// Defines a delegate used to send a status message back to the coordinator machine
    /// </summary>
    /// <param name="message"></param>
    public delegate void CoordinatorMessageEventArgs(string message);

    /// <summary>
    /// Defines a function to call when needing to actually run the job on the given parts/assemblies/drawings
    /// </summary>
    /// <param name="projectFiles">The collection of files to perform the jobs on</param>
    /// <param name="jobs">The collection of jobs to perform</param>
    /// <param name="jobOptions">The collection of custom options for the job</param>
    public delegate string DoJobEventArgs(RawProjectFile[] projectFiles, object[] jobs, QuickJobOptions jobOptions);
}
