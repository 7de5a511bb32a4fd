// The host's part of Unity: the game's assets (blank placeholders) and its two scenes, built as the
// editor would load them, with the objects and field values that each script of src/ needs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Register is the only public entry. It hands the two build methods to Engine.AddScene by index
/// and name instead of calling them, so the scene objects are made by those methods, not by
/// Register itself.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registers the Resources assets and scene 0 (intro) and scene 1 ("game").
    /// </summary>
    public static void Register()
    {
        // Music and sea go in as bare clips. Coin, gull and life go in as prefabs carrying an
        // AudioSource and the Audio script, whose PlaySoundOnce destroys its object after the
        // clip's length.
        Engine.AddResource("Audio/gameMusic", Clip("gameMusic", 60));
        Engine.AddResource("Audio/sea", Clip("sea", 30));
        foreach (string name in new[] { "coin", "gull", "life" })
        {
            GameObject sound = Engine.Prefab(name, typeof(AudioSource), typeof(Audio));
            // A one-second clip, so a played one-shot stays in the scene for 60 frames of
            // Host.FRAME, and Host.Show lists it under one-shots until then.
            sound.GetComponent<AudioSource>().clip = Clip(name, 1);
            Engine.AddResource("Audio/" + name, sound);
        }
        // Index 0 is the scene that Host.Start loads first.
        Engine.AddScene(0, "intro", BuildIntro);
        Engine.AddScene(1, "game", BuildGame);
    }

    static AudioClip Clip(string _name, float _seconds)
    {
        // The sample count is seconds times the 44100 Hz rate in one channel, so the clip's length
        // comes back as _seconds: Clip("sea", 30) gives 1,323,000 samples and 30 seconds.
        return AudioClip.Create(_name, (int)(_seconds * 44100), 1, 44100, false);
    }

    static void BuildIntro()
    {
        IntroScript intro = new GameObject("Intro").AddComponent<IntroScript>();
        RectTransform canvas = Ui("Canvas", null);
        // Host.Show reads this text and this image's alpha while the intro is up.
        intro.loading = Ui("Loading", canvas).gameObject.AddComponent<Image>();
        intro.loadingText = Ui("LoadingText", canvas).gameObject.AddComponent<Text>();

        AdManager ads = new GameObject("AdManager").AddComponent<AdManager>();
        ads.bunnerID_Android = "banner-android";
        ads.interstitialID_Android = "interstitial-android";
        ads.bunnerID_IOS = "banner-ios";
        ads.interstitialID_IOS = "interstitial-ios";
    }

    #region Game scene
    static void BuildGame()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The tag is what lets Camera.main, which Host.Show prints, find this camera.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 8, -12);

        // GameController comes first: its Start loads the user that the other Starts read.
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.cameraMenuPoint = new GameObject("CameraMenuPoint").transform;
        // The menu point starts where the camera already stands, so the menu view needs no move at
        // start.
        game.cameraMenuPoint.position = camera.transform.position;
        game.cameraGamePoint = new GameObject("CameraGamePoint").transform;
        game.cameraGamePoint.position = new Vector3(0, 11, -10);

        // Its Awake makes it AssetsCantroller.Self. A second one would only log an error and leave
        // Self on the first.
        AssetsCantroller assets = new GameObject("AssetsCantroller").AddComponent<AssetsCantroller>();
        RectTransform canvas = Ui("Canvas", null);
        UIController ui = new GameObject("UIController").AddComponent<UIController>();
        UIAnimation anim = new GameObject("UIAnimation").AddComponent<UIAnimation>();
        BuildUi(canvas, game, ui, anim, assets);
        // This must run before the player is built below, which copies ships[0]. BuildUi has
        // already filled buyMeButtons on the same table.
        FillAssets(assets);

        SoundController sound = new GameObject("SoundController").AddComponent<SoundController>();
        // The AudioSource is added after parenting; Host.Show reports whether each of these two is
        // playing.
        sound.musicSea = Child("Sea", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.musicGame = Child("Music", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        new GameObject("SceneController").AddComponent<SceneController>();
        new GameObject("ShopController").AddComponent<ShopController>();
        new GameObject("PurchaseController").AddComponent<PurchaseController>();
        new GameObject("MenuUIController").AddComponent<MenuUIController>();

        RiverController river = new GameObject("RiverController").AddComponent<RiverController>();
        river.distanceBetweenBlocks = 25;
        river.riverBlocks = new GameObject("RiverBlocks");
        river.clouds = new GameObject("Clouds");

        // The Collider is part of the object from creation, so it exists before PlayerController
        // is added and can be taken as shipCollider.
        PlayerController player = new GameObject("Player", typeof(Collider)).AddComponent<PlayerController>();
        player.shipCollider = player.GetComponent<Collider>();
        player.shipCollider.size = new Vector3(1.5f, 2, 2);
        // The clone brings the prefab's "Model" child and its Animator, which
        // GetComponentInChildren then finds.
        player.myShip = Instantiate(assets.ships[0], player.transform);
        player.animPlayer = player.myShip.GetComponentInChildren<Animator>();
        player.kraken = new GameObject("Kraken", typeof(Animator));
        // The kraken starts 18 units behind the ship; Host.Show prints its z.
        player.kraken.transform.position = new Vector3(0, 0, -18);
        player.animKraken = player.kraken.GetComponent<Animator>();
        player.supperModeObject = Child("SupperMode", player.transform);
        player.supperModeParticle = Child("SupperModeParticle", player.transform);
        player.supperModeObject.SetActive(false);
        player.supperModeParticle.SetActive(false);

        StoryAnimation story = new GameObject("StoryAnimation").AddComponent<StoryAnimation>();
        story.animDuration = 2;
        story.stroryButton = Ui("StoryButton", canvas).gameObject;
        story.images = new Image[4];
        for (int i = 0; i < story.images.Length; i++)
        {
            story.images[i] = Ui("StoryImage" + i, story.stroryButton.transform).gameObject.AddComponent<Image>();
        }
        // The four images are made first, as children of the button, and then the whole button is
        // hidden, so Host.Show starts with "button hidden".
        story.stroryButton.SetActive(false);

        // With a null parent the object sits at the scene root, so the position is a world
        // position.
        Child("Windmill", null, typeof(RotateWindmill)).transform.position = new Vector3(-8, 0, 20);
        Rotate flag = Child("Flag", null, typeof(Rotate)).GetComponent<Rotate>();
        flag.transform.position = new Vector3(8, 0, 12);
        flag.axis = Vector3.up;
    }

    static void BuildUi(RectTransform _canvas, GameController _game, UIController _ui, UIAnimation _anim, AssetsCantroller _assets)
    {
        _ui.animUITimeOpen = 1;
        _ui.animUITimeClose = 0.3f;
        _anim.animDuration = 1;
        _anim.startEase = Ease.OutQuad;
        _anim.endEase = Ease.InQuad;

        RectTransform menu = Ui("MenuUI", _canvas);
        _ui.menuUI = menu.gameObject;
        _anim.menuPage1 = Ui("MenuPage1", menu);
        _anim.menuPage2 = Ui("MenuPage2", menu);
        _anim.menuPage3 = Ui("MenuPage3", menu);
        _anim.facebookButton = Ui("FacebookButton", menu);
        _anim.servicesButton = Ui("ServicesButton", menu);
        _anim.settingsButton = Ui("SettingsButton", menu);
        _anim.shopButton = Ui("ShopButton", menu);
        _anim.menuDistance = Ui("MenuDistance", menu);
        _ui.distanceTextMenu = Label("DistanceText", _anim.menuDistance);
        _anim.menuCoins = Ui("MenuCoins", menu);
        _ui.coinTextMenu = Label("CoinText", _anim.menuCoins);
        _anim.dalyChallenge = Ui("DalyChallenge", menu);

        RectTransform shop = Ui("ShopUI", _canvas);
        _ui.shopUI = shop.gameObject;
        _anim.shopCoins = Ui("ShopCoins", shop);
        _ui.coinTextShop = Label("CoinText", _anim.shopCoins);
        _anim.shopPage1 = Ui("ShopPage1", shop);
        _anim.shopPage2 = Ui("ShopPage2", shop);
        _anim.coinShop = Ui("CoinShop", _anim.shopPage2);
        _anim.shipShop = Ui("ShipShop", _anim.shopPage2);
        _assets.buyMeButtons = new List<GameObject>();
        // BuyShip1 to BuyShip8, one per ship. Host prints the 1-based index of each active one,
        // which matches the number in its name.
        for (int i = 1; i <= 8; i++)
        {
            _assets.buyMeButtons.Add(Ui("BuyShip" + i, _anim.shipShop).gameObject);
        }
        _anim.shipFlag = Ui("ShipFlag", shop);
        _anim.coinFlag = Ui("CoinFlag", shop);
        _anim.shopFlags = new List<RectTransform>();
        for (int i = 0; i < 4; i++)
        {
            RectTransform shopFlag = Ui("ShopFlag" + i, shop);
            // x = -240 + 160 * i, so the four flags sit at -240, -80, 80 and 240, all at y 600.
            shopFlag.anchoredPosition = new Vector2(-240 + 160 * i, 600);
            _anim.shopFlags.Add(shopFlag);
        }

        RectTransform hud = Ui("GameUI", _canvas);
        _ui.gameUI = hud.gameObject;
        _anim.gameDistance = Ui("GameDistance", hud);
        _ui.DistanceCounter = Label("DistanceCounter", _anim.gameDistance);
        _anim.gameCoins = Ui("GameCoins", hud);
        _ui.CoinCounter = Label("CoinCounter", _anim.gameCoins);
        _anim.lifeCount = Ui("LifeCount", hud);
        _ui.lifeCounter = Label("LifeCounter", _anim.lifeCount);
        _game.windPow = Ui("WindPow", hud).gameObject.AddComponent<Image>();
        _ui.isBlow = Ui("IsBlow", hud).gameObject;
        _game.touchPanelUI = Ui("TouchPanel", hud).gameObject;
        // Hidden at start; Host.Show lists it among the panels only once something activates it.
        _game.touchPanelUI.SetActive(false);

        RectTransform pause = Ui("PauseUI", _canvas);
        _ui.pauseUI = pause.gameObject;
        _anim.pausePanel = Ui("PausePanel", pause);
        // The same object as the animated pause panel, under a second name.
        _ui.pauseUICenter = _anim.pausePanel.gameObject;
        _ui.coinTextPause = Label("CoinText", _anim.pausePanel);
        _ui.distanceTextPause = Label("DistanceText", _anim.pausePanel);
        _ui.continueButton = Ui("ContinueButton", _anim.pausePanel).gameObject;
        _anim.pauseSettingsFlag = Ui("PauseSettingsFlag", pause);
        _anim.pauseHomeFlag = Ui("PauseHomeFlag", pause);
        _anim.pauseReloadFlag = Ui("PauseReloadFlag", pause);

        _anim.settingsPanel = Ui("SettingsPanel", _canvas);
        _ui.settingsPanel = _anim.settingsPanel.gameObject;
        _anim.settingsSoundFlag = Ui("SettingsSoundFlag", _anim.settingsPanel);
        // Host.Show reports these two images as "black" only when their color equals Color.black
        // exactly, and "white" otherwise.
        _ui.soundImage = _anim.settingsSoundFlag.gameObject.AddComponent<Image>();
        _anim.settingsHomeFlag = Ui("SettingsHomeFlag", _anim.settingsPanel);
        _anim.settingsMusicFlag = Ui("SettingsMusicFlag", _anim.settingsPanel);
        _ui.musicImage = _anim.settingsMusicFlag.gameObject.AddComponent<Image>();

        _ui.coverImage = Ui("CoverImage", _canvas).gameObject;
    }

    /// <summary>
    /// The table of the 8 ships and the prefabs that the river is built from.
    /// </summary>
    static void FillAssets(AssetsCantroller _assets)
    {
        _assets.ships = new List<GameObject>();
        for (int i = 1; i <= 8; i++)
        {
            GameObject ship = Engine.Prefab("Ship" + i);
            // Each ship prefab gets a "Model" child with an Animator, which is what the player
            // looks up after copying a ship.
            Child("Model", ship.transform, typeof(Animator));
            _assets.ships.Add(ship);
        }
        // These five lists run parallel to ships, index i being ship i + 1. Ship 3, for example,
        // costs 1000, has speed 7, side speed 6, 2 lives and 4 seconds of supper mode.
        _assets.shipPrice = new List<int> { 0, 500, 1000, 2000, 4000, 8000, 15000, 30000 };
        _assets.shipLRSpeed = new List<float> { 5, 5.5f, 6, 6.5f, 7, 7.5f, 8, 9 };
        _assets.shipSpeed = new List<float> { 5, 6, 7, 8, 9, 10, 11, 12 };
        _assets.shipLife = new List<int> { 1, 2, 2, 3, 3, 4, 4, 5 };
        _assets.shipSupperModeTime = new List<float> { 3, 3.5f, 4, 4.5f, 5, 5.5f, 6, 7 };

        // Three lanes, at x -3, 0 and 3.
        _assets.gamePos = new List<float> { -3, 0, 3 };
        _assets.riverBlocks = new List<GameObject>();
        // Ten blocks with BlockController and RockBuilder. GenereateRandomBlocksLogic always adds
        // riverBlocks[0] to [2], so this list must keep at least three.
        for (int i = 0; i < 10; i++)
        {
            _assets.riverBlocks.Add(Engine.Prefab("RiverBlock" + i, typeof(BlockController), typeof(RockBuilder)));
        }
        // The zero block has BlockController but no RockBuilder.
        _assets.zeroBlock = Engine.Prefab("ZeroBlock", typeof(BlockController));
        _assets.rocks = new List<GameObject> { Item("Rock1", "Enemy"), Item("Rock2", "Enemy") };
        _assets.franceShip = Item("EnemyShip", "Enemy");
        // The order coin, axe, heart matches the comment on AssetsCantroller.coins.
        _assets.coins = new List<GameObject> { Item("Coin", "Coin", typeof(Coin)), Item("Axe", "Axe", typeof(Axe)), Item("Hearth", "Hearth", typeof(Hearth)) };

        _assets.shootingTower = Item("Tower", "Tower", typeof(ShooyingTower));
        ShooyingTower tower = _assets.shootingTower.GetComponent<ShooyingTower>();
        tower.speed = 2;
        tower.waitTimeMax = 3;
        // The top part and the bullets' parent both sit 4 units above the tower's base, in its
        // local space.
        tower.topPart = Child("TopPart", tower.transform);
        tower.topPart.transform.localPosition = new Vector3(0, 4, 0);
        tower.bulletsTransform = Child("Bullets", tower.transform);
        tower.bulletsTransform.transform.localPosition = new Vector3(0, 4, 0);
        _assets.bullet = Engine.Prefab("Bullet");

        _assets.wind = Item("Wind", "Wind", typeof(wideBlock));
        // This replaces the default trigger box from Item with a wider, longer one of 10 by 2 by
        // 8.
        _assets.wind.GetComponent<Collider>().size = new Vector3(10, 2, 8);

        _assets.clouds = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject cloud = Engine.Prefab("Cloud" + i, typeof(MoveDown));
            // Set on the prefab, so every copy made from it starts with speed 2.
            cloud.GetComponent<MoveDown>().speed = 2;
            _assets.clouds.Add(cloud);
        }
    }
    #endregion

    #region Helpers
    /// <summary>
    /// A prefab with a tag and a trigger box the size of a lane's item.
    /// </summary>
    static GameObject Item(string _name, string _tag, params Type[] _scripts)
    {
        // The Collider comes with creation, ahead of the scripts below, so their Awake can already
        // find it.
        GameObject item = Engine.Prefab(_name, typeof(Collider));
        item.tag = _tag;
        foreach (Type script in _scripts)
        {
            item.AddComponent(script);
        }
        return item;
    }

    /// <summary>
    /// Parented before its components are added, so a prefab's child runs no script.
    /// </summary>
    static GameObject Child(string _name, Transform _parent, params Type[] _components)
    {
        GameObject go = new GameObject(_name);
        // With worldPositionStays false the new object keeps its zero local position under the
        // parent; a null parent leaves it at the scene root.
        go.transform.SetParent(_parent, false);
        foreach (Type type in _components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static RectTransform Ui(string _name, Transform _parent)
    {
        // The cast holds because the object is created with a RectTransform, which then is its
        // transform.
        RectTransform rect = (RectTransform)new GameObject(_name, typeof(RectTransform)).transform;
        rect.SetParent(_parent, false);
        return rect;
    }

    static Text Label(string _name, Transform _parent)
    {
        // Label is Ui with a Text component, for counters and menu texts.
        return Ui(_name, _parent).gameObject.AddComponent<Text>();
    }

    static GameObject Instantiate(GameObject _prefab, Transform _parent)
    {
        // The copy is made directly under _parent.
        return UnityEngine.Object.Instantiate(_prefab, _parent);
    }
    #endregion
}
