// Stand-in for the YouAppi ads SDK (YouAPPiSDK.Api): a rewarded video unit that loads, or fails to when
// YouAppi.failLoads says so, and when shown plays its events in order; shown with nothing loaded, it
// raises ShowFailure. No ad is fetched or played.
using System;

namespace YouAPPiSDK.Api
{
    public class AdUnitEventArg : EventArgs { }

    public class ErrorEventArgs : EventArgs
    {
        public int _errorCode;
        public string _errorMessage;
    }

    public class YouAppi
    {
        /// <summary>Set by a test: every load fails as with no fill.</summary>
        public static bool failLoads;
        public bool ageRestrictedUser;

        public void initialize(string accessToken, bool logEnabled) => Console.WriteLine("YouAppi: initialized");
        public YARewardedVideoAd rewardedVideo(string adUnitId) => new YARewardedVideoAd();
    }

    public class YARewardedVideoAd
    {
        bool loaded;

        public event EventHandler<AdUnitEventArg> LoadSuccess, AdStarted, AdEnded, Rewarded, VideoStart, VideoEnd, CardShow, CardClose, AdClick;
        public event EventHandler<ErrorEventArgs> LoadFailure, ShowFailure;

        AdUnitEventArg Arg => new AdUnitEventArg();

        public void load()
        {
            loaded = !YouAppi.failLoads;
            if (loaded) LoadSuccess?.Invoke(this, Arg);
            else LoadFailure?.Invoke(this, new ErrorEventArgs { _errorCode = 204, _errorMessage = "no fill" });
        }

        public bool isAvailable() => loaded;

        public void show()
        {
            if (!loaded)
            {
                ShowFailure?.Invoke(this, new ErrorEventArgs { _errorCode = 1, _errorMessage = "nothing loaded" });
                return;
            }
            loaded = false;
            AdStarted?.Invoke(this, Arg);
            VideoStart?.Invoke(this, Arg);
            VideoEnd?.Invoke(this, Arg);
            Rewarded?.Invoke(this, Arg);
            AdEnded?.Invoke(this, Arg);
        }
    }
}
