// Stand-in for the Appodeal ads SDK (AppodealAds.Unity.Api.Appodeal). Nothing leaves the machine: the ad types
// passed to initialize count as loaded at once (and again after each show while auto-cache is on), a rewarded
// video plays to its end at once and reports shown / finished / closed to the listener, and banners and
// interstitials are printed.
using System;
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int REWARDED_VIDEO = 128;

        static IRewardedVideoAdListener rewardedListener;
        static int autoCached;
        static int loaded;
        static bool bannerVisible;
        static bool locationCheck = true;
        static bool storageCheck = true;
        static bool muteIfCallsMuted;

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }

        public static void setAutoCache(int adTypes, bool autoCache)
        {
            autoCached = autoCache ? autoCached | adTypes : autoCached & ~adTypes;
        }

        public static void disableLocationPermissionCheck()
        {
            locationCheck = false;
        }

        public static void disableWriteExternalStoragePermissionCheck()
        {
            storageCheck = false;
        }

        public static void muteVideosIfCallsMuted(bool value)
        {
            muteIfCallsMuted = value;
        }

        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            // The types passed count as loaded at once here, whereas the Appodeal SDK fetches ads
            // over the network and reports loading later.
            loaded |= adTypes;
            Console.WriteLine("[ads] initialized " + Describe(adTypes) + " (consent " + (hasConsent ? "yes" : "no")
                + (UserSettings.gender.HasValue ? ", age " + UserSettings.age + ", " + UserSettings.gender.Value : "")
                + (locationCheck ? "" : ", location check off") + (storageCheck ? "" : ", storage check off")
                + (muteIfCallsMuted ? ", muted during calls" : "") + ")");
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedListener != null) {
                rewardedListener.onRewardedVideoLoaded(false);
            }
        }

        public static bool isLoaded(int adTypes)
        {
            return adTypes != 0 && (loaded & adTypes) == adTypes;
        }

        public static bool show(int adTypes)
        {
            int type = adTypes == BANNER_BOTTOM ? BANNER : adTypes;
            if (!isLoaded(type)) {
                return false;
            }
            if (type == BANNER) {
                if (!bannerVisible) {
                    Console.WriteLine("[ads] banner shown at the bottom");
                }
                bannerVisible = true;
                return true;
            }
            if ((autoCached & type) == 0) {
                loaded &= ~type;
            }
            if (type == INTERSTITIAL) {
                Console.WriteLine("[ads] interstitial shown");
            } else if (type == REWARDED_VIDEO) {
                // The listener hears shown, finished and closed one after another before show
                // returns, whereas the SDK plays the video first and reports these events later.
                Console.WriteLine("[ads] rewarded video played to the end");
                if (rewardedListener != null) {
                    rewardedListener.onRewardedVideoShown();
                    rewardedListener.onRewardedVideoFinished(1, "reward");
                    rewardedListener.onRewardedVideoClosed(true);
                }
            } else {
                return false;
            }
            return true;
        }

        public static void hide(int adTypes)
        {
            if ((adTypes & BANNER) != 0 && bannerVisible) {
                bannerVisible = false;
                Console.WriteLine("[ads] banner hidden");
            }
        }

        static string Describe(int adTypes)
        {
            List<string> names = new List<string>();
            if ((adTypes & INTERSTITIAL) != 0) names.Add("interstitial");
            if ((adTypes & BANNER) != 0) names.Add("banner");
            if ((adTypes & REWARDED_VIDEO) != 0) names.Add("rewarded video");
            return string.Join(", ", names.ToArray());
        }
    }
}
