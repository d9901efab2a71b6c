/*
 * Joins a network session when an invite is accepted and keeps it running during the race.
 * InviteAccepted joins the invited session, adds a component that updates it every frame and
 * loads GameplayScreen with it; if joining throws, NetworkErrorScreen shows why. While the session
 * lives, gamers joining it are announced through the message display.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using InstancedModelSample;

namespace NetworkStateManagement
{
    class NetworkSessionComponent : GameComponent
    {
        NetworkSession networkSession;
        MessageDisplayComponent messageDisplay;

        NetworkSessionComponent(ScreenManager screenManager, NetworkSession networkSession)
            : base(screenManager.Game)
        {
            this.networkSession = networkSession;

            networkSession.GamerJoined += GamerJoinedEventHandler;
        }

        public override void Initialize()
        {
            base.Initialize();

            // NetworkStateManagementGame adds the message display before any invite can arrive.
            messageDisplay = (MessageDisplayComponent)Game.Services.GetService(typeof(MessageDisplayComponent));
        }

        /// <summary>
        /// The session only raises its events while it is updated, once per frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // A session disposed elsewhere is left, and this component with it.
            if (networkSession.IsDisposed)
            {
                Game.Components.Remove(this);
                return;
            }
            networkSession.Update();
        }

        void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e)
        {
            messageDisplay.ShowMessage(Resources.MessageGamerJoined, e.Gamer.Gamertag);
        }

        /// <summary>
        /// Handler of NetworkSession.InviteAccepted, hooked up by NetworkStateManagementGame.
        /// </summary>
        public static void InviteAccepted(ScreenManager screenManager, InviteAcceptedEventArgs e)
        {
            // Only one session exists at a time: the session of an earlier invite is left first.
            foreach (GameComponent component in screenManager.Game.Components)
            {
                NetworkSessionComponent previous = component as NetworkSessionComponent;
                if (previous != null)
                    previous.networkSession.Dispose();
            }

            try
            {
                // Throws GamerPrivilegeException when no gamer is signed in, or in the trial.
                NetworkSession networkSession = NetworkSession.JoinInvited(1);

                screenManager.Game.Components.Add(new NetworkSessionComponent(screenManager, networkSession));

                LoadingScreen.Load(screenManager, true, e.Gamer.PlayerIndex, new GameplayScreen(networkSession));
            }
            catch (Exception exception)
            {
                screenManager.AddScreen(new NetworkErrorScreen(exception), null);
            }
        }
    }
}
