/*
 * Checks the cloud and ad paths against the per-test database file and the host's logged output.
 * Cloud reads a user's record under AndroidUsers and parses its myUserData JSON, and SetCloud
 * writes a record in the same wrapped shape. Until steps frames because the game's cloud answers
 * land inside a frame. PlayToGameOver starts a run, drives a few blocks, then waits for the kraken
 * to end it. The ad checks read the private interstitial field by reflection to see when a new ad
 * is requested.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// Reflection is used because the field is private; its value is compared before and after an
    /// ad is shown.
    /// </summary>
    static readonly FieldInfo Interstitial = typeof(AdManager).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance);

    // Runs frames until _done, as the game's answers from the cloud land in a frame.
    static void Until(Func<bool> _done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!_done())
        {
            // Five seconds of wall time bound the wait, so an answer that never arrives fails
            // instead of hanging.
            Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
            Run("wait 0.02");
        }
    }

    static UserData Cloud(string _name)
    {
        object value = FirebaseDatabase.DefaultInstance.GetReference("AndroidUsers").Child(_name).GetValueAsync().Result.Child("myUserData").Value;
        // A missing record gives null, which Until waits past until the first upload lands.
        return value == null ? null : JsonUtility.FromJson<UserData>((string)value);
    }

    static void SetCloud(string _name, int _best, int _coins)
    {
        UserData data = UserData.GenerateData();
        data.highScoreDistance = _best;
        data.CoinsCount = _coins;
        // The record is stored as JSON text inside a SaveFormat wrapper, the same shape Cloud
        // unpacks.
        FirebaseDatabase.DefaultInstance.RootReference.Child("AndroidUsers").Child(_name).SetRawJsonValueAsync(JsonUtility.ToJson(new SaveFormat(JsonUtility.ToJson(data)))).Wait();
    }

    void Sync()
    {
        Run("click GameController.SynchronizationWithCloudData");
    }

    // Drives a few blocks, then lets the kraken catch the ship.
    void PlayToGameOver()
    {
        Run("click UIController.ReloadGameButton");
        Game.complexity = 0;
        Run("press Space", "wait 0.1", "release Space", "press UpArrow", "wait 6", "release UpArrow", "wait 20");
        Assert.Equal("statePause", Game.state);
    }

    [Fact]
    public void GameOverUploadsTheRecordAndANewDeviceTakesIt()
    {
        Run("user ann");
        Launch();
        PlayToGameOver();
        Until(() => Cloud("ann") != null);
        int best = UserController.User.highScoreDistance;
        Assert.True(best > 0);
        Assert.Equal(best, Cloud("ann").highScoreDistance);

        // A new PlayerPrefs file acts as a fresh device with no local record, while the database
        // file stays shared.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath + "2";
        Launch();
        Assert.Equal("0", UIController.Self.distanceTextMenu.text);
        Sync();
        // Sync brings the cloud's best distance into the menu and into the saved PlayerPrefs JSON.
        Until(() => UIController.Self.distanceTextMenu.text == best.ToString());
        Assert.Contains("\"highScoreDistance\":" + best, PlayerPrefs.GetString("userData"));
    }

    [Fact]
    public void NewBestIsPostedAndTheBoardShowsIt()
    {
        Run("user bob");
        Launch();
        PlayToGameOver();
        int best = UserController.User.highScoreDistance;
        Assert.Contains("PostScore " + best + ": True", output.ToString());
        Run("click UIController.ShowLeadreBoard");
        // Leaderboard rows are logged as two spaces, the user name and the score.
        Assert.Contains("  bob " + best, output.ToString());
        Until(() => Cloud("bob") != null);
    }

    [Fact]
    public void AdsRequestedAtStartSurviveLoadsAndShowVideo()
    {
        SceneManager.LoadScene(0);
        Run("wait 3");
        Assert.NotNull(Game);
        Assert.Contains("[ads] banner banner-android shown", output.ToString());
        Assert.NotNull(Interstitial.GetValue(AdManager.Instance));
        Run("click AdManager.ShowAdVideo");
        Assert.Contains("[ads] video shown in zone default", output.ToString());
    }

    [Fact]
    public void OfflineBannerIsTriedAgainAfterHalfAMinuteInPlaceOfTheLast()
    {
        Run("network off");
        SceneManager.LoadScene(0);
        Run("wait 3");
        // Two pieces after the split mean the banner failed to load exactly once while offline.
        Assert.Equal(2, output.ToString().Split("[ads] banner banner-android failed to load").Length);
        Assert.DoesNotContain("[ads] banner banner-android destroyed", output.ToString());
        // After 30 s back online, the failed banner is destroyed and a new one is shown in its
        // place.
        Run("network on", "wait 30");
        Assert.Contains("[ads] banner banner-android destroyed", output.ToString());
        Assert.Contains("[ads] banner banner-android shown", output.ToString());
    }

    [Fact]
    public void InterstitialIsShownOnceLoadedAndRequestedAgainWhenClosed()
    {
        const string SHOWN = "[ads] interstitial interstitial-android shown";
        SceneManager.LoadScene(0);
        Run("wait 2", "click AdManager.ShowInterstitial");
        // Called before the ad has loaded, ShowInterstitial shows nothing yet; the ad appears a
        // frame later once it has loaded.
        Assert.DoesNotContain(SHOWN, output.ToString());
        object shown = Interstitial.GetValue(Find<AdManager>());
        Run("wait 0.1");
        Assert.Equal(2, output.ToString().Split(SHOWN).Length);
        // Closing the shown ad requests a new one, so the field now holds a different object.
        Assert.NotSame(shown, Interstitial.GetValue(Find<AdManager>()));
    }

    [Fact]
    public void SyncSkipsOfflineOrWithoutANameElseUploadsToAnEmptyCloud()
    {
        Launch();
        // An empty name, the second listed name and a lost network each make sync do nothing:
        // nothing is logged and no database file is written.
        foreach (string user in new[] { "user ", "user Lerpz", "network off" })
        {
            Run("user ann", user);
            Sync();
        }
        Assert.DoesNotContain("SynchronizationWithCloudData", output.ToString());
        Assert.False(File.Exists(FirebaseDatabase.FilePath));
        // Back online with a name and an empty cloud, sync uploads the local record.
        Run("network on");
        Sync();
        Until(() => Cloud("ann") != null);
    }

    [Fact]
    public void CloudReplacesAnEmptyLocalRecordElseLocalOverwritesTheCloud()
    {
        Run("user ann");
        Launch();
        // The cloud holds a best of 7 and 30 coins while the local record is empty.
        SetCloud("ann", 7, 30);
        Sync();
        // An empty local record is replaced by the cloud's, and reloading from PlayerPrefs shows
        // the replacement was saved.
        Until(() => UIController.Self.coinTextMenu.text == "30");
        Assert.Equal(7, UserController.User.highScoreDistance);
        UserController.User = null;
        UserController.Load();
        Assert.Equal(30, UserController.User.CoinsCount);

        // The local record is no longer empty, so sync overwrites the cloud's coins with 5 while
        // its best stays 7.
        UserController.User.CoinsCount = 5;
        Sync();
        Until(() => Cloud("ann").CoinsCount == 5);
        Assert.Equal(7, Cloud("ann").highScoreDistance);
    }
}
