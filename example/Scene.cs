/*
 * Builds by hand the object graph that the game scripts expect, filling their fields and wiring
 * buttons to methods named as strings. The root stays inactive while every link is set and is
 * activated only at the end, so components start up with their references already in place.
 * Templates sit under an inactive Prefabs holder that stays off even after the root turns on, so
 * they never run on their own. The field comes first and then the menu; after that Core.DialogApp
 * and GameManager are linked, because both need objects made by those two steps. Sprites are empty
 * objects that carry only a name, and Host prints that name.
 */
using System;
using System.Collections.Generic;
using SYSAZA;
using SYSAZA.Audio;
using SYSAZA.InputSystem;
using SYSAZA.UI;
using SYSAZA.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity's editor would hold: every object the scripts find, their fields set and their
/// buttons wired as the inspector does, with blank placeholder art. Prefabs sit under an inactive holder.
/// </summary>
public class Scene
{
    /// <summary>
    /// Public links that Host reads to press buttons, find the knife and levels, and draw the
    /// screen.
    /// </summary>
    public Database database;
    public Globals globals;
    public Core core;
    public AudioSource audioSource;
    public GameManager gameManager;
    public KnifeControl knifeControl;
    public CoreMainMenu coreMainMenu;
    public Transform topBar;

    private Transform prefabs;
    /// <summary>
    /// Used for the disabled colours; since it is not white, Host shows anything in it as "dim".
    /// </summary>
    private Color grey = new Color(0.5f, 0.5f, 0.5f);

    public Scene()
    {
        GameObject root = new GameObject("Scene");
        // Inactive until the end of the constructor, so no component starts before its fields are
        // filled.
        root.SetActive(false);
        prefabs = Make("Prefabs", root.transform).transform;
        // Deactivated on its own, so it stays off when the root becomes active.
        prefabs.gameObject.SetActive(false);

        database = Add<Database>("Database", root.transform);
        // Four skins: only the first is owned, with costs 0, 10, 25 and 50; each has a skin prefab
        // showing sprite knife0 to knife3.
        for (int i = 0; i < 4; i++)
        {
            DataKnife knife = new DataKnife();
            knife.buy = i == 0;
            knife.cost = new int[] { 0, 10, 25, 50 }[i];
            knife.prefab = Make("Skin " + i, prefabs);
            knife.prefab.AddComponent<SpriteRenderer>().sprite = Art("knife" + i);
            database.listKnife.Add(knife);
        }
        // Six amounts, one per Bank pack button and one per consumable id in PurchaseManager;
        // BuildMenu reads listBank[i] for i from 0 to 5.
        database.listBank = new List<int> { 100, 300, 700, 1500, 4000, 10000 };

        globals = Add<Globals>("Globals", root.transform);
        // Two entries, so RefreshTimer can be called with ids 0 and 1.
        globals.coreWorldTime.listDataTime = new List<DataTime> { new DataTime(), new DataTime() };

        core = Add<Core>("Core", root.transform);
        audioSource = core.gameObject.AddComponent<AudioSource>();
        core.CoreAudio = core.gameObject.AddComponent<CoreAudio>();
        // CoreAudio plays every clip through this source.
        core.CoreAudio.audioSource = audioSource;
        // One DataSound for every TType, named after the type, so PlayOneShot finds a clip for
        // each type.
        foreach (CoreAudio.DataSound.TType type in Enum.GetValues<CoreAudio.DataSound.TType>())
        {
            CoreAudio.DataSound sound = new CoreAudio.DataSound();
            sound.type = type;
            sound.clip = new AudioClip();
            sound.clip.name = type.ToString();
            core.CoreAudio.listSound.Add(sound);
        }
        core.CoreAdMob = core.gameObject.AddComponent<CoreAdMob>();
        core.CoreAdMob.idInterstitial = "interstitial";
        Add<InputManager>("Input", root.transform);
        // Kept so the Bank pack buttons can be wired to its Buy methods.
        PurchaseManager purchaseManager = Add<PurchaseManager>("Purchase", root.transform);

        BuildField(root.transform);
        BuildMenu(root.transform, purchaseManager);
        // This can only be set after BuildMenu, which creates coreMainMenu.
        core.DialogApp = coreMainMenu;

        // Made last, once the menu and the knife control it links to both exist.
        gameManager = Add<GameManager>("GameManager", root.transform);
        gameManager.coreMainMenu = coreMainMenu;
        gameManager.knifeControl = knifeControl;

        root.SetActive(true);
    }

