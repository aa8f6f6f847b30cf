// Stand-in for the parts of the Google Play Games plug-in that UnsupportedAppStateClient uses.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);

        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }

    public interface OnStateLoadedListener
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value)
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            return value;
        }
    }
}
