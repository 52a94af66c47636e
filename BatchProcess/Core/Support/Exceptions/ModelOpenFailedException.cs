using System;

namespace BatchProcess.Core.Support.Exceptions
{
    /// <summary>
    /// A file of the job could not be opened, so its remaining jobs are skipped
    /// </summary>
    public class ModelOpenFailedException : Exception
    {
        public ModelOpenFailedException(string message) : base(message)
        {
        }
    }
}
