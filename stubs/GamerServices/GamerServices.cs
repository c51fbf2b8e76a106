// Stand-in for Microsoft.Xna.Framework.GamerServices, which MonoGame does not have. Sign-in and
// the marketplace are services this machine lacks: nobody is signed in, the sign-in guide shows
// nothing, and the game is never bought, so Guide.IsTrialMode answers true (unpaid). Only a
// test's own call may sign a gamer in or out or change the trial answer.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component XNA games add to run gamer services; there is nothing here for it to run.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; internal set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; internal set; }

        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal static void RaiseSignedOut(SignedInGamer gamer)
        {
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }
    }

    /// <summary>
    /// The gamers signed in, one place a controller; null where nobody is.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        internal void SignIn(string gamertag, PlayerIndex index)
        {
            gamers[(int)index] = new SignedInGamer { Gamertag = gamertag, PlayerIndex = index };
        }

        internal void SignOut(PlayerIndex index)
        {
            SignedInGamer gamer = gamers[(int)index];
            gamers[(int)index] = null;
            if (gamer != null)
                SignedInGamer.RaiseSignedOut(gamer);
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public static class Guide
    {
        static bool isTrialMode = true;

        /// <summary>
        /// The game is never bought here.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>
        /// No guide overlay is ever shown.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// There is no sign-in service: nothing is shown and nobody signs in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// There is no marketplace: nothing is shown and nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
