// Stand-in for the Google Mobile Ads SDK: every ad loads on a later engine frame and is "shown" by
// printing a line; nothing is fetched.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public enum AdSize
    {
        Banner
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    // Offline it fails to load; once loaded it is shown and stays up until destroyed: it never closes.
    public class BannerView
    {
        readonly string id;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed { add { } remove { } }
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public BannerView(string _adUnitId, AdSize _size, AdPosition _position) => id = _adUnitId;

        public void LoadAd(AdRequest _request)
        {
            AdFrames.Later(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Console.WriteLine("[ads] banner " + id + " failed to load");
                    OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
                    return;
                }
                Console.WriteLine("[ads] banner " + id + " shown");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy() => Console.WriteLine("[ads] banner " + id + " destroyed");
    }

    public class InterstitialAd
    {
        readonly string id;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string _adUnitId) => id = _adUnitId;

        // Nothing native is held, so nothing is freed.
        public void Destroy()
        {
        }

        public void LoadAd(AdRequest _request) => AdFrames.Later(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));

        // The player closes it a frame later.
        public void Show()
        {
            Console.WriteLine("[ads] interstitial " + id + " shown");
            AdFrames.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    // Its Update runs the actions queued in an earlier frame; a frame is known by Time.time.
    class AdFrames : MonoBehaviour
    {
        static readonly List<(float time, Action action)> queue = new List<(float, Action)>();
        static AdFrames runner;

        internal static void Later(Action _action)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("Ad service");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<AdFrames>();
            }
            queue.Add((Time.time, _action));
        }

        void Update()
        {
            List<(float time, Action action)> due = queue.FindAll(q => q.time < Time.time);
            queue.RemoveAll(q => q.time < Time.time);
            due.ForEach(q => q.action());
        }
    }
}
