// Stand-in for Unity Ads, the video-ad service: showing an ad only prints a line.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // A null zone is the default one.
        public static void Show(string _placementId)
        {
            Console.WriteLine("[ads] video shown in zone " + (_placementId ?? "default"));
        }
    }
}
