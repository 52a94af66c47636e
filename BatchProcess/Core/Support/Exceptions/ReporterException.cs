using System;

namespace BatchProcess.Core.Support.Exceptions
{
    /// <summary>
    /// The run report writer was called out of order
    /// </summary>
    public class ReporterException : Exception
    {
        public ReporterException(string message) : base(message)
        {
        }
    }
}