    void BuildField(Transform root)
    {
        knifeControl = Add<KnifeControl>("KnifeControl", root);
        // "Field" is the parent of both the circle and the knife to throw.
        knifeControl.skakeParent = Make("Field", root).transform;
        knifeControl.circleObject = Make("Circle", knifeControl.skakeParent);
        knifeControl.circleAnimator = knifeControl.circleObject.AddComponent<Animator>();

        // The knife to throw has a Rigidbody2D and no events flag, which is what Host takes to
        // mean it is flying once it is in the buffer.
        Knife knife = Add<Knife>("Knife", knifeControl.skakeParent);
        knife.tag = "Knife";
        knife.localRig = knife.gameObject.AddComponent<Rigidbody2D>();
        knife.localCollider = knife.gameObject.AddComponent<BoxCollider2D>();
        knife.trailWorld = knife.gameObject.AddComponent<TrailRenderer>();
        knife.hitEffect = new List<GameObject> { Make("Hit Effect", prefabs) };
        knife.hitFailEffect = Make("Fail Effect", prefabs);
        knife.listCrack = new List<Sprite> { Art("crack0"), Art("crack1") };
        knife.prefabCrack = Make("Crack", prefabs);
        knife.prefabCrack.AddComponent<SpriteRenderer>();
        knife.prefabBlot = Make("Blot", prefabs);
        knife.prefabBlot.AddComponent<SpriteRenderer>().sprite = Art("blot");
        knife.prefabBlot.AddComponent<BlotControl>();
        knifeControl.knifeObject = knife;

        // Arguments after the mode are the knife count, apples, stuck knives, vulcans and whether
        // the rotation reverses; "Easy 2" has 6 knives and 2 apples.
        knifeControl.listLevels = new List<DataLevel>
        {
            Level("Easy 1", DataLevel.TMode.Esay, 5, 0, 0, 0, false),
            Level("Easy 2", DataLevel.TMode.Esay, 6, 2, 0, 0, false),
            Level("Easy 3", DataLevel.TMode.Esay, 6, 0, 0, 0, true),
            Level("Normal 1", DataLevel.TMode.Normal, 7, 0, 1, 0, false),
            Level("Normal 2", DataLevel.TMode.Normal, 7, 0, 0, 3, false),
            Level("Hard 1", DataLevel.TMode.Hard, 8, 1, 2, 0, false),
            Level("Hard 2", DataLevel.TMode.Hard, 9, 0, 1, 0, true)
        };
        // The boss level is kept in its own list, with the boss flag and a rotation cap of 250.
        DataLevel boss = Level("Boss", DataLevel.TMode.Hard, 8, 0, 0, 0, true);
        boss.boss = true;
        boss.maxSpeedRotate = 250;
        knifeControl.listLevelsBoss = new List<DataLevel> { boss };
    }

