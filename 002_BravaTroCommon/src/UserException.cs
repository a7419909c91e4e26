using System;

namespace BravaTro.Common
{
    /// <summary>
    /// An error whose message is meant for the user: it is shown as it is, without an error report.
    /// </summary>
    public class UserException : Exception
    {
        public UserException(string message)
            : base(message)
        {
        }
    }
}
