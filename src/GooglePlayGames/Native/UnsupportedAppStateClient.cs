/*
 * An AppStateClient whose load and update calls always throw NotImplementedException. The
 * exception carries the message given at construction, which is passed through Misc.CheckNotNull.
 */
using System;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    // App state is not supported here, so it is dummied out.
    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            mMessage = Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            // The listener is never called, and callers get the exception instead.
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
}