    /// <summary>
    /// Builds a level template under Prefabs. Apples, stuck knives and vulcans are children of the
    /// wood, so they turn with it and Host finds them through GetComponentsInChildren on the level.
    /// </summary>
    DataLevel Level(string name, DataLevel.TMode type, int maxKnife, int apples, int knives, int vulcans, bool invert)
    {
        DataLevel level = Add<DataLevel>(name, prefabs);
        level.type = type;
        level.maxKnife = maxKnife;
        level.invertRotate = invert;
        level.timeRotateInvers = 2;
        level.timeDelay = 0.5f;
        level.prefabExplosion = Make("Explosion", prefabs);
        level.prefabExplosionVulcan = Make("Vulcan Explosion", prefabs);
        level.mainLevel = Make("Wood", level.transform);
        level.mainLevel.tag = "Circle";
        level.mainLevel.AddComponent<SpriteRenderer>().sprite = Art("wood");
        level.listCrack = new List<GameObject>();
        level.listKnife = new List<Knife>();
        level.listVulcans = new List<Vulcan>();
        level.listPart = new List<Rigidbody2D>();
        level.parentDestoy = Make("Pieces", level.transform);
        // Three pieces under parentDestoy, all listed in listPart.
        for (int i = 0; i < 3; i++)
            level.listPart.Add(Add<Rigidbody2D>("Piece", level.parentDestoy.transform));
        for (int i = 0; i < apples; i++)
        {
            WorldPoint apple = Add<WorldPoint>("Apple", level.mainLevel.transform);
            // The Money tag is how Host and the Field line recognize apples.
            apple.tag = "Money";
            apple.spriteRenderer = apple.gameObject.AddComponent<SpriteRenderer>();
            apple.spriteRenderer.sprite = Art("apple");
            apple.spriteDestroy = Art("apple cut");
            apple.prefabExplosion = Make("Apple Explosion", prefabs);
            // Host only counts and hits apples while this collider is enabled.
            apple.colliderX = apple.gameObject.AddComponent<BoxCollider2D>();
        }
        for (int i = 0; i < knives; i++)
        {
            Knife stuck = Add<Knife>("Stuck Knife", level.mainLevel.transform);
            stuck.tag = "Knife";
            // events marks a knife as stuck; Host counts and targets stuck knives by this flag.
            stuck.events = true;
        }
        for (int i = 0; i < vulcans; i++)
        {
            Vulcan vulcan = Add<Vulcan>("Vulcan", level.mainLevel.transform);
            vulcan.tag = "Vulcan";
            // Gives Host a tagged Collider2D to count and send as the trigger argument.
            vulcan.gameObject.AddComponent<BoxCollider2D>();
            level.listVulcans.Add(vulcan);
        }
        return level;
    }

