/*
 * Runs Program.Main inside the test process with console input and output redirected, so the
 * game's singletons and scene objects stay reachable between runs. The static constructor points
 * the save path at one fresh folder for the whole class, so player state carries over across every
 * Play call and test. PlayLevel relies on that state to pick the current level's system and
 * button.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Runs the start inside the test process, where a test may reach the game's objects and the store.</summary>
[Collection("in process")]
public class InProcessTests
{
    static InProcessTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Start.NewSaves());
    }

    static string Play(string input)
    {
        // Keeps the real console writer so it is restored even if Main throws; each Play sets its
        // own input.
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        try { Program.Main(new string[0]); }
        finally { Console.SetOut(stdout); }
        return output.ToString();
    }

    /// <summary>From the start into the player's current level, past the tutorial, then the given commands.</summary>
    static string PlayLevel(string then)
    {
        // A first run to the hangar loads the player data so curLevel can be read.
        Play("wait 7\n");
        int level = AEDataController.SharedInstance.Player.curLevel;
        // Two levels per system: levels 0-1 are Solar, 2-3 Psr and 4-5 Upsilon, so level 3 gives
        // index 1.
        string system = new[] { "Solar", "Psr", "Upsilon" }[level / 2];
        return Play("wait 7\ntap PlayBtn\nwait 1\ntap " + system + "Btn\nwait 1\ntap Level" + level + "Btn\nwait 6\ntap TutorialOkBtn\nwait 1\n" + then);
    }

    [Fact]
    public void APaidStoreGrantsTheGemsPackAndTheDoubler()
    {
        // Approves every payment for this test only; finally puts back a store that declines
        // everything, so later tests see unpaid purchases.
        Stores.AppStore.PaymentApproval = id => true;
        try
        {
            Play("wait 7\n");
            int gems = AEDataController.SharedInstance.Player.gems;
            string output = Play("wait 7\ntap ShopBtn\nwait 1\ntap GemsBtn\nwait 1\ntap PurchaseBuyBtn\nwait 1\ntap DoublerBtn\nwait 1\ntap PurchaseBuyBtn\nwait 1\nshow\n");
            Assert.Equal(gems + AEConfig.purGemsAmount, AEDataController.SharedInstance.Player.gems);
            Assert.True(AEDataController.SharedInstance.Player.gemsDoubler);
            Assert.Contains("PlayerGems: " + (gems + AEConfig.purGemsAmount), output);
        }
        finally { Stores.AppStore.PaymentApproval = id => false; }
    }

    [Fact]
    public void ProgressRulesKeepTheBestScoreAdvanceOnlyFromTheCurrentLevelAndOpenSystems()
    {
        AEDataController db = AEDataController.SharedInstance;
        int current = db.Player.curLevel;
        // NextLevel advances only when given the current level, and a later level leaves curLevel
        // unchanged.
        db.NextLevel(current + 1);
        Assert.Equal(current, db.Player.curLevel);
        db.NextLevel(current);
        Assert.Equal(current + 1, db.Player.curLevel);

        // A lower score for the same level does not replace the higher one, and level 5 is stored
        // under system 2.
        db.AddLocalResult(5, 0, 100);
        db.AddLocalResult(5, 0, 50);
        Assert.Equal(100, db.Player.passedLevels[5].score);
        Assert.Equal(2, db.Player.passedLevels[5].pSystem);

        Assert.True(db.IsPlanetarySystemAvailable(0));
        // With level 2 passed, system 2 stays closed; passing level 3 as well opens it.
        db.AddLocalResult(2, 0, 10);
        Assert.False(db.IsPlanetarySystemAvailable(2));
        db.AddLocalResult(3, 0, 10);
        Assert.True(db.IsPlanetarySystemAvailable(2));
    }

    [Fact]
    public void AnUnknownKeyShowsThePlaceholder()
    {
        Assert.Equal("Localized text not found", AELocalizationManager.SharedInstance.GetLocalizedValue("no_such_key"));
        Assert.Equal("Play", AELocalizationManager.SharedInstance.GetLocalizedValue("hg_play", false));
    }

    [Fact]
    public void SceneBehavioursDoTheirWorkInTheScenes()
    {
        // Stops two seconds into the boot, then steps 120 frames of 1/60 second by hand, so each
        // moving object can be compared before and after.
        Play("wait 2.4\n");
        Vector3 camera = UnityEngine.Object.FindObjectOfType<AEHangarCamera>().transform.position;
        float fan = UnityEngine.Object.FindObjectOfType<AERotator>().transform.eulerAngles.y;
        Vector3 drone = UnityEngine.Object.FindObjectOfType<AESineOscilator>().transform.position;
        Vector3 crane = UnityEngine.Object.FindObjectOfType<AELinearOscilator>().transform.position;
        Vector3 crate = UnityEngine.Object.FindObjectOfType<Oscillator>().transform.position;
        for (int i = 0; i < 120; i++) Engine.Step(1f / 60f);
        Assert.Equal(new Vector3(0f, 3f, -12f), UnityEngine.Object.FindObjectOfType<AEHangarCamera>().transform.position);
        Assert.NotEqual(new Vector3(0f, 3f, -12f), camera);
        Assert.NotEqual(fan, UnityEngine.Object.FindObjectOfType<AERotator>().transform.eulerAngles.y);
        Assert.NotEqual(drone.y, UnityEngine.Object.FindObjectOfType<AESineOscilator>().transform.position.y);
        Assert.NotEqual(crane.x, UnityEngine.Object.FindObjectOfType<AELinearOscilator>().transform.position.x);
        Assert.NotEqual(crate.y, UnityEngine.Object.FindObjectOfType<Oscillator>().transform.position.y);
        Assert.Equal(16, UnityEngine.Object.FindObjectOfType<GridEffect>().transform.childCount);
        Assert.Contains("PlayBtnLabel: PLAY", Play("wait 7\nshow\n"));

        // Starts a level with the second weapon fired; the true argument below counts inactive
        // pooled bullets too.
        string game = PlayLevel("tap SecWeaponBtn\nwait 1\n");
        Assert.Contains("SetCurrentScreen Level_" + AEDataController.SharedInstance.Player.curLevel, game);
        Assert.NotEqual(Vector2.zero, UnityEngine.Object.FindObjectOfType<AEAnimatedUVTexture>().GetComponent<LineRenderer>().material.GetTextureOffset("_MainTex"));
        Assert.Equal(20, Engine.Roots().First(g => g.name == "ObjectPoolItems").GetComponentsInChildren<AEBullet>(true).Length);
        GameObject fps = Engine.Roots().First(g => g.name == "FPSDisplay");
        // The FPS display starts inactive, and once it is activated a single step is enough for it
        // to draw its label.
        Assert.False(fps.activeSelf);
        fps.SetActive(true);
        Engine.Step(1f / 60f);
        Assert.Contains(GUI.Labels, l => l.Contains(" fps) || Time: "));
    }

    [Fact]
    public void AnEnemyBulletThatFollowsTheTargetTurnsAfterTheShip()
    {
        PlayLevel("");
        AEGameplayController game = UnityEngine.Object.FindObjectOfType<AEGameplayController>();
        Vector3 start = game.Player.transform.position;
        // A bullet placed 100 units to the player's left and set to follow the target. Moving the
        // player 5 units forward afterwards checks that the bullet turns toward the new position
        // within 30 frames.
        AEEnemyBullet bullet = new GameObject("FollowingBullet").AddComponent<AEEnemyBullet>();
        bullet.transform.position = start + new Vector3(-100f, 0f, 0f);
        bullet.GameplayController = game;
        bullet.SetMovementType(AEEnemy.FireType.FOLLOW_TARGET);
        game.Player.transform.position = start + new Vector3(0f, 0f, 5f);
        for (int i = 0; i < 30; i++) Engine.Step(1f / 60f);
        Assert.True(bullet.transform.position.x > start.x - 100f);
        Assert.True(bullet.transform.position.z > start.z);
    }

    [Fact]
    public void PlayAgainHidesTheLiveWavesUntilTheyShowUpAgain()
    {
        // After play again, a gem in a later wave stays hidden until that wave shows up again.
        PlayLevel("wait 27\ntap PlayAgainBtn\nwait 0.5\n");
        Transform entities = Engine.Roots().First(g => g.name == "Entities").transform;
        Assert.False(entities.Find("Wave2/OffLaneGem").gameObject.activeSelf);
    }

    [Fact]
    public void AScreenWiderThan1500PixelsIsNotLowResolution()
    {
        Assert.False(AEUtilities.SharedInstance.IsLowResDevice());
    }
}
