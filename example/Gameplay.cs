// The prefabs (assets) and the gameplay scene of each level, as the scene files would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using static Build;

static class Prefabs
{
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    static GameObject Asset(string name, System.Func<GameObject> make)
    {
        GameObject go;
        if (!made.TryGetValue(name, out go))
        {
            using (Engine.Assets()) go = make();
            made[name] = go;
        }
        return go;
    }

    public static GameObject Laser
    {
        get
        {
            return Asset("Laser", () =>
            {
                GameObject go = Tagged(Go("Laser"), "secWeapon/Laser");
                go.transform.localScale = new Vector3(200f, 1f, 1f);
                Box(go, Vector3.one);
                go.AddComponent<AECollisionHandler>();
                go.AddComponent<LineRenderer>().sharedMaterial = Mat("Custom/VertexColor");
                go.AddComponent<AEAnimatedUVTexture>();
                return go;
            });
        }
    }

    public static GameObject Shield
    {
        get
        {
            return Asset("Shield", () =>
            {
                GameObject go = Tagged(Go("Shield"), "secWeapon/Shield");
                go.transform.localScale = new Vector3(8f, 8f, 8f);
                Box(go, Vector3.one);
                go.AddComponent<AECollisionHandler>();
                go.AddComponent<MeshRenderer>();
                return go;
            });
        }
    }

    public static GameObject Missiles
    {
        get
        {
            return Asset("Missiles", () =>
            {
                GameObject missile = Go("Missile", null, typeof(MeshRenderer));
                GameObject go = Go("Missiles");
                AEMissiles missiles = go.AddComponent<AEMissiles>();
                missiles.colliders = new List<GameObject>();
                for (int i = 0; i < 3; i++)
                {
                    GameObject col = Tagged(Go("MissileCollider" + i, go.transform), "secWeapon/Missile");
                    col.transform.localPosition = new Vector3(-60f - 30f * i, 0f, 0f);
                    col.transform.localScale = new Vector3(20f, 20f, 30f);
                    Box(col, Vector3.one);
                    col.AddComponent<AECollisionHandler>();
                    missiles.colliders.Add(col);
                }
                missiles.missilesCnt = Go("MissilesCnt", go.transform);
                missiles.missileObj = missile;
                return go;
            });
        }
    }

    static GameObject Pooled(string name, string tag, System.Action<GameObject> fill)
    {
        return Asset(name, () =>
        {
            GameObject go = Tagged(Go(name), tag);
            go.AddComponent<AEPooledObject>();
            fill(go);
            return go;
        });
    }

    public static List<ObjectPoolItem> Pool()
    {
        List<ObjectPoolItem> items = new List<ObjectPoolItem>();
        items.Add(Item(Pooled("Bullet", "Bullet", go =>
        {
            Set(go.AddComponent<AEBullet>(), "speed", 120);
            go.AddComponent<TrailRenderer>();
            Box(go, Vector3.one);
            go.AddComponent<AECollisionHandler>();
        }), 20));
        items.Add(Item(Pooled("EnemyBullet", "EnemyBullet", go =>
        {
            go.AddComponent<AEEnemyBullet>();
            go.AddComponent<TrailRenderer>();
            Box(go, Vector3.one);
        }), 10));
        List<string> effects = new List<string> { "PS_BulletHit", "PS_Gem", "secWeapon/MissilePS" };
        for (int i = 0; i < 14; i++) effects.Add(i < 10 ? "PS_Enemy0" + i : "PS_Enemy" + i);
        foreach (string tag in effects)
            items.Add(Item(Pooled(tag, tag, go => Set(go.AddComponent<AEParticleSystemController>(), "duration", 0.5f)), 3));
        return items;
    }

    static ObjectPoolItem Item(GameObject prefab, int amount)
    {
        return new ObjectPoolItem { nameCtn = prefab.name, objectToPool = prefab, pooledAmount = amount, willGrow = true };
    }

