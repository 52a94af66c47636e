using System;

namespace BatchProcess.Core.Support.Exceptions
{
    /// <summary>
    /// A PDM check-out or check-in inside a job failed (already logged)
    /// </summary>
    public class PDMException : Exception
    {
        public PDMException(string message) : base(message)
        {
        }
    }
}
