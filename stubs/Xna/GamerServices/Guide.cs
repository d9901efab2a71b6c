// Stand-in for the XNA Framework 3.1: the console guide (sign-in, storage device selector, marketplace); shows nothing.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        // The licence check: trial until a test sets this to false.
        internal static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return false; } }

        // Signs the machine's user in as player One.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
                Gamer.SignedInGamers.Add(new SignedInGamer(Environment.UserName, PlayerIndex.One));
        }

        // The marketplace answers unpaid: nothing changes.
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(new StorageDevice(), state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((CompletedResult)result).Device;
        }

        class CompletedResult : IAsyncResult
        {
            internal readonly StorageDevice Device;
            readonly object state;

            internal CompletedResult(StorageDevice device, object state)
            {
                Device = device;
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