    public static GameObject BasePath
    {
        get { return Asset("BasePath", () => Go("BasePath", null, typeof(MeshRenderer))); }
    }

    public static GameObject InputCanvas
    {
        get
        {
            return Asset("InputCanvas", () =>
            {
                GameObject go = Ui("InputCanvas", null);
                AEInputCanvas input = go.AddComponent<AEInputCanvas>();
                Btn("PauseBtn", go.transform, input.OnPauseBtnClick, "gp_pause");
                Set(input, "secWeaponBtn", Btn("SecWeaponBtn", go.transform, input.OnSecWeaponBtnClick, "gp_secweapon"));
                GameObject bar = Ui("Bar", go.transform);
                Set(bar.AddComponent<AEBarController>(), "arrowSprt", Img("Arrow", bar.transform, Color.white).gameObject);
                GameObject tutorial = Ui("Tutorial", go.transform);
                Label("TutorialText", tutorial.transform, "tut_text");
                Btn("TutorialOkBtn", tutorial.transform, input.OnTutorialBtnClick, "tut_ok");
                Set(input, "tutorialView", tutorial);
                return go;
            });
        }
    }

    public static GameObject InfoCanvas
    {
        get
        {
            return Asset("InfoCanvas", () =>
            {
                GameObject go = Ui("InfoCanvas", null);
                GameObject panel = Tagged(Ui("Panel", go.transform), "UI/Gameplay/InfoCanvas/Panel");
                AEInfoCanvas info = panel.AddComponent<AEInfoCanvas>();
                Set(info, "lifeTxt", Text("Life", panel.transform));
                Set(info, "gemsTxt", Text("Gems", panel.transform));
                Set(info, "scoreTxt", Text("Score", panel.transform));
                return go;
            });
        }
    }

    public static GameObject GUICanvas
    {
        get
        {
            return Asset("GUICanvas", () =>
            {
                GameObject go = Ui("GUICanvas", null);
                AEGUICanvas gui = go.AddComponent<AEGUICanvas>();
                Transform safe = Ui("SafeArea", go.transform, typeof(AESafeAreaAdapter)).transform;

                AEResultsPanel results = Panel<AEResultsPanel>("ResultsPanel", safe, "gp_victory");
                string[] rows = { "Gems", "DefEnemies", "Score" };
                string[] keys = { "gp_gems", "gp_enemies", "gp_score" };
                for (int i = 0; i < 3; i++)
                {
                    GameObject bckg = Img(rows[i] + "Bckg", Content(results), Color.white).gameObject;
                    Label(rows[i] + "Label", bckg.transform, keys[i]);
                    Set(results, new[] { "gemsBckg", "defBckg", "scoreBckg" }[i], bckg);
                    Set(results, new[] { "gemsTxt", "defEnTxt", "scoreTxt" }[i], Text(rows[i] + "Txt", Content(results)));
                }
                Set(results, "doublerImg", Img("Doubler", Content(results), new Color(1f, 0.7f, 0f)));
                Set(gui, "nextBtn", Btn("NextBtn", Content(results), gui.OnNextLevelBtnClick, "gp_next").gameObject);
                Btn("ShareBtn", Content(results), gui.OnShareResultsBtnClick, "gp_share");
                Btn("ResultsMainMenuBtn", Content(results), gui.OnMainMenuBtnClick, "gp_mainmenu");
                Set(gui, "resultsPanel", results);

                AEPausePanel pause = Panel<AEPausePanel>("PausePanel", safe, "gp_pause");
                Btn("ResumeBtn", Content(pause), gui.OnResumeBtnClick, "gp_resume");
                Btn("PauseSettingsBtn", Content(pause), gui.OnSettingsBtnClick, "gp_settings");
                Btn("PauseMainMenuBtn", Content(pause), gui.OnMainMenuBtnClick, "gp_mainmenu");
                AESettingsPanel pauseSettings = Scenes.SettingsPanel(pause.transform);
                pauseSettings.gameObject.SetActive(false);
                Set(pause, "settingsPanel", pauseSettings);
                Set(gui, "pausePanel", pause);

                AEGameOverPanel gameOver = Panel<AEGameOverPanel>("GameOverPanel", safe, "gp_gameover");
                Set(gameOver, "continueBtn", Btn("ContinueBtn", Content(gameOver), gui.OnContinueBtnClick, "gp_continue").gameObject);
                Btn("PlayAgainBtn", Content(gameOver), gui.OnPlayAgainBtnClick, "gp_playagain");
                Btn("GameOverMainMenuBtn", Content(gameOver), gui.OnMainMenuBtnClick, "gp_mainmenu");
                Set(gui, "gameOverPanel", gameOver);
                return go;
            });
        }
    }

