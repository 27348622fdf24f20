// Stand-in for the Appodeal ad service: shows no ad, prints what it was asked.
using System;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 2;
        public const int BANNER_BOTTOM = 4;

        public static void initialize(string appKey, int adTypes)
        {
            Console.WriteLine("[ads] initialize " + appKey + " types " + adTypes);
        }

        public static bool show(int adTypes)
        {
            Console.WriteLine("[ads] show " + (adTypes == INTERSTITIAL ? "interstitial" : adTypes == BANNER_BOTTOM ? "banner bottom" : adTypes.ToString()));
            return false;
        }
    }
}
