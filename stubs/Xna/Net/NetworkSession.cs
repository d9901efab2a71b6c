// Stand-in for the XNA Framework 3.1: a local network session holding the signed-in local gamers; no real networking.
// As in the framework, a game in trial mode may not join an online session.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        readonly List<NetworkGamer> gamers = new List<NetworkGamer>();
        int reported;

        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;

        public ReadOnlyCollection<NetworkGamer> AllGamers { get { return gamers.AsReadOnly(); } }
        public ReadOnlyCollection<NetworkGamer> LocalGamers { get { return gamers.AsReadOnly(); } }
        public bool IsDisposed { get; private set; }

        NetworkSession(IEnumerable<SignedInGamer> localGamers)
        {
            foreach (SignedInGamer gamer in localGamers)
                gamers.Add(new NetworkGamer(gamer));
        }

        // The console guide's "invite accepted": called by the `invite` pad command.
        internal static void RaiseInviteAccepted()
        {
            EventHandler<InviteAcceptedEventArgs> handler = InviteAccepted;
            if (handler != null)
                handler(null, new InviteAcceptedEventArgs(Gamer.SignedInGamers.Count > 0 ? Gamer.SignedInGamers[0] : null));
        }

        public static NetworkSession JoinInvited(int maxLocalGamers)
        {
            if (Gamer.SignedInGamers.Count == 0)
                throw new GamerPrivilegeException("No gamer is signed in.");
            if (Guide.IsTrialMode)
                throw new GamerPrivilegeException("Online play is not allowed in trial mode.");
            List<SignedInGamer> local = new List<SignedInGamer>();
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                if (local.Count < maxLocalGamers)
                    local.Add(gamer);
            return new NetworkSession(local);
        }

        // The first update reports the gamers who joined, as the session does for every gamer.
        public void Update()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("NetworkSession");
            for (; reported < gamers.Count; reported++)
                if (GamerJoined != null)
                    GamerJoined(this, new GamerJoinedEventArgs(gamers[reported]));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(SignedInGamer signedIn)
        {
            Gamertag = signedIn.Gamertag;
        }
    }

    public class InviteAcceptedEventArgs : EventArgs
    {
        internal InviteAcceptedEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; private set; }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; private set; }
    }
}
