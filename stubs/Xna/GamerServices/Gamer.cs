// Stand-in for the XNA Framework 3.1: gamers, signed-in gamers and their game defaults.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            GameDefaults = new GameDefaults();
        }

        public PlayerIndex PlayerIndex { get; private set; }
        /// <summary>
        /// IsGuest is always false here, unlike XNA, where a guest signed in on another gamer's
        /// profile gives true.
        /// </summary>
        public bool IsGuest { get { return false; } }
        public GameDefaults GameDefaults { get; private set; }
    }

    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection() : base(new List<SignedInGamer>()) { }

        internal void Add(SignedInGamer gamer)
        {
            Items.Add(gamer);
        }

        // The gamer signed in at this index, or null.
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                    if (gamer.PlayerIndex == index)
                        return gamer;
                return null;
            }
        }
    }

    /// <summary>
    /// These defaults are fixed values here, while XNA reads them from the signed-in gamer's
    /// profile.
    /// </summary>
    public class GameDefaults
    {
        internal GameDefaults() { }

        public bool AccelerateWithButtons { get { return false; } }
        public bool BrakeWithButtons { get { return false; } }
        public RacingCameraAngle RacingCameraAngle { get { return RacingCameraAngle.Back; } }
    }

    public enum RacingCameraAngle { Back, Front, Inside }

    public class GamerProfile
    {
        internal GamerProfile() { }
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException() { }
        public GamerPrivilegeException(string message) : base(message) { }
    }

    // Keeps the gamer services running; the stand-in has nothing to pump.
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