    void BuildMenu(Transform root, PurchaseManager purchaseManager)
    {
        coreMainMenu = Add<CoreMainMenu>("Canvas", root);
        coreMainMenu.soundOn = Art("sound on");
        coreMainMenu.soundOff = Art("sound off");
        coreMainMenu.timerDoubleBonus = 60;

        // The top bar is printed as "Top" and is always scanned for buttons.
        topBar = Make("Top Bar", coreMainMenu.transform).transform;
        coreMainMenu.txtMoney = Text("Coins", topBar).gameObject;
        coreMainMenu.buttonBank = Button("Bank", topBar, coreMainMenu, "CellBank");
        coreMainMenu.iconBank = Image("Bank Icon", topBar, "bank");
        coreMainMenu.txtTimerBoudleBonus = Text("Double Bonus", topBar);
        coreMainMenu.parentEffectActiveDB = Image("Double Bonus Effect", topBar, "glow").gameObject;
        // Hidden at start; Describe skips it, and its subtree, until it is activated.
        coreMainMenu.parentEffectActiveDB.SetActive(false);
        coreMainMenu.txtTimerFreeKnife = Text("Free Knife", topBar);

        // Buttons are clicked from the console by their object name, so "click Play" invokes
        // MainMenu.Play.
        MainMenu mainMenu = Window<MainMenu>("MainMenu", coreMainMenu.transform, WindowControl.TTypeWindow.MainMenu);
        mainMenu.txtRecordHit = Text("Best Hit", mainMenu.transform).gameObject;
        mainMenu.txtRecordStage = Text("Best Stage", mainMenu.transform).gameObject;
        Button("Play", mainMenu.transform, mainMenu, "Play");
        Button("Shop", mainMenu.transform, coreMainMenu, "CellShop");
        // Has no sprite at first, so Host does not show it until one is set.
        coreMainMenu.soundRend = Image("Sound Icon", mainMenu.transform, null);
        Button("Sound", mainMenu.transform, coreMainMenu, "Sound");
        Button("DoubleBonus", mainMenu.transform, coreMainMenu, "CellDoubleBonus");
        Button("FreeKnife", mainMenu.transform, coreMainMenu, "CellFreeKnife");
        Button("Exit", mainMenu.transform, coreMainMenu, "ExitGame");

        Shop shop = Window<Shop>("Shop", coreMainMenu.transform, WindowControl.TTypeWindow.Shop);
        shop.contentList = Make("List", shop.transform).transform;
        Button("Close", shop.transform, coreMainMenu, "CloseShop");
        // A row template for the shop list; its button is on the row object itself, so every row
        // shows as a button named Knife that calls Buy.
        DataKnifeUI row = Add<DataKnifeUI>("Knife", prefabs);
        Button(row.gameObject, row, "Buy");
        row.iconKnife = Image("Icon", row.transform, null);
        row.parentCost = Make("Cost", row.transform);
        row.txtCost = Text("Price", row.parentCost.transform).gameObject;
        row.slectedIcon = Image("Equipped", row.transform, "equipped");
        row.colorBuy = Color.white;
        row.colorDontBuy = grey;
        shop.prefabKnife = row.gameObject;

        Bank bank = Window<Bank>("Bank", coreMainMenu.transform, WindowControl.TTypeWindow.Bank);
        // Six buttons all named Pack, each passing its own index to BuyConsumable, so "click Pack
        // 2" buys pack 2; beside each, a text shows the coins it adds.
        for (int i = 0; i < 6; i++)
        {
            Make("Pack", bank.transform).AddComponent<Button>().onClick.AddPersistentListener(purchaseManager, "BuyConsumable", i);
            Text("Pack " + i, bank.transform, "+" + database.listBank[i]);
        }
        Make("Adblock", bank.transform).AddComponent<Button>().onClick.AddPersistentListener(purchaseManager, "BuyNonConsumable", 0);
        Button("Close", bank.transform, coreMainMenu, "CloseBank");
        // Only these three windows are ever scanned by Host; the windows built from
        // listPrefabWindow are not in this list.
        coreMainMenu.ListWindow = new List<WindowControl> { mainMenu, shop, bank };

        // Seven window templates, one for each of the other window types.
        coreMainMenu.listPrefabWindow = new List<WindowControl>
        {
            GameplayPrefab(), NextLevelPrefab(), EndGamePrefab(), RespawnPrefab(), PromoPrefab(), AdsPrefab(), BuyPrefab()
        };
    }

    WindowControl GameplayPrefab()
    {
        GamePlay gamePlay = Window<GamePlay>("Gameplay", prefabs, WindowControl.TTypeWindow.Gameplay);
        gamePlay.hitValue = Text("Hits", gamePlay.transform).gameObject;
        gamePlay.txtLevelCounter = Text("Stage", gamePlay.transform).gameObject;
        gamePlay.contentListKnifel = Make("Knives", gamePlay.transform).transform;
        gamePlay.contentLevels = Make("Stages", gamePlay.transform).transform;
        gamePlay.listKnife = new List<GameObject>();
        gamePlay.enableKinfe = Color.white;
        gamePlay.disableKinfe = grey;
        // Icons tinted with disableKinfe are grey and so show as "dim".
        gamePlay.prefabKnife = Image("Icon", prefabs, "knife").gameObject;
        gamePlay.prefabNativeLevel = Marker("Marker", "lit", "unlit");
        gamePlay.prefabBossLevel = Marker("Boss Marker", "boss lit", "boss");
        return gamePlay;
    }

    /// <summary>
    /// Starts showing the notSelected sprite; both colours are white, so only the sprite tells
    /// selected and unselected apart.
    /// </summary>
    GameObject Marker(string name, string selected, string notSelected)
    {
        DataLevelUIGamaplay marker = Add<DataLevelUIGamaplay>(name, prefabs);
        marker.selected = Art(selected);
        marker.notSelected = Art(notSelected);
        marker.selectedColor = Color.white;
        marker.notSelectedColor = Color.white;
        marker.gameObject.AddComponent<Image>().sprite = marker.notSelected;
        return marker.gameObject;
    }

