// A stand-in for the Audience Network SDK's NativeAd: only the impression callback and the main-thread
// hand-off that this game calls; no ad service is reached.
using System;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public Action NativeAdWillLogImpression;

        /// <summary>Runs the action on the engine's thread: here, the one that calls.</summary>
        public void executeOnMainThread(Action action) => action();
    }
}