    public static GameObject OverlayCanvas
    {
        get
        {
            return Asset("OverlayCanvas", () =>
            {
                GameObject go = Ui("OverlayCanvas", null);
                AEOverlayCanvas overlay = go.AddComponent<AEOverlayCanvas>();
                GameObject red = Ui("RedWarning", go.transform);
                GameObject glass = Ui("Glass", go.transform);
                Set(overlay, "redWarningCtn", red);
                Set(overlay, "glassCtn", glass);
                Set(overlay, "redWarningImgs", new List<Image> { Img("RedLeft", red.transform, Color.red), Img("RedRight", red.transform, Color.red) });
                Set(overlay, "glassImgs", new List<Image> { Img("Crack0", glass.transform, Color.white), Img("Crack1", glass.transform, Color.white) });
                return go;
            });
        }
    }

    public static GameObject FadeCanvas
    {
        get
        {
            return Asset("FadeCanvas", () =>
            {
                GameObject go = Ui("FadeCanvas", null);
                Set(go.AddComponent<AEFadeOverlayCanvas>(), "overlay", Img("FadeOverlay", go.transform, Color.black));
                return go;
            });
        }
    }
}

static class Gameplay
{
    /// <summary>A level: waves of enemies and gems in the ship's lane, an obstacle with a gem beside the lane, then the finish line.</summary>
    public static void Build(int level)
    {
        GameObject cam = Tagged(Go("Main Camera", null, typeof(AudioListener)), "MainCamera");
        cam.transform.position = new Vector3(20f, 15f, 0f);
        cam.AddComponent<PlayableDirector>().duration = 2.0;
        cam.AddComponent<AECameraController>();
        cam.AddComponent<AECameraShake>();

        Go("ObjectPooler").AddComponent<AEObjectPoolerController>().itemsToPool = Prefabs.Pool();
        Go("FPSDisplay").AddComponent<FPSDisplay>();

        GameObject baseContainer = Go("BaseContainer");
        Transform entities = Go("Entities").transform;

        Transform wave0 = Wave("Wave0", entities, -300f);
        Enemy("Enemy00", wave0, 0f, AEEnemy.EnemyType.ENEMY_00, AEEnemy.FireType.STRAIGHT, 20);
        Set(Enemy("Enemy01", wave0, -20f, AEEnemy.EnemyType.ENEMY_05, null, 20).gameObject.AddComponent<AESineOscilator>(), "axis", new[] { 0, 1, 0 });
        Enemy("Enemy02", wave0, -40f, AEEnemy.EnemyType.ENEMY_13, null, 20);
        AEEnemy tank = Enemy("Tank", wave0, -100f, AEEnemy.EnemyType.ENEMY_07, AEEnemy.FireType.STRAIGHT, 2000);
        Set(tank, "damage", 45);
        Set(tank, "fireFreq", 2f);
        for (int i = 0; i < 3; i++) Gem("Gem" + i, wave0, -55f - 10f * i);

        Transform wave1 = Wave("Wave1", entities, -420f);
        GameObject osc = Go("EnemyOscilator", wave1);
        osc.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        AEEnemyOscilator oscEnemy = osc.AddComponent<AEEnemyOscilator>();
        EnemySettings(oscEnemy, AEEnemy.EnemyType.ENEMY_10, AEEnemy.FireType.TARGET, 20);
        Transform arm = Go("Joint", Go("Arm", Go("Body", osc.transform).transform).transform).transform;
        arm.gameObject.AddComponent<AELinearOscilator>().axis = new[] { 0f, 0f, 1f };
        Box(Tagged(Go("Target", arm), "EnemyOscilator"), new Vector3(3f, 3f, 3f));
        for (int i = 0; i < 3; i++) Gem("Gem" + (i + 3), wave1, -15f - 10f * i);

        Transform wave2 = Wave("Wave2", entities, -500f);
        Enemy("Obstacle", wave2, 0f, AEEnemy.EnemyType.ENEMY_09, null, 100000).transform.localScale = new Vector3(4f, 4f, 2f);
        Set(wave2.Find("Obstacle").GetComponent<AEEnemy>(), "damage", 100000);
        Gem("OffLaneGem", wave2, -10f);
        wave2.Find("OffLaneGem").localPosition = new Vector3(-10f, 0.5f, -30f);

        GameObject finish = Tagged(Go("FinishLine", entities), "FinishLine");
        finish.transform.localPosition = new Vector3(-600f, 0f, 0f);
        Box(finish, new Vector3(2f, 40f, 60f));

        AEGameplayController controller = Tagged(Go("GameplayController"), "GameplayController").AddComponent<AEGameplayController>();
        Set(controller, "baseContainer", baseContainer);
        Set(controller, "entitiesContainer", entities.gameObject);
        Set(controller, "basePathPF", Prefabs.BasePath);
        Set(controller, "inputCanvasRef", Prefabs.InputCanvas);
        Set(controller, "infoCanvasRef", Prefabs.InfoCanvas);
        Set(controller, "GUICanvasRef", Prefabs.GUICanvas);
        Set(controller, "overlayCanvasRef", Prefabs.OverlayCanvas);
        Set(controller, "fadeCanvasRef", Prefabs.FadeCanvas);
    }

