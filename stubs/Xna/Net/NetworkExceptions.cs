// Stand-in for the XNA Framework 3.1: the network exceptions that NetworkErrorScreen tells apart.
using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// No constructor taking an inner exception, which the framework's exceptions have.
    /// </summary>
    public class NetworkException : Exception
    {
        public NetworkException() { }
        public NetworkException(string message) : base(message) { }
    }

    public class NetworkNotAvailableException : NetworkException
    {
        public NetworkNotAvailableException() { }
        public NetworkNotAvailableException(string message) : base(message) { }
    }

    public enum NetworkSessionJoinError { SessionNotFound, SessionNotJoinable, SessionFull }

    public class NetworkSessionJoinException : NetworkException
    {
        public NetworkSessionJoinException(string message, NetworkSessionJoinError joinError)
            : base(message)
        {
            JoinError = joinError;
        }

        public NetworkSessionJoinError JoinError { get; private set; }
    }
}
