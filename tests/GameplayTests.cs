/*
 * Plays runs through the host's scenes and commands and checks what a player sees: river blocks,
 * speed, steering, pick-ups, the kraken chase, game over, pause, wind and difficulty steps. Play
 * launches to the menu, picks a ship, starts a run and zeroes complexity, so every run begins from
 * the same river. Drive taps Space and then holds UpArrow to get the ship moving. Put drops a
 * prefab on the ship's lane and waits one tick, so its collision has happened before the counters
 * are read. Most assertions read the UI text fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    static UIController UI => UIController.Self;
    static AssetsCantroller A => AssetsCantroller.Self;
    static PlayerController Ship => Find<PlayerController>();
    static Transform Blocks => Find<RiverController>().riverBlocks.transform;
    static float X => Ship.transform.position.x;

    void Play(int _ship = 1)
    {
        Launch();
        // Seeding Unity's random generator with the ship number keeps the spawned river the same
        // each time a test runs.
        Random.InitState(_ship);
        Run("click UIController.SetShipNumber " + _ship, "click UIController.ReloadGameButton");
        // Complexity is zeroed after the reload, so it overrides whatever value the reload set.
        Game.complexity = 0;
        Run("wait 1");
    }

    static void Drive() => Run("press Space", "wait 0.1", "release Space", "press UpArrow");

    static GameObject Put(GameObject _prefab, float _z = 0)
    {
        // The item is placed at x 0, the ship's lane at the start of a run. The 0.1 s wait lets
        // its collision run before the caller reads counters.
        GameObject item = Object.Instantiate(_prefab, new Vector3(0, 0, _z), Quaternion.identity);
        Run("wait 0.1");
        return item;
    }

    /// <summary>
    /// Returns the child names in transform sibling order, which the block checks compare against
    /// the expected spawn order.
    /// </summary>
    static string[] Names(Transform _t) => _t.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void ReloadGameClearsTheRiverAndStartsAFreshRun()
    {
        Launch();
        Run("click UIController.SetShipNumber 4");
        Game.OneBlockIsDestroy();
        // Blocks and clouds are captured before the reload so the check can show each one was
        // destroyed. Unity's overloaded == reports destroyed objects as null.
        Transform[] old = Blocks.Cast<Transform>().Concat(Find<RiverController>().clouds.transform.Cast<Transform>()).ToArray();
        Run("click UIController.ReloadGameButton", "wait 1");
        Assert.NotEmpty(old);
        Assert.All(old, t => Assert.True(t == null));
        // After a reload only the starting ZeroBlock and a first RiverBlock0 remain.
        Assert.Equal(new[] { "ZeroBlock", "RiverBlock0" }, Names(Blocks));
        Assert.Equal(("stateGame", true, true), (Game.state, Game.playState, UI.gameUI.activeSelf));
        Assert.Equal(("3", "0", "0"), (UI.lifeCounter.text, UI.CoinCounter.text, UI.DistanceCounter.text));
        Assert.Equal(Game.cameraGamePoint.position, Camera.main.transform.position);
    }

    [Fact]
    public void BlocksComeInOrderAndEachPassedOneAddsDistance()
    {
        Play();
        Drive();
        Run("wait 6");
        Assert.Equal("1", UI.DistanceCounter.text);
        Assert.Equal(new[] { "RiverBlock0", "RiverBlock1" }, Names(Blocks));
        // Neighbouring blocks are expected 25 units apart, with 0.2 of slack.
        Assert.InRange(Blocks.GetChild(1).position.z - Blocks.GetChild(0).position.z, 25, 25.2f);
        Assert.Contains(Blocks.GetChild(0).Cast<Transform>(), t => t.gameObject.tag is "Coin" or "Axe" or "Hearth");
        Assert.Equal(1, Find<RiverController>().clouds.transform.childCount);
    }

    [Fact]
    public void UpArrowDrivesTheSpeedTheIndicatorFollowsAndItDecays()
    {
        Play();
        Drive();
        Run("wait 3");
        float driven = Game.gameSpeed;
        Assert.InRange(driven, 6, 8);
        // The wind indicator's height grows linearly with speed, reaching 700 at a speed of 8; for
        // example, a speed of 7 gives 612.5.
        Assert.Equal(driven * 700 / 8, Game.windPow.GetComponent<RectTransform>().offsetMin.y, 2);
        Run("release UpArrow", "wait 2");
        // Once released, the speed decays but after two seconds is still above 0.1 and below 60%
        // of the driven value.
        Assert.InRange(Game.gameSpeed, 0.1f, driven * 0.6f);
        Run("click UIController.BlowAnimEnable", "wait 0.4");
        Assert.True(UI.isBlow.activeSelf);
        Run("wait 0.2");
        // isBlow is visible at 0.4 s and hidden again by 0.6 s.
        Assert.False(UI.isBlow.activeSelf);
    }

    [Fact]
    public void TiltKeysAndButtonsSteer()
    {
        Play();
        Run("tilt -0.3", "wait 1");
        // A tilt of -0.3 moves the ship to x -3; these checks use lanes at -3, 0 and 3.
        Assert.Equal(-3f, X);
        Run("tilt 0", "wait 1.5");
        Assert.Equal(0f, X);
        Run("press Space", "wait 0.1", "release Space", "press RightArrow", "wait 1");
        Assert.Equal(3f, X);
        // Switching the control type to false shows the touch panel, and holding its left button
        // steers the same way the keys do.
        Run("release RightArrow", "click GameController.SetControlType false", "click GameController.LeftButtonDown", "wait 2");
        Assert.Equal(-3f, X);
        Assert.True(Game.touchPanelUI.activeSelf);
    }

    [Fact]
    public void PickUpsAndHitsChangeTheCounters()
    {
        // Ship 4 starts with three lives. coins[0] is a coin, rocks[0] costs one life, and
        // coins[2] gives one back.
        Play(4);
        Put(A.coins[0]);
        Assert.Equal("1", UI.CoinCounter.text);
        Put(A.rocks[0]);
        Assert.Equal("2", UI.lifeCounter.text);
        Put(A.coins[2]);
        Assert.Equal("3", UI.lifeCounter.text);
    }

    [Fact]
    public void KrakenFollowsBySpeedAndEndsTheRunWhenClose()
    {
        Play();
        Drive();
        Run("wait 8");
        // The kraken trails at z = -(speed + 2); at a speed of 7 that is -9.
        Assert.Equal(-Game.gameSpeed - 2, Ship.kraken.transform.position.z, 1);
        // With the throttle released, the kraken closes in and the run ends with no lives left and
        // the game in the pause state.
        Run("release UpArrow", "wait 15");
        Assert.Contains("You lose", output.ToString());
        Assert.Equal(("0", "statePause"), (UI.lifeCounter.text, Game.state));
    }

    [Fact]
    public void GameOverAddsCoinsKeepsBestAndOpensPauseWithoutContinue()
    {
        Play();
        // With 10 saved coins and one picked up, the menu shows 11 after game over, so the run's
        // coins are added to the saved total.
        UserController.User.CoinsCount = 10;
        Put(A.coins[0]);
        Game.OneBlockIsDestroy();
        Game.OneBlockIsDestroy();
        // With ship 1, this single rock ends the run.
        Put(A.rocks[0]);
        Run("wait 1.5");
        Assert.Equal(("statePause", false), (Game.state, Game.playState));
        Assert.Equal((true, false), (UI.pauseUI.activeSelf, UI.continueButton.activeSelf));
        Assert.Equal(("11", "2"), (UI.coinTextMenu.text, UI.distanceTextMenu.text));
        // The new best distance of 2 is posted and logged.
        Assert.Contains("PostScore 2", output.ToString());
    }

    [Fact]
    public void PauseStopsContinueResumesAtTheSavedSpeedAndHomeGoesToMenu()
    {
        Play();
        Drive();
        Run("wait 2", "release UpArrow");
        float speed = Game.gameSpeed;
        float kraken = Ship.kraken.transform.position.z;
        // PauseGame and GoToPause together stop play and open the panel; GoToGame with PauseGame
        // reverses it.
        Run("click UIController.PauseGame", "click UIController.GoToPause", "wait 2");
        Assert.Equal((false, true, true), (Game.playState, UI.pauseUI.activeSelf, UI.continueButton.activeSelf));
        // The kraken does not move during the paused two seconds.
        Assert.Equal(kraken, Ship.kraken.transform.position.z);
        Run("click UIController.GoToGame", "click UIController.PauseGame");
        // Resuming restores exactly the speed read before pausing.
        Assert.Equal(speed, Game.gameSpeed);
        Run("wait 1.5");
        Assert.Equal(("stateGame", true, false), (Game.state, Game.playState, UI.pauseUI.activeSelf));
        Run("click UIController.PauseGame", "click UIController.GoToPause", "click UIController.GoToMenu", "wait 3");
        Assert.Equal("stateMenu", Game.state);
        Assert.Equal(Game.cameraMenuPoint.position, Camera.main.transform.position);
    }

    [Fact]
    public void HeartStopsAtMaxSuperModeTakesNoLifeTowerTakesAll()
    {
        Play(4);
        Put(A.coins[2]);
        Assert.Equal("3", UI.lifeCounter.text);
        // supperState is set directly so that a rock hit can be checked without picking up an axe.
        Game.supperState = true;
        Put(A.rocks[0]);
        Assert.Equal("3", UI.lifeCounter.text);
        Game.supperState = false;
        // A shooting tower hit takes every remaining life at once.
        Put(A.shootingTower);
        Assert.Equal("0", UI.lifeCounter.text);
    }

    [Fact]
    public void AxeGivesSuperModeUntilSuperTimeThenColliderAfterThreeSeconds()
    {
        Play();
        Put(A.coins[1]);
        // The axe, coins[1], turns on super mode, sets the speed to 50 and switches the ship
        // collider off.
        Assert.Equal((true, 50f, false), (Game.supperState, Game.gameSpeed, Ship.shipCollider.enabled));
        // A coin placed behind the ship at z -5 is still counted in super mode.
        Put(A.coins[0], -5);
        Assert.Equal("1", UI.CoinCounter.text);
        // Super mode has ended by 2.9 s while the collider is still off. By 6 s the collider is
        // back on, the super mode object is hidden, and the speed is back between 4.5 and 5.
        Run("wait 2.9");
        Assert.Equal((false, false), (Game.supperState, Ship.shipCollider.enabled));
        Run("wait 3.1");
        Assert.Equal((true, false), (Ship.shipCollider.enabled, Ship.supperModeObject.activeSelf));
        Assert.InRange(Game.gameSpeed, 4.5f, 5);
    }

    [Fact]
    public void WindSkewsSideSpeedsUntilLeft()
    {
        Play(4);
        GameObject wind = Put(A.wind);
        // Inside the wind one side speed is 8.06 and the other 4.94. Moved away to z 20, both
        // return to 5, and setting revers swaps the two values.
        Sides(8.06f, 4.94f);
        wind.transform.position = new Vector3(0, 0, 20);
        Run("wait 0.1");
        Sides(5, 5);
        wind.GetComponent<wideBlock>().revers = true;
        wind.transform.position = Vector3.zero;
        Run("wait 0.1");
        Sides(4.94f, 8.06f);
    }

    static void Sides(float _left, float _right)
    {
        Assert.Equal(_left, Game.speedL, 3);
        Assert.Equal(_right, Game.speedR, 3);
    }

    [Fact]
    public void EveryTenBlocksAddComplexityAndEveryTwentyTopSpeed()
    {
        Play();
        for (int i = 1; i <= 20; i++)
        {
            Game.OneBlockIsDestroy();
            // Integer division gives the expected complexity: 0 before the tenth block, 1 from the
            // tenth, 2 at the twentieth. The top speed rises from 8 to 9 only at the twentieth
            // block.
            Assert.Equal((i / 10, i < 20 ? 8 : 9), ((int)Game.complexity, (int)Game.maxGameSpeed));
        }
    }

    [Fact]
    public void BestDistanceIsKeptOnlyWhenHigher()
    {
        Play();
        // Runs of 3, 2 and 3 blocks: only the first beats the saved best. The best therefore stays
        // 3, and splitting on PostScore gives two pieces, meaning exactly one post.
        foreach (int distance in new[] { 3, 2, 3 })
        {
            Run("click UIController.ReloadGameButton");
            for (int i = 0; i < distance; i++)
            {
                Game.OneBlockIsDestroy();
            }
            Game.GameOver();
        }
        Assert.Equal(3, UserController.User.highScoreDistance);
        Assert.Equal(2, output.ToString().Split("PostScore").Length);
    }
}
