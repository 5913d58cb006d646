/*
 * Forwards impression-logging callbacks from the Java ImpressionListener interface to the
 * NativeAdWillLogImpression handler of the NativeAd it was built for.
 */
using UnityEngine;

namespace AudienceNetwork
{
    // Bridges Unity AndroidJavaProxy to Android native impression listener calls.
    class NativeAdBridgeImpressionListenerProxy : AndroidJavaProxy
    {
        NativeAd nativeAd;
        AndroidJavaObject bridgedNativeAd;

        public NativeAdBridgeImpressionListenerProxy(NativeAd nativeAd, AndroidJavaObject bridgedNativeAd) :
            base("com.facebook.ads.ImpressionListener")
        {
            this.nativeAd = nativeAd;
            this.bridgedNativeAd = bridgedNativeAd;
        }

        void onLoggingImpression(AndroidJavaObject ad)
        {
            // The handler is queued through executeOnMainThread instead of running inside the Java
            // callback, and the null check skips it when nothing is subscribed.
            nativeAd.executeOnMainThread(() => {
                if (nativeAd.NativeAdWillLogImpression != null) {
                    nativeAd.NativeAdWillLogImpression();
                }
            });
        }
    }
}
