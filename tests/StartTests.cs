/*
 * Checks the intro scene, the first-launch story, the saved records shown on the menu, the page
 * links, scene switching, decorations and the pause animation. Each check loads a scene through
 * the host, advances time with wait commands, then reads objects found in the scene. Objects
 * expected to be gone are compared with == null, because Unity's overloaded equality reports
 * destroyed objects as null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void IntroPulsesAndLoadsTheGameSceneAfterOneAndAHalfSeconds()
    {
        SceneManager.LoadScene(0);
        Run("wait 0.6");
        IntroScript intro = Find<IntroScript>();
        // At 0.6 s the loading text shows two dots and the loading image is mid-pulse, with alpha
        // between 0.3 and 0.9.
        Assert.Equal("..", intro.loadingText.text);
        Assert.InRange(intro.loading.color.a, 0.3f, 0.9f);
        Assert.Null(Find<GameController>());
        // By 1.6 s the game scene has loaded and the intro object is destroyed.
        Run("wait 1");
        Assert.NotNull(Find<GameController>());
        Assert.True(intro == null);
    }

    [Fact]
    public void StoryPlaysOnTheFirstLaunchOnlyAndTheButtonReplaysIt()
    {
        Launch();
        StoryAnimation story = Find<StoryAnimation>();
        // The story plays on the first launch: the first image has already faded while the second
        // is still opaque.
        Assert.True(story.images[0].color.a < 0.1f);
        Assert.Equal(1f, story.images[1].color.a);
        Run("wait 7");
        Assert.True(story.images.All(i => i.color.a < 0.1f));
        Assert.False(story.stroryButton.activeSelf);

        // A second launch does not play the story: its images stay opaque until the button
        // restarts it.
        Launch();
        story = Find<StoryAnimation>();
        Run("wait 3");
        Assert.True(story.images.All(i => i.color.a == 1f));
        Run("click StoryAnimation.StartStoryAnimation", "wait 1");
        Assert.True(story.stroryButton.activeSelf);
        Assert.True(story.images[0].color.a < 0.1f);
    }

    [Fact]
    public void MenuShowsTheSavedRecordsWhileTheRiverScrolls()
    {
        // myShips is given eight entries so the stored record reads back with a full ownership
        // array.
        PlayerPrefs.SetString("userData", JsonUtility.ToJson(new UserData { CoinsCount = 70, highScoreDistance = 12, myShips = new bool[8] }));
        Launch();
        UIController ui = UIController.Self;
        Assert.Equal("stateMenu", Game.state);
        Assert.True(ui.menuUI.activeSelf);
        Assert.False(ui.coverImage.activeSelf);
        Assert.Equal("70", ui.coinTextMenu.text);
        Assert.Equal("12", ui.distanceTextMenu.text);
        Transform block = Find<RiverController>().riverBlocks.transform.GetChild(0);
        float z = block.position.z;
        Run("wait 1");
        // In the menu the river scrolls toward the camera at 1.5 units per second.
        Assert.Equal(z - 1.5f, block.position.z, 1);
        Assert.Equal(Game.cameraMenuPoint.position, Camera.main.transform.position);
        // The kraken waits at z -18 while the menu is shown.
        Assert.Equal(new Vector3(0, 0, -18), Find<PlayerController>().kraken.transform.position);
    }

    [Fact]
    public void FacebookButtonsOpenThePages()
    {
        Launch();
        // Each of the two buttons logs the page link it opens.
        Run("click UIController.GoToFacebookPage", "click MenuUIController.GoToFacebookPage");
        Assert.Contains("[open url] https://www.facebook.com/SyreLia", output.ToString());
        Assert.Contains("[open url] https://web.facebook.com/ExampleGamePage", output.ToString());
    }

    [Fact]
    public void SceneSwitchPointsTheSingletonsAtTheNewScene()
    {
        Launch();
        GameController oldGame = Game;
        UIController oldUi = UIController.Self;
        // After the game scene loads, the old controller is destroyed and each singleton points at
        // the object in the new scene.
        Run("click UIController.LoadGameScene", "wait 0.1");
        Assert.True(oldGame == null);
        Assert.NotNull(Game);
        Assert.Same(Find<UIController>(), UIController.Self);
        Assert.Same(Find<UIAnimation>(), UIAnimation.instance);
        Assert.Same(Find<SoundController>(), SoundController.Self);
        Run("wait 1.5", "click UIController.ReloadGameButton", "wait 1");
        Assert.Equal("stateGame", Game.state);

        // LoadPortScene returns to the intro scene, leaving no game controller.
        Run("click UIController.LoadPortScene", "wait 0.1");
        Assert.True(GameController.Self == null);
        Assert.NotNull(Find<IntroScript>());
    }

    [Fact]
    public void DecorationsSpinDriftAndTheTowerFiresFourBullets()
    {
        Launch();
        AssetsCantroller assets = AssetsCantroller.Self;
        // The items are placed at x 9, away from the ship's lane, so nothing hits them during the
        // half second.
        GameObject coin = Object.Instantiate(assets.coins[0], new Vector3(9, 0, 40), Quaternion.identity);
        GameObject cloud = Object.Instantiate(assets.clouds[0], new Vector3(9, 0, 40), Quaternion.identity);
        ShooyingTower tower = Object.Instantiate(assets.shootingTower, new Vector3(9, 0, 40), Quaternion.identity).GetComponent<ShooyingTower>();
        tower.topPart.transform.localRotation = Quaternion.Euler(0, 0, 45);
        Run("wait 0.5");
        Assert.NotEqual(Quaternion.identity.eulerAngles, coin.transform.eulerAngles);
        Assert.True(cloud.transform.position.z < 40);
        // Four distinct bullets, each parented to bulletsTransform, each at its own local position
        // and each below y 0.
        Assert.Equal(4, tower.bulletsList.Distinct().Count());
        Assert.All(tower.bulletsList, b => Assert.Same(tower.bulletsTransform.transform, b.transform.parent));
        Assert.Equal(4, tower.bulletsList.Select(b => b.transform.localPosition.ToString()).Distinct().Count());
        Assert.All(tower.bulletsList, b => Assert.True(b.transform.localPosition.y < 0));
        // The top part is turned 45 degrees, so each bullet flies on a diagonal.
        Assert.All(tower.bulletsList, b => Assert.True(System.Math.Abs(System.Math.Abs(b.transform.localPosition.x) - System.Math.Abs(b.transform.localPosition.z)) < 0.1f));
    }

    [Fact]
    public void PauseAnimationTestOpensAndClosesThePausePanel()
    {
        Launch();
        // UIAnimation.Test toggles the pause panel: the first call opens it and the second closes
        // it, each after 1.3 s.
        Run("click UIAnimation.Test", "wait 1.3");
        Assert.True(UIController.Self.pauseUI.activeSelf);
        Run("click UIAnimation.Test", "wait 1.3");
        Assert.False(UIController.Self.pauseUI.activeSelf);
    }
}
