/*
 * Turns an exception from a network operation into a localized message shown in a message box.
 * GetErrorMessage logs the exception, tests the most specific cases first, and falls back to a
 * generic network or unknown message.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using InstancedModelSample;

namespace NetworkStateManagement
{

    /// <summary>
    /// This screen also derives from MessageBoxScreen, and is used to
    /// tell the user they cannot create or join a network session.
    /// </summary>
    class NetworkErrorScreen : MessageBoxScreen
    {
        public NetworkErrorScreen(System.Exception exception)
            : base(GetErrorMessage(exception), false)
        { }

        static string GetErrorMessage(System.Exception exception)
        {
            Trace.WriteLine("Network operation threw " + exception);

            // Privilege failures get a separate message while the game runs in trial mode.
            if (exception is GamerPrivilegeException)
            {
                if (Guide.IsTrialMode)
                    return Resources.ErrorTrialMode;
                return Resources.ErrorGamerPrivilege;
            }

            NetworkSessionJoinException joinException = exception as NetworkSessionJoinException;

            if (joinException != null)
            {
                // Join errors not listed here fall through to the general checks below.
                switch (joinException.JoinError)
                {
                    case NetworkSessionJoinError.SessionFull:
                        return Resources.ErrorSessionFull;

                    case NetworkSessionJoinError.SessionNotFound:
                        return Resources.ErrorSessionNotFound;

                    case NetworkSessionJoinError.SessionNotJoinable:
                        return Resources.ErrorSessionNotJoinable;
                }
            }

            // Must stay before the NetworkException test, because NetworkNotAvailableException
            // derives from it and would otherwise get the generic network message.
            if (exception is NetworkNotAvailableException)
                return Resources.ErrorNetworkNotAvailable;
            if (exception is NetworkException)
                return Resources.ErrorNetwork;

            return Resources.ErrorUnknown;
        }
    }
}