    static Transform Wave(string name, Transform parent, float x)
    {
        GameObject go = Tagged(Go(name, parent), "EnemyWave");
        go.transform.localPosition = new Vector3(x, 0f, 0f);
        go.AddComponent<PlayableDirector>().duration = 3.0;
        go.AddComponent<AEEnemyBlockHandler>();
        return go.transform;
    }

    static AEEnemy Enemy(string name, Transform wave, float x, AEEnemy.EnemyType type, AEEnemy.FireType? fire, int life)
    {
        GameObject go = Tagged(Go(name, wave, typeof(MeshRenderer)), "Enemy");
        go.transform.localPosition = new Vector3(x, 0.5f, 0f);
        Box(go, new Vector3(3f, 3f, 3f));
        AEEnemy enemy = go.AddComponent<AEEnemy>();
        EnemySettings(enemy, type, fire, life);
        return enemy;
    }

    static void EnemySettings(AEEnemy enemy, AEEnemy.EnemyType type, AEEnemy.FireType? fire, int life)
    {
        Set(enemy, "eType", type);
        Set(enemy, "life", life);
        Set(enemy, "fireBullets", fire.HasValue);
        if (fire.HasValue) Set(enemy, "fireType", fire.Value);
    }

    static void Gem(string name, Transform wave, float x)
    {
        GameObject go = Tagged(Go(name, wave, typeof(MeshRenderer)), "Gem");
        go.transform.localPosition = new Vector3(x, 0.5f, 0f);
        Box(go, new Vector3(2f, 3f, 2f));
        go.AddComponent<AEGem>();
        Set(go.AddComponent<AERotator>(), "axis", new[] { 0, 1, 0 });
        go.AddComponent<Oscillator>();
    }
}
