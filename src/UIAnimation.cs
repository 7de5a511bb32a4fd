/*
 * Slides menu, shop, game HUD, pause and settings elements in and out with DOTween sequences. Each
 * GoTo method sets onAnimation, shows UIController.Self.coverImage and builds a new Sequence into
 * seq. It then snaps each element to its start position and inserts tweens toward the target. A
 * completion callback clears onAnimation and hides the cover again, and for shop, pause and
 * settings it also shows or hides that screen's root object. Awake keeps one instance in the
 * static field, and Start records the shop flag positions that GoToShop relies on.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UIAnimation : MonoBehaviour
{
    /// <summary>
    /// Singleton set by Awake; Test reaches the animations through it rather than through this.
    /// </summary>
    public static UIAnimation instance;
    /// <summary>
    /// True from the start of any GoTo call until that call's completion callback runs.
    /// </summary>
    public bool onAnimation;
    /// <summary>
    /// Base time in seconds that every tween length and delay is scaled from; with 1, closing
    /// tweens mostly take one third of a second.
    /// </summary>
    public float animDuration = 1f;
    /// <summary>
    /// Used for tweens that bring elements into view; endEase is used for most tweens that move
    /// them away.
    /// </summary>
    public Ease startEase;
    public Ease endEase;
    /// <summary>
    /// Filled in Start in the same order as shopFlags, so index i is the resting position of
    /// shopFlags[i].
    /// </summary>
    private List<Vector2> shopFlagInitialPositions;

    [Header("Menu")]
    public RectTransform menuPage1;
    public RectTransform menuPage2;
    public RectTransform menuPage3;
    [Space(10)]
    public RectTransform facebookButton;
    public RectTransform servicesButton;
    public RectTransform settingsButton;
    public RectTransform shopButton;
    [Space(10)]
    public RectTransform menuDistance;
    public RectTransform menuCoins;
    [Space(10)]
    public RectTransform dalyChallenge;
    [Header("Shop")]
    [Space(15)]
    public RectTransform shopCoins;
    [Space(10)]
    public List<RectTransform> shopFlags;
    public RectTransform shopPage1;
    public RectTransform shopPage2;
    public RectTransform shipShop;
    public RectTransform coinShop;
    public RectTransform shipFlag;
    public RectTransform coinFlag;
    [Space(10)]
    [Header("Game")]
    public RectTransform gameDistance;
    public RectTransform gameCoins;
    [Space(10)]
    public RectTransform lifeCount;
    [Space(10)]
    [Header("Pause")]
    public RectTransform pausePanel;
    public RectTransform pauseSettingsFlag;
    public RectTransform pauseHomeFlag;
    public RectTransform pauseReloadFlag;
    [Space(10)]
    [Header("Pause")]
    public RectTransform settingsPanel;
    public RectTransform settingsSoundFlag;
    public RectTransform settingsHomeFlag;
    public RectTransform settingsMusicFlag;

    /// <summary>
    /// Sequence from the most recent GoTo call; each call assigns a new one.
    /// </summary>
    private Sequence seq; 
    /// <summary>
    /// Flipped by Test so successive calls alternate between opening and closing the pause screen.
    /// </summary>
    public bool startTest;
    /// <summary>
    /// True while the ship shop is the shown page; set in Start and flipped by each GoToShopToggle.
    /// </summary>
    bool isShipShop;
    /// <summary>
    /// The first instance becomes the singleton; any later one destroys only this component,
    /// leaving its GameObject in place.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Works on the singleton even when invoked on another object: the first call opens pause, the
    /// next closes it.
    /// </summary>
    public void Test()
    {
        instance.startTest = !instance.startTest;
        instance.GoToPause(instance.startTest);
    }

    /// <summary>
    /// Must run before the first GoToShop, which reads shopFlagInitialPositions at each shopFlags
    /// index.
    /// </summary>
    void Start()
    {
        isShipShop = true;
        shopFlagInitialPositions = new List<Vector2>();
        for (int i = 0; i < shopFlags.Count; i++)
        {
            shopFlagInitialPositions.Add(shopFlags[i].anchoredPosition);
        }
    }

    #region Menu
    /// <summary>
    /// With start true, elements jump to off-screen offsets and slide into place; with false, they
    /// slide from their resting spots back out.
    /// </summary>
    public void GoToMenu(bool start)
    {
        onAnimation = true;
        UIController.Self.coverImage.SetActive(true);

        seq = DOTween.Sequence();
        if (start)
        {
            menuDistance.anchoredPosition = new Vector2(-170, 200);
            menuCoins.anchoredPosition = new Vector2(-170, 200);
            seq.Insert(0, menuDistance.DOAnchorPos(new Vector2(-170, 50), animDuration).SetEase(startEase));
            seq.Insert(0, menuCoins.DOAnchorPos(new Vector2(-170, -40), animDuration).SetEase(startEase));

            // Pages begin 675 below and arrive one after another: page1 in 1×, page2 in 1.2× and
            // page3 in 1.4× animDuration.
            menuPage1.anchoredPosition = new Vector2(0, -675);
            menuPage2.anchoredPosition = new Vector2(0, -675);
            menuPage3.anchoredPosition = new Vector2(0, -675);
            seq.Insert(0, menuPage1.DOAnchorPos(Vector2.zero, animDuration).SetEase(startEase));
            seq.Insert(0, menuPage2.DOAnchorPos(Vector2.zero, animDuration * 1.2f).SetEase(startEase));
            seq.Insert(0, menuPage3.DOAnchorPos(Vector2.zero, animDuration * 1.4f).SetEase(startEase));

            // Each button starts 200 units below its spot and rises in 0.15× animDuration; delays
            // of 0.75, 0.85, 0.95 and 1.05 stagger them, so with 1 second the shop button lands at
            // 1.2 s.
            facebookButton.anchoredPosition = new Vector2(-245f, 425) - Vector2.up * 200f;
            servicesButton.anchoredPosition = new Vector2(-80f, 410) - Vector2.up * 200f;
            settingsButton.anchoredPosition = new Vector2(80f, 390) - Vector2.up * 200f;
            shopButton.anchoredPosition = new Vector2(245f, 375f) - Vector2.up * 200f;
            seq.Insert(animDuration * 0.75f, facebookButton.DOAnchorPos(new Vector2(-245f, 425), animDuration*0.15f).SetEase(startEase));
            seq.Insert(animDuration * 0.85f, servicesButton.DOAnchorPos(new Vector2(-80f, 410), animDuration * 0.15f).SetEase(startEase));
            seq.Insert(animDuration * 0.95f, settingsButton.DOAnchorPos(new Vector2(80f, 390), animDuration * 0.15f).SetEase(startEase));
            seq.Insert(animDuration * 1.05f, shopButton.DOAnchorPos(new Vector2(245f, 375), animDuration * 0.15f).SetEase(startEase));

            // The daily challenge starts 200 above its spot and drops in over the full duration.
            dalyChallenge.anchoredPosition = new Vector2(100, -100) + Vector2.up * 200;
            seq.Insert(0, dalyChallenge.DOAnchorPos(new Vector2(100, -100), animDuration).SetEase(startEase));
        }
        else
        {
            menuDistance.anchoredPosition = new Vector2(-170, 50);
            menuCoins.anchoredPosition = new Vector2(-170, -40);
            // These two tweens are started directly, not inserted into seq, so they run alongside
            // it and do not affect when OnComplete fires.
            menuDistance.DOAnchorPos(new Vector2(-170, 200), animDuration / 3).SetEase(endEase);
            menuCoins.DOAnchorPos(new Vector2(-170, 200), animDuration / 3).SetEase(endEase);

            menuPage1.anchoredPosition = Vector2.zero;
            menuPage2.anchoredPosition = Vector2.zero;
            menuPage3.anchoredPosition = Vector2.zero;
            // Closing reverses the stagger: page3 is fastest at 1/3 animDuration and page1 slowest
            // at 1.4/3, about 0.47 s with a 1 s duration.
            seq.Insert(0, menuPage1.DOAnchorPos(new Vector2(0, -675), animDuration/3 * 1.4f).SetEase(endEase));
            seq.Insert(0, menuPage2.DOAnchorPos(new Vector2(0, -675), animDuration/3 * 1.2f).SetEase(endEase));
            seq.Insert(0, menuPage3.DOAnchorPos(new Vector2(0, -675), animDuration/3 * 1.0f).SetEase(endEase));

            dalyChallenge.anchoredPosition = new Vector2(100, -100);
            seq.Insert(0, dalyChallenge.DOAnchorPos(new Vector2(100, -100) + Vector2.up * 200, animDuration / 3).SetEase(endEase));
        }
        // Runs after the longest tween in seq, which is page3's 1.4× on opening and page1's 1.4/3×
        // on closing.
        seq.OnComplete(() =>
        {
            onAnimation = false;
            UIController.Self.coverImage.SetActive(false);
        });
    }
    #endregion

    #region Shop
    /// <summary>
    /// Opening raises shopCoins and both pages from below, then pops each flag up in turn; closing
    /// slides the coins up and the pages down to -800.
    /// </summary>
    public void GoToShop(bool start)
    {
        onAnimation = true;
        UIController.Self.coverImage.SetActive(true);

        seq = DOTween.Sequence();
        if (start)
        {
            shopCoins.anchoredPosition = new Vector2(-170, 200);
            seq.Insert(0, shopCoins.DOAnchorPos(new Vector2(-170, 50), animDuration).SetEase(startEase));

            shopPage1.anchoredPosition = new Vector2(0, -800);
            shopPage2.anchoredPosition = new Vector2(0, -800);
            seq.Insert(0, shopPage1.DOAnchorPos(Vector2.zero, animDuration).SetEase(startEase));
            seq.Insert(0, shopPage2.DOAnchorPos(Vector2.zero, animDuration * 1.2f).SetEase(startEase));

            // Flag i starts 200 below its recorded spot and rises at animDuration × (0.6 + 0.1i),
            // so with 1 s flag 2 starts at 0.8 s and lands at 0.95 s.
            for (int i = 0; i < shopFlags.Count; i++)
            {
                shopFlags[i].anchoredPosition = shopFlagInitialPositions[i] - Vector2.up * 200f;
                seq.Insert(animDuration * (0.6f + 0.1f * i), shopFlags[i].DOAnchorPos(shopFlagInitialPositions[i], animDuration * 0.15f).SetEase(startEase));
            }
        }
        else
        {
            shopCoins.anchoredPosition = new Vector2(-170, 50);
            seq.Insert(0, shopCoins.DOAnchorPos(new Vector2(-170, 200), animDuration/3).SetEase(endEase));

            shopPage1.anchoredPosition = Vector2.zero;
            shopPage2.anchoredPosition = Vector2.zero;
            seq.Insert(0, shopPage1.DOAnchorPos(new Vector2(0, -800), animDuration/3 * 1.2f).SetEase(endEase));
            seq.Insert(0, shopPage2.DOAnchorPos(new Vector2(0, -800), animDuration/3 * 1.0f).SetEase(endEase));
        }
        // Fires at a fixed twice animDuration, which also stretches the sequence to that length;
        // shopUI is set to match start only here, so on closing the shop stays active while it
        // slides away.
        seq.InsertCallback(animDuration * 2, () =>
        {
            UIController.Self.shopUI.SetActive(start);
            onAnimation = false;
            UIController.Self.coverImage.SetActive(false);
        });
    }

    /// <summary>
    /// Swaps the visible shop page: the shown page's flag lowers to 625 in a third of the duration,
    /// the other flag rises to 670, and the shown page slides down to -650.
    /// </summary>
    public void GoToShopToggle()
    {
        onAnimation = true;
        UIController.Self.coverImage.SetActive(true);

        seq = DOTween.Sequence();

        if (isShipShop)
        {
            seq.Insert(0, shipFlag.DOAnchorPosY(625, animDuration/3).SetEase(endEase));
            seq.Insert(0, coinFlag.DOAnchorPosY(670, animDuration).SetEase(startEase));
            seq.Insert(0, shipShop.DOAnchorPosY(-650, animDuration).SetEase(endEase).OnComplete(() => 
                    { 
                        // Once off screen, the page moves to sibling index 0, so it draws behind
                        // its siblings, and returns to the origin, leaving the other page showing.
                        shipShop.SetSiblingIndex(0);
                        shipShop.anchoredPosition = Vector2.zero;
                    }));
        }
        else
        {
            seq.Insert(0, coinFlag.DOAnchorPosY(625, animDuration / 3).SetEase(endEase));
            seq.Insert(0, shipFlag.DOAnchorPosY(670, animDuration).SetEase(startEase));
            seq.Insert(0, coinShop.DOAnchorPosY(-650, animDuration).SetEase(endEase).OnComplete(() =>
                    {
                        coinShop.SetSiblingIndex(0);
                        coinShop.anchoredPosition = Vector2.zero;
                    }));
        }
        // Flipped at call time, before the tweens play, so isShipShop already names the page being
        // revealed.
        isShipShop = !isShipShop;
        // The cover is released at 1.2× animDuration, after the full-length tweens end.
        seq.InsertCallback(animDuration * 1.2f, () =>
        {
            onAnimation = false;
            UIController.Self.coverImage.SetActive(false);
        });
    }
    #endregion

    #region Game
    /// <summary>
    /// Opening drops the distance and coin counters from y 200 and the life counter from 300 above
    /// its spot; closing sends them back in a third of the time.
    /// </summary>
    public void GoToGame(bool start)
    {
        onAnimation = true;
        UIController.Self.coverImage.SetActive(true);

        seq = DOTween.Sequence();
        if (start)
        {
            gameDistance.anchoredPosition = new Vector2(-170, 200);
            gameCoins.anchoredPosition = new Vector2(-170, 200);
            seq.Insert(0, gameDistance.DOAnchorPos(new Vector2(-170, 50), animDuration).SetEase(startEase));
            seq.Insert(0, gameCoins.DOAnchorPos(new Vector2(-170, -40), animDuration).SetEase(startEase));

            lifeCount.anchoredPosition = new Vector2(100, -100) + Vector2.up * 300;
            seq.Insert(0, lifeCount.DOAnchorPos(new Vector2(100, -100), animDuration).SetEase(startEase));
        }
        else
        {
            gameDistance.anchoredPosition = new Vector2(-170, 50);
            gameCoins.anchoredPosition = new Vector2(-170, -40);
            seq.Insert(0, gameDistance.DOAnchorPos(new Vector2(-170, 200), animDuration / 3).SetEase(endEase));
            seq.Insert(0, gameCoins.DOAnchorPos(new Vector2(-170, 200), animDuration / 3).SetEase(endEase));

            lifeCount.anchoredPosition = new Vector2(100, -100);
            seq.Insert(0, lifeCount.DOAnchorPos(new Vector2(100, -100) + Vector2.up * 300, animDuration / 3).SetEase(endEase));
        }
        // Fixed at 1.2× animDuration, which is past the longest tween in either branch.
        seq.InsertCallback(animDuration * 1.2f, () =>
        {
            onAnimation = false;
            UIController.Self.coverImage.SetActive(false);
        });
    }
    #endregion

    #region Pause
    /// <summary>
    /// Opening drops the panel from y 1400 to the centre, then raises three flags one after
    /// another; closing only lifts the panel back to 1400 over animDuration / 1.5.
    /// </summary>
    public void GoToPause(bool start)
    {
        onAnimation = true;
        UIController.Self.coverImage.SetActive(true);

        seq = DOTween.Sequence();
        if (start)
        {
            pausePanel.anchoredPosition = new Vector2(0, 1400);
            seq.Insert(0, pausePanel.DOAnchorPos(Vector2.zero, animDuration).SetEase(startEase));

            // Flags start 350 below their spots; only y is tweened, so the x set here is final.
            pauseSettingsFlag.anchoredPosition = new Vector2(-155, -75f) - Vector2.up * 350;
            pauseHomeFlag.anchoredPosition = new Vector2(0, -40f) - Vector2.up * 350;
            pauseReloadFlag.anchoredPosition = new Vector2(155, -15) - Vector2.up * 350;
            seq.Insert(animDuration * 0.65f, pauseSettingsFlag.DOAnchorPosY(-75, animDuration * 0.15f).SetEase(startEase));
            seq.Insert(animDuration * 0.75f, pauseHomeFlag.DOAnchorPosY(-40, animDuration * 0.15f).SetEase(startEase));
            seq.Insert(animDuration * 0.85f, pauseReloadFlag.DOAnchorPosY(-15, animDuration * 0.15f).SetEase(startEase));

        }
        else
        {
            pausePanel.anchoredPosition = Vector2.zero;
            seq.Insert(0, pausePanel.DOAnchorPos(new Vector2(0, 1400), animDuration/1.5f).SetEase(endEase));
        }
        // pauseUI is switched to match start only here, so on closing the pause screen stays
        // active until the panel has left.
        seq.InsertCallback(animDuration * 1.2f, () =>
        {
            UIController.Self.pauseUI.SetActive(start);
            onAnimation = false;
            UIController.Self.coverImage.SetActive(false);
        });
    }
    #endregion

    #region Settings
    /// <summary>
    /// Mirrors GoToPause, but the panel enters from y -1400 below and leaves downward.
    /// </summary>
    public void GoToSettings(bool start)
    {
        onAnimation = true;
        UIController.Self.coverImage.SetActive(true);

        seq = DOTween.Sequence();
        if (start)
        {
            // Activated before sliding so the panel is visible while it moves in; closing
            // deactivates it only in the final callback.
            UIController.Self.settingsPanel.SetActive(true);
            settingsPanel.anchoredPosition = new Vector2(0, -1400);
            seq.Insert(0, settingsPanel.DOAnchorPos(Vector2.zero, animDuration).SetEase(startEase));

            settingsSoundFlag.anchoredPosition = new Vector2(-155, -75f) - Vector2.up * 350;
            settingsHomeFlag.anchoredPosition = new Vector2(0, -40f) - Vector2.up * 350;
            settingsMusicFlag.anchoredPosition = new Vector2(155, -15) - Vector2.up * 350;
            seq.Insert(animDuration * 0.65f, settingsSoundFlag.DOAnchorPosY(-75, animDuration * 0.15f).SetEase(startEase));
            seq.Insert(animDuration * 0.75f, settingsHomeFlag.DOAnchorPosY(-40, animDuration * 0.15f).SetEase(startEase));
            seq.Insert(animDuration * 0.85f, settingsMusicFlag.DOAnchorPosY(-15, animDuration * 0.15f).SetEase(startEase));

        }
        else
        {
            settingsPanel.anchoredPosition = Vector2.zero;
            seq.Insert(0, settingsPanel.DOAnchorPos(new Vector2(0, -1400), animDuration / 1.5f).SetEase(endEase));
        }
        seq.InsertCallback(animDuration * 1.2f, () =>
        {
            onAnimation = false;
            UIController.Self.coverImage.SetActive(false);
            UIController.Self.settingsPanel.SetActive(start);
        });
    }
    #endregion
}
