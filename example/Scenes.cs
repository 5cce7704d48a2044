// The build settings: scene 0 init, 1 loading, 2 hangar, then one gameplay scene per level.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using static Build;

static class Scenes
{
    public const int Levels = 6;
    public const int Ships = 3;

    public static void Register()
    {
        Engine.RegisterScene(0, "InitGame", Init);
        Engine.RegisterScene(1, "Loading", Loading);
        Engine.RegisterScene(2, "Hangar", Hangar);
        for (int level = 0; level < Levels; level++)
        {
            int l = level;
            Engine.RegisterScene(level + 3, "Level" + level, () => Gameplay.Build(l));
        }
    }

    static void Init()
    {
        Go("InitGame").AddComponent<InitGame>();
        GameObject go = Go("SoundManager");
        AESoundManager sound = go.AddComponent<AESoundManager>();
        foreach (FieldInfo f in typeof(AESoundManager).GetFields())
        {
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sound, go.AddComponent<AudioSource>());
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, new AudioClip(f.Name));
            if (f.FieldType == typeof(AudioClip[])) f.SetValue(sound, new[] { new AudioClip(f.Name + "0"), new AudioClip(f.Name + "1") });
        }
        Go("EventManager").AddComponent<AEEventManager>();
    }

    static void Loading()
    {
        AudioListener listener = Go("Main Camera").AddComponent<AudioListener>();
        Transform canvas = Ui("LoadingCanvas", null).transform;
        LoadingScreenManager manager = Go("LoadingScreenManager").AddComponent<LoadingScreenManager>();
        manager.loadingText = Text("LoadingText", canvas);
        manager.progressBar = Img("ProgressBar", canvas, new Color(0.06f, 1f, 1f));
        manager.fadeOverlay = Img("FadeOverlay", canvas, Color.black);
        manager.loadSceneMode = LoadSceneMode.Single;
        manager.loadThreadPriority = ThreadPriority.Normal;
        manager.audioListener = listener;
    }

    static void Hangar()
    {
        GameObject cam = Tagged(Go("Main Camera", null, typeof(AudioListener)), "MainCamera");
        cam.transform.position = new Vector3(0f, 3f, -12f);
        AEHangarCamera hangarCamera = cam.AddComponent<AEHangarCamera>();

        Transform env = Go("HangarEnv").transform;
        Set(Go("Fan", env).AddComponent<AERotator>(), "axis", new[] { 0, 1, 0 });
        Set(Go("Drone", env).AddComponent<AESineOscilator>(), "axis", new[] { 0, 1, 0 });
        Go("Crane", env).AddComponent<AELinearOscilator>().axis = new[] { 1f, 0f, 0f };
        Go("Crate", env).AddComponent<Oscillator>();

        AEShipController[] ships = new AEShipController[Ships];
        Transform shipsCnt = Go("Ships").transform;
        for (int i = 0; i < Ships; i++) ships[i] = Ship("Ship" + i, shipsCnt);
        AEParticleSystemController buyEffect = Effect("BuyShipEffect", null, 1f);

        Transform canvas = Ui("HangarCanvas", null).transform;
        Transform safe = Ui("SafeArea", canvas, typeof(AESafeAreaAdapter)).transform;
        GameObject grid = Ui("GridBackground", safe);
        ((RectTransform)grid.transform).sizeDelta = new Vector2(2272f, 1536f);
        Img("GridParticle", grid.transform, Color.white);
        grid.AddComponent<GridEffect>();

        ShipSpecsPanel specs = Ui("ShipSpecsPanel", safe).AddComponent<ShipSpecsPanel>();
        Transform info = Ui("ShipInfo", specs.transform).transform;
        Tagged(Text("ShipName", Ui("NameCnt", info).transform).gameObject, "UI/Home/ShipSpecs/ShipName");
        Tagged(Text("ShipLife", info, "0").gameObject, "UI/Home/ShipSpecs/ShipLife").AddComponent<SlidingNumber>();
        Tagged(Text("ShipDam", info, "0").gameObject, "UI/Home/ShipSpecs/ShipDam").AddComponent<SlidingNumber>();
        Transform player = Ui("PlayerInfo", specs.transform).transform;
        Tagged(Text("PlayerName", player).gameObject, "UI/Home/ShipSpecs/PlayerName");
        Tagged(Text("PlayerGems", player, "0").gameObject, "UI/Home/ShipSpecs/PlayerGems").AddComponent<SlidingNumber>();
        Tagged(Text("PlayerScore", player, "0").gameObject, "UI/Home/ShipSpecs/PlayerScore").AddComponent<SlidingNumber>();
        Transform buttons = Ui("HangarButtons", safe).transform;

        ShopPanel shop = Panel<ShopPanel>("ShopPanel", safe, "shop_title");
        Btn("GemsBtn", Content(shop), shop.OnBuyGemsBtnClick, "shop_gems");
        Btn("DoublerBtn", Content(shop), shop.OnBuyDoublerBtnClick, "shop_doubler");
        Btn("AdRemovalBtn", Content(shop), shop.OnBuyAdRemovalBtnClick, "shop_adremoval");
        Btn("RestoreBtn", Content(shop), shop.OnRestorePurchasesBtnClick, "shop_restore");
        Btn("ShopCloseBtn", Content(shop), shop.OnCloseBtnClick, "close", true);
        Set(shop, "errorPanel", ErrorPanel(shop.transform));

        PlanetarySystemPanel systems = Panel<PlanetarySystemPanel>("PlanetarySystemPanel", safe, "ps_title");
        PlanetarySystemBtn[] systemBtns = new PlanetarySystemBtn[3];
        string[] systemNames = { "Solar", "Psr", "Upsilon" };
        for (int i = 0; i < 3; i++)
        {
            Button b = Btn(systemNames[i] + "Btn", Content(systems), null, "ps_" + systemNames[i].ToLower());
            systemBtns[i] = b.gameObject.AddComponent<PlanetarySystemBtn>();
            Set(systemBtns[i], "pSystemType", (PlanetarySystemBtn.PSystemType)i);
            Set(systemBtns[i], "oProgress", Text("Progress", b.transform).gameObject);
            Set(systemBtns[i], "stateImg", Img("State", b.transform, Color.white));
        }
        Btn("SystemsCloseBtn", Content(systems), systems.OnCloseBtnClick, "close", true);

        LevelSelectPanel levelSelect = Panel<LevelSelectPanel>("LevelSelectPanel", safe, "lvl_title");
        LevelBtnState[] levelBtns = new LevelBtnState[Levels];
        for (int i = 0; i < Levels; i++)
        {
            Button b = Btn("Level" + i + "Btn", Content(levelSelect), levelSelect.OnLevelBtnClick, i);
            Text("Number", b.transform, (i + 1).ToString());
            levelBtns[i] = Set(b.gameObject.AddComponent<LevelBtnState>(), "level", i);
        }
        Btn("LevelsCloseBtn", Content(levelSelect), levelSelect.OnCloseBtnClick, "close", true);

        PurchaseDialog dialog = Panel<PurchaseDialog>("PurchaseDialog", safe, null);
        Set(dialog, "title", Text("PurchaseTitle", Content(dialog)));
        Set(dialog, "video", Ui("Video", Content(dialog)).AddComponent<VideoPlayer>());
        Set(dialog, "description", Text("PurchaseDescription", Content(dialog)));
        Set(dialog, "coinType", Img("CoinType", Content(dialog), Color.white));
        Set(dialog, "price", Text("Price", Content(dialog)));
        Btn("PurchaseBuyBtn", Content(dialog), dialog.OnBuyBtnClick, "pd_buy");
        Btn("PurchaseCloseBtn", Content(dialog), dialog.OnCloseBtnClick, "close", true);
        Set(dialog, "errorPanel", ErrorPanel(dialog.transform));

        AESettingsPanel settings = SettingsPanel(safe);
        GameObject loading = Ui("LoadingWindow", canvas);
        Label("LoadingLabel", loading.transform, "loading");

        AEHangarController hangar = Go("HangarController").AddComponent<AEHangarController>();
        Btn("PrevBtn", buttons, hangar.OnPrevShipBtnClick, "hg_prev");
        Btn("NextBtn", buttons, hangar.OnNextShipBtnClick, "hg_next");
        Btn("PlayBtn", buttons, hangar.OnPlayBtnClick, "hg_play");
        Btn("BuyBtn", buttons, hangar.OnBuyBtnClick, "hg_buy");
        Btn("ShopBtn", buttons, hangar.OnShopBtnClick, "hg_shop");
        Btn("SettingsBtn", buttons, hangar.OnSettingsBtnClick, "hg_settings");
        for (int i = 0; i < 3; i++) systemBtns[i].GetComponent<Button>().onClick.AddPersistentListener(hangar.OnPlanetarySystemBtnClick, i);
        Set(hangar, "shipSpecsPanel", specs);
        Set(hangar, "shopPanel", shop);
        Set(hangar, "planetarySystemPanel", systems);
        Set(hangar, "levelSelectPanel", levelSelect);
        Set(hangar, "purchaseDialog", dialog);
        Set(hangar, "settingsPanel", settings);
        Set(hangar, "loadingWindow", loading);
        Set(hangar, "buyShipEffect", buyEffect);
        Set(hangar, "ships", new System.Collections.Generic.List<AEShipController>(ships));
        Set(hangar, "hangarCamera", hangarCamera);
        Set(hangar, "planetarySystemBtns", new System.Collections.Generic.List<PlanetarySystemBtn>(systemBtns));
        Set(hangar, "levelBtns", new System.Collections.Generic.List<LevelBtnState>(levelBtns));
    }

    /// <summary>The settings panel of the hangar and of the pause panel.</summary>
    public static AESettingsPanel SettingsPanel(Transform parent)
    {
        AESettingsPanel settings = Panel<AESettingsPanel>("SettingsPanel", parent, "st_title");
        Set(settings, "blackBackground", Img("BlackBackground", settings.transform, Color.black).gameObject);
        Set(settings, "musicStateImage", Img("MusicState", Btn("MusicBtn", Content(settings), settings.ToggleMusic, "st_music").transform, Color.white));
        Set(settings, "soundStateImage", Img("SoundState", Btn("SoundBtn", Content(settings), settings.ToggleSound, "st_sound").transform, Color.white));
        Btn("RateBtn", Content(settings), settings.RateGameBtnClick, "st_rate");
        Btn("SettingsCloseBtn", Content(settings), settings.OnCloseBtnClick, "close", true);
        return settings;
    }

    /// <summary>A hangar ship: it becomes the player when a level is chosen.</summary>
    static AEShipController Ship(string name, Transform parent)
    {
        GameObject go = Tagged(Go(name, parent), "Player");
        Box(go, new Vector3(2f, 2f, 2f));
        AEShipController ship = go.AddComponent<AEShipController>();
        Material vertexColor = Mat("Custom/VertexColor");
        ship.vertexColorMat = vertexColor;
        ship.hologramMat = Mat("Custom/Hologram");
        Go("Mesh", go.transform).AddComponent<MeshRenderer>().sharedMaterial = vertexColor;
        Go("Projector", go.transform).AddComponent<Projector>();
        Go("EnginePS", go.transform);
        AEParticleSystemController explosion = Effect("ExplosionPS", go.transform, 1f);
        explosion.gameObject.SetActive(false);
        Set(ship, "explosionPS", explosion.gameObject);
        Set(ship, "LaserRef", Prefabs.Laser);
        Set(ship, "ShieldRef", Prefabs.Shield);
        Set(ship, "MissilesRef", Prefabs.Missiles);
        go.AddComponent<AEBulletFireController>();
        go.AddComponent<AECollisionHandler>();
        return ship;
    }
}
