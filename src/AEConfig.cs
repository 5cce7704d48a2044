/*
 * Holds game-wide tuning values as static fields, so other classes read them directly and they can
 * be changed at run time. They cover camera traveling timing, reward multipliers, level and
 * settings button colors, immortality, secondary weapon durations and damage, game panel fades and
 * sharing or rating links.
 */
using UnityEngine;

public static class AEConfig
{

    public static bool debugOn = false;


    /* PLAY SCENE :: CAMERA INIT TRAVELING*/
    public static float hgFadeDuration = 0.25f;
    public static float hgFadeInDelay = 0.3f;
    public static float hgTravelingDuration = 1.5f;
    public static Vector3 hgTravelingIncrement = new Vector3(0f, 0f, -5f);


    /* COINS */
    public static int lifeMultiplier = 100;
    public static int damageMultiplier = 100;
    /* GEMS */
    public static int maxGamesRewarded = 1;


    /*  PLAY SCENE :: PLAY SCENE :: SHIP SPEC */
    public static float shipSpecsNumbersAnimDur = 0.4f;


    /* PLANETARY SYSTEMS */
    public static int numPlSystems = 3;


    /* LEVELS */
    public static Color lvlBtnAvailableColor = new Color32(15, 255, 255, 255);
    /// <summary>
    /// Color32 channels are bytes converted to 0–1 floats, so 15 becomes about 0.059.
    /// </summary>
    public static Color lvlBtnUnavailableColor = new Color32(255, 255, 255, 255);
    public static Color lvlBtnPassedColor = new Color32(0, 255, 0, 255);


    /* SETTINGS */
    public static Color settingsEnabledColor = new Color32(15, 255, 255, 255);
    public static Color settingsDisabledColor = new Color32(214, 214, 214, 255);


    /* PLAY SCENE :: IMMORTALITY */
    public static float immortalDuration = 2.5f;
    public static float immortalFlashingDur = 0.1f;
    
    /* PLAY SCENE :: LASER */
    public static float laserDur = 5f;
    public static int laserDamage = 200;
    
    /* PLAY SCENE :: SHIELD */
    public static float shieldDur = 5f;
    public static int shieldDamage = 200;
    
    /* PLAY SCENE :: MISSILES */
    public static float missilesDur = 5f;
    /// <summary>
    /// AECollisionHandler applies this value to every missile contact with an enemy.
    /// </summary>
    public static int missileDamage = 200;


    /* PLAY SCENE :: GP (GAME PANEL) */
    public static float barHeight = 0.45f;
    public static int minLifeRedWarning = 30;
    public static float gpFadeInDuration = 0.8f;
    public static float gpFadeOutDuration = 0.15f;

    /* ADS */
    public static int purGemsAmount = 100;


    /*
        SOCIAL AND STORES CONFIG
    */
    public static string shareURL = "https://game-share.example/wlc";
    public static string shareImg = "share01.jpg";
    public static string shareTitle = "Aerius";

    public static string rateIOSURL = "http://itunes.apple.com/app/idYOUR_APP_ID?mt=8";
    public static string rateAndroidURL = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME&hl=en";

}