    WindowControl NextLevelPrefab()
    {
        NextLevelUI nextLevel = Window<NextLevelUI>("NextLevel", prefabs, WindowControl.TTypeWindow.NextLevel);
        Text("Title", nextLevel.transform, "Stage clear");
        nextLevel.parentBoos = Make("Boss Intro", nextLevel.transform);
        nextLevel.animBoss = nextLevel.parentBoos.AddComponent<Animator>();
        Text("Boss", nextLevel.parentBoos.transform, "Boss fight!");
        // The boss intro starts hidden.
        nextLevel.parentBoos.SetActive(false);
        return nextLevel;
    }

    WindowControl EndGamePrefab()
    {
        EndGame endGame = Window<EndGame>("EndGame", prefabs, WindowControl.TTypeWindow.EndGame);
        endGame.txtStageRecord = Text("Stage", endGame.transform).gameObject;
        endGame.txtHitRecord = Text("Hits", endGame.transform).gameObject;
        endGame.txtMoney = Text("Coins", endGame.transform).gameObject;
        endGame.buttonDoubleBonus = Button("DoubleBonus", endGame.transform, endGame, "CellDoubleBonus").gameObject;
        Button("Home", endGame.transform, endGame, "Home");
        Button("Restart", endGame.transform, endGame, "Restart");
        return endGame;
    }

    WindowControl RespawnPrefab()
    {
        Respawn respawn = Window<Respawn>("Respawn", prefabs, WindowControl.TTypeWindow.Respawn);
        respawn.txtRespawnCoinValue = Text("Cost", respawn.transform).gameObject;
        respawn.buttonRespawnCoin = Button("Pay", respawn.transform, respawn, "RespawnCoin");
        Button("Watch", respawn.transform, respawn, "RespawnReward");
        Button("Close", respawn.transform, respawn, "CloseRespawn");
        return respawn;
    }

    WindowControl PromoPrefab()
    {
        Promo promo = Window<Promo>("Promo", prefabs, WindowControl.TTypeWindow.Promo);
        Text("Title", promo.transform, "Like the game? Rate it!");
        Button("Rate", promo.transform, promo, "CellApp");
        Button("Close", promo.transform, promo, "CloseWindow");
        return promo;
    }

    WindowControl AdsPrefab()
    {
        AdsUI ads = Window<AdsUI>("Ads", prefabs, WindowControl.TTypeWindow.Ads);
        ads.imgLoading = Image("Loader", ads.transform, "loader").transform;
        return ads;
    }

    WindowControl BuyPrefab()
    {
        BuyUI buyUI = Window<BuyUI>("BuyUI", prefabs, WindowControl.TTypeWindow.BuyUI);
        buyUI.txtPrice = Text("Price", buyUI.transform).gameObject;
        buyUI.buy = Button("Okey", buyUI.transform, buyUI, "Okey");
        Button("Dont", buyUI.transform, buyUI, "Dont");
        return buyUI;
    }

    T Window<T>(string name, Transform parent, WindowControl.TTypeWindow type) where T : WindowControl, new()
    {
        // Host reads the Enable bool of this Animator to decide whether a window is shown, so
        // every window needs one.
        T window = Add<T>(name, parent);
        window.gameObject.AddComponent<Animator>();
        window.type = type;
        return window;
    }

    static GameObject Make(string name, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        // worldPositionStays false keeps the child's local transform as it is, rather than keeping
        // its world position.
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Sprite Art(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    static Image Image(string name, Transform parent, string sprite)
    {
        Image image = Add<Image>(name, parent);
        // A null name gives an image with no sprite, which Host leaves out.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static Button Button(string name, Transform parent, UnityEngine.Object target, string method)
    {
        return Button(Make(name, parent), target, method);
    }

    static Button Button(GameObject gameObject, UnityEngine.Object target, string method)
    {
        Button button = gameObject.AddComponent<Button>();
        // The listener names its method by a string, as inspector wiring does; the overload at 478
        // also passes an int argument.
        button.onClick.AddPersistentListener(target, method);
        return button;
    }
}
