/*
 * Serializable records for the player's preferences, per-level results and overall progress, each
 * stored by AEDataController as JSON in PlayerPrefs. Music and sound default to on.
 */
using System;
using UnityEngine;

[Serializable]
public class AEUserPrefs
{

    /* Player Prefs*/
    public int selectedShip;
    public bool hasSeenTutorial;
    /* Audio */
    public bool musicOn = true;
    public bool soundOn = true;

}

[Serializable]
public class AEPassedLevel
{
    /* data */
    public int levelId = -1;
    public int pSystem = -1;
    public int score;

}

[Serializable]
public class AEPlayer
{
    public string name = "guest";
    public int gems;
    public bool[] ownedShips;
    public int curLevel = 0;
    public int totalScore = 0;
    public AEPassedLevel[] passedLevels;
    public bool adsRemoved = false;
    public bool gemsDoubler = false;

}
