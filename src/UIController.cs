/*
 * Runs the menu, game, pause and shop panels as a state machine kept in GameController.state, and
 * passes button presses on to the game, user, sound, scene and purchase code. Every panel change
 * goes through CloseCurentUI, which animates the current panel out, stores the new state and
 * animates the new one in. Game-over and start-game events open the pause panel and hide or show
 * its continue button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIController : MonoBehaviour
{
    public float animUITimeOpen;
    public float animUITimeClose;
    public Ease animTypeOpen;
    public Ease animTypeClose;
    public Ease animTypePopapOpen;
    public Ease animTypePopapClose;

    public GameObject continueButton;
    public GameObject coverImage;
    public GameObject isBlow;
    public GameObject settingsPanel;
    
    [Space(10)]
    [Header("Sound/Music")]
    public Image musicImage;
    public Image soundImage;
    
    [Space(10)]
    public GameObject pauseUICenter;
    [Space(1)]
    public Text lifeCounter;
    public Text DistanceCounter;
    public Text CoinCounter;
    public Text coinTextMenu;
    public Text distanceTextMenu;
    public Text coinTextPause;
    public Text distanceTextPause;
    public Text coinTextShop;

    public GameObject menuUI;
    public GameObject shopUI;
    public GameObject gameUI;
    public GameObject pauseUI;

    private static UIController s;

    public static UIController Self => s;

    /// <summary>
    /// A duplicate only logs an error but still runs DOTween.Init, which turns on recycling and
    /// safe mode and logs only errors.
    /// </summary>
    private void Awake()
    {
        if (s != null)
        {
            Debug.LogError("UIController is singleton");
        }
        else
        {
            s = this;
        }
        DG.Tweening.DOTween.Init(true, true, LogBehaviour.ErrorsOnly);
    }

    /// <summary>
    /// Runs on every panel change, so all three screens show the saved coin count and best
    /// distance.
    /// </summary>
    public void UpdateMenuRecordsText()
    {
        coinTextMenu.text = UserController.User.CoinsCount.ToString();
        distanceTextMenu.text = UserController.User.highScoreDistance.ToString();
        coinTextPause.text = UserController.User.CoinsCount.ToString();
        distanceTextPause.text = UserController.User.highScoreDistance.ToString();
        coinTextShop.text = UserController.User.CoinsCount.ToString();
    }

    /// <summary>
    /// Game over both opens the pause panel and hides its continue button; starting a game shows it
    /// again.
    /// </summary>
    private void OnEnable()
    {
        GameController.OnGameOver += GoToPause;
        GameController.OnGameOver += DisableContinueButton;
        GameController.OnStartGame += EnableContinueButton;
    }

    private void OnDisable()
    {
        GameController.OnGameOver -= GoToPause;
        GameController.OnGameOver -= DisableContinueButton;
        GameController.OnStartGame -= EnableContinueButton;
    }

    private void DisableContinueButton()
    {
        continueButton.SetActive(false);
    }

    private void EnableContinueButton()
    {
        continueButton.SetActive(true);
    }

    /// <summary>
    /// After the transition, the panels are set directly, so only the menu is visible whatever the
    /// transition left active.
    /// </summary>
    void Start()
    {
        CloseCurentUI(gameStrings.STATE_BEFORE_MENU);
        menuUI.SetActive(true);
        gameUI.SetActive(false);
        shopUI.SetActive(false);
        pauseUI.SetActive(false);
        settingsPanel.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// The first switch reads the old state, and only then is the new state stored and opened. From
    /// STATE_MENU, GoToShop plays GoToMenu(false), sets STATE_SHOP, then opens shopUI. STATE_GAME
    /// and STATE_MENU have no opening case; the cover image is never turned off here.
    /// </summary>
    void CloseCurentUI(string _newxtState)
    {
        coverImage.SetActive(true);
        UpdateMenuRecordsText();
        switch (GameController.Self.state)
        {
            case gameStrings.STATE_BEFORE_GAME:
                break;
            case gameStrings.STATE_GAME:
                UIAnimation.instance.GoToGame(false);
                break;
            case gameStrings.STATE_BEFORE_MENU:
                break;
            case gameStrings.STATE_MENU:
                UIAnimation.instance.GoToMenu(false);
                break;
            case gameStrings.STATE_PAUSE:
                UIAnimation.instance.GoToPause(false);
                break;
            case gameStrings.STATE_SHOP:
                UIAnimation.instance.GoToShop(false);
                break;
        }
        
        GameController.Self.state = _newxtState;
        switch (GameController.Self.state)
        {
            case gameStrings.STATE_BEFORE_GAME:
                gameUI.SetActive(true);
                UIAnimation.instance.GoToGame(true);
                break;
            case gameStrings.STATE_BEFORE_MENU:
                menuUI.SetActive(true);
                UIAnimation.instance.GoToMenu(true);
                break;
            case gameStrings.STATE_PAUSE:
                pauseUI.SetActive(true);
                UIAnimation.instance.GoToPause(true);
                break;
            case gameStrings.STATE_SHOP:
                shopUI.SetActive(true);
                UIAnimation.instance.GoToShop(true);
                break;
        }
    }

    void CloseUIanim()
    {
    }

  


    /// <summary>
    /// Clears both steering flags so the ship stops turning before moveCamera is set.
    /// </summary>
    public void GoToMenu()
    {
        CloseCurentUI(gameStrings.STATE_BEFORE_MENU);
        GameController.Self.moveLeft = false;
        GameController.Self.moveRight = false;
        GameController.Self.moveCamera = true;
    }

    /// <summary>
    /// Refreshes the buy buttons first, so owned ships are already hidden when the shop opens.
    /// </summary>
    public void GoToShop()
    {
        Debug.Log("Shop button");
        UpdateShipsList();
        CloseCurentUI(gameStrings.STATE_SHOP);
    }

    public void GoToGame()
    {
        CloseCurentUI(gameStrings.STATE_BEFORE_GAME);
        //передвингаю камеру в игровую позицию
        GameController.Self.moveCamera = true;
    }

    public void GoToPause()
    {
        CloseCurentUI(gameStrings.STATE_PAUSE);
    }





    /// <summary>
    /// Switches to the game panel, clears the old blocks, and only then starts a new run.
    /// </summary>
    public void ReloadGameButton()
    {
        GoToGame();
        GameController.Self.DestroyOldBlocks();
        GameController.Self.StartGame();
    }

    public void PauseGame()
    {
        GameController.Self.PauseGame();
    }







    public void LoadGameScene()
    {
        SceneController.Self.LoadGameScene();
    }

    public void LoadPortScene()
    {
        SceneController.Self.LoadPortScene();
    }



    public void GoToFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/SyreLia");
    }

    /// <summary>
    /// Refreshes the sound and music buttons before the settings panel animates open or closed.
    /// </summary>
    public void MenuSettingsOpen(bool _open)
    {
        UserController.ChackSoundMusicButtons();
        UIAnimation.instance.GoToSettings(_open);
    }




    public void SetShipNumber(int _num)
    {
        UserController.CallShipNumberUpdate(_num);
        GameController.Self.SetNewShip();

    }





    /// <summary>
    /// _num counts from 1, while shipPrice and buyMeButtons index from 0. Without network
    /// reachability or enough coins nothing happens. Example: _num 2, shipPrice[1] of 500 and 700
    /// coins passes -500, marks ship 2 owned, selects it, hides button 1 and syncs.
    /// </summary>
    public void BuyThisShip(int _num)//корабль, цена 
    {
        if (!InternetAccess())
            return;
        int shipPrice = AssetsCantroller.Self.shipPrice[_num - 1];

        if (UserController.User.CoinsCount >= shipPrice)
        {

            UserController.CallCoinsCountUpdate(shipPrice * -1);
            UserController.BuyNewShip(_num);
            UserController.CallShipNumberUpdate(_num);
            GameController.Self.SetNewShip();
            AssetsCantroller.Self.buyMeButtons[_num - 1].SetActive(false);
            GameController.Self.SynchronizationWithCloudData();
        }

    }

    /// <summary>
    /// Checks only whether a carrier or local network route exists, not whether a server answers.
    /// </summary>
    public bool InternetAccess()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;

    }

    /// <summary>
    /// Button i and myShips[i] share an index, so myShips needs an entry for every button; buttons
    /// are only hidden here, never shown again.
    /// </summary>
    public void UpdateShipsList()
    {
        for (int i = 0; i < AssetsCantroller.Self.buyMeButtons.Count; i++)
        {
            if (UserController.User.myShips[i])
            {
                AssetsCantroller.Self.buyMeButtons[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Overlapping calls each start their own half-second timer, and the first one to finish hides
    /// the effect.
    /// </summary>
    public void BlowAnimEnable()
    {
        isBlow.SetActive(true);
        StartCoroutine(WaitAndDisableBlowAnim());
    }
    IEnumerator WaitAndDisableBlowAnim()
    {
        yield return new WaitForSeconds(0.5f);
        isBlow.SetActive(false);
    }


    /// <summary>
    /// Flips the stored flag, then SeaSound reads it again, pausing or playing the sea loop.
    /// </summary>
    public void SoundSwich()
    {
        UserController.SoundSwich();
        SoundController.Self.SeaSound();
    }
    public void MusicSwich()
    {
        UserController.MusicSwich();
        SoundController.Self.GameMusic();
    }
    
    /// <summary>
    /// Each pack button sends its own product id to BuyConsumable.
    /// </summary>
    public void BuySmallPack()
    {
        PurchaseController.PurchaseControllerInstance.BuyConsumable("small_coins_pack");
    }
    
    public void BuyMediumPack()
    {
        PurchaseController.PurchaseControllerInstance.BuyConsumable("medium_coins_pack");

    }
    
    public void BuyLargePack()
    {
        PurchaseController.PurchaseControllerInstance.BuyConsumable("large_coins_pack");

    }

    public void ShowLeadreBoard()
    {
        Services.ShowLeaderboard();
    }
    
}
