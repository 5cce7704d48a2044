/*
 * Keeps the game's level and ship definitions, read from JSON files, and the player's progress and
 * preferences, stored as JSON strings in PlayerPrefs. The single instance is built on first access
 * to SharedInstance, which loads definitions, builds a default player sized to them, then loads or
 * first saves progress and prefs before marking itself ready. BuyShip, the gem methods and the
 * prefs setters save at once; NextLevel, AddLocalResult and UpdateUserInfo only change memory, so
 * a caller must call SavePlayerProgress to keep them. Audio prefs are pushed to AESoundManager
 * whenever they are loaded from storage or changed.
 */
using System;
using UnityEngine;

public class AEDataController
{


    private static AEDataController sharedInstance = null;
    private AELevel[] levels;
    private AEShip[] ships;
    private AEPlayer player;
    private AEUserPrefs userPrefs;

    private bool isReady = false;

    private readonly string playerInfoStrName = "playerInfo";
    private readonly string playerPrefsStrName = "playerPrefs";

    /// <summary>
    /// Initialize runs before the instance is returned, so the first caller already sees loaded
    /// data.
    /// </summary>
    public static AEDataController SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = new AEDataController();
                sharedInstance.Initialize();
            }
            return sharedInstance;
        }
    }

    private void Initialize()
    {

        LoadGameData();

        // Needs LoadGameData first, since the array sizes come from the loaded ships and levels;
        // this default is what gets saved when no stored progress exists.
        player = new AEPlayer
        {
            ownedShips = new bool[ships.Length],
            passedLevels = new AEPassedLevel[levels.Length]
        };

        userPrefs = new AEUserPrefs();

        // Progress loading reads ships and levels, so it must come after LoadGameData.
        LoadPlayerProgress();
        LoadPlayerPrefs();

        isReady = true;
    }

    void LoadGameData()
    {
        LoadLevelsInfo();
        LoadShipsInfo();

    }

    void LoadLevelsInfo()
    {

        string jsonLvls = AEUtilities.SharedInstance.LoadJSONFile("json/Levels.json");
        if (jsonLvls != null)
        {
            levels = JsonUtility.FromJson<AELevels>(jsonLvls).levels;
        }

    }

    void LoadShipsInfo()
    {
        string jsonShips = AEUtilities.SharedInstance.LoadJSONFile("json/Ships.json");
        if (jsonShips != null)
        {
            ships = JsonUtility.FromJson<AEShips>(jsonShips).ships;

            foreach (AEShip ship in ships)
            {
                // Each name in the JSON is used as a localization key and replaced by its
                // localized text.
                ship.name = AELocalizationManager.SharedInstance.GetLocalizedValue(ship.name, true);
            }
        }
    }

    void LoadPlayerProgress()
    {
        string strPlayerInfo = PlayerPrefs.GetString(playerInfoStrName);

        if (!string.IsNullOrEmpty(strPlayerInfo))
        {
            player = JsonUtility.FromJson<AEPlayer>(strPlayerInfo);
            Debug.Log("player info loaded: " + strPlayerInfo);
        }
        else
        {
            Debug.Log("playerInfo does NOT exist");
            // Saves the default player so the next launch finds a stored record.
            SavePlayerProgress();
        }


        // A save made with fewer ships or levels is grown to the current counts, and the new
        // entries are false or empty.
        if (ships.Length > player.ownedShips.Length)
        {
            Array.Resize(ref player.ownedShips, ships.Length);
        }

        if (levels.Length > player.passedLevels.Length)
        {
            Array.Resize(ref player.passedLevels, levels.Length);
        }

        // Every ship not blocked in the definitions is marked owned on each load, including ships
        // added after the save was made.
        for (int i = 0; i < ships.Length; i++)
        {
            if (!ships[i].blocked)
            {
                player.ownedShips[i] = true;
            }
        }

    }

    public void SavePlayerProgress()
    {
        string newJsonPlayer = JsonUtility.ToJson(player, true);

        PlayerPrefs.SetString(playerInfoStrName, newJsonPlayer);

        Debug.Log("new player info saved: " + newJsonPlayer);


    }

    void LoadPlayerPrefs()
    {
        string strPlayerPrefs = PlayerPrefs.GetString(playerPrefsStrName);

        if (!string.IsNullOrEmpty(strPlayerPrefs))
        {
            userPrefs = JsonUtility.FromJson<AEUserPrefs>(strPlayerPrefs);
            Debug.Log("player prefs loaded: " + userPrefs);

            UpdateSoundSettings();
            UpdateMusicSettings();

        }
        else
        {
            Debug.Log("player Prefs does NOT exist");
            SavePlayerPrefs();
        }


    }

    void SavePlayerPrefs()
    {
        string newJsonPlayerPrefs = JsonUtility.ToJson(userPrefs, true);

        PlayerPrefs.SetString(playerPrefsStrName, newJsonPlayerPrefs);

        Debug.Log("new player prefs saved: " + newJsonPlayerPrefs);

    }

    /* PUBLIC */

    public void NextLevel(int levelPlayed)
    {
        // Only playing the current frontier level advances it: with curLevel 3, playing 3 gives 4,
        // playing 1 leaves 3.
        if (levelPlayed == player.curLevel)
        {
            player.curLevel++;
        }
    }

    public void AddLocalResult(int levelPlayed, int gameGems, int gameScore)
    {
        // The doubler doubles the run's gems, so 7 gems add 14.
        player.gems += gameGems * (player.gemsDoubler ? 2 : 1);
        // passedLevels is indexed by the played level number, so level ids must match array
        // positions.
        AEPassedLevel pLevel = player.passedLevels[levelPlayed];

        if (pLevel == null)
        {
            pLevel = new AEPassedLevel();
        }

        // A new entry has levelId -1 and takes the else branch; an existing one keeps the best
        // score, so stored 500 and new 420 stays 500.
        if (pLevel.levelId != -1)
        {
            pLevel.score = Mathf.Max(gameScore, pLevel.score);
        }
        else
        {
            pLevel.levelId = levelPlayed;
            // Copies the planetary system of the level whose id matches, for use by
            // IsPlanetarySystemAvailable.
            pLevel.pSystem = Array.Find(levels, s => s.id.Equals(pLevel.levelId)).pSystem;
            pLevel.score = gameScore;

            player.passedLevels[levelPlayed] = pLevel;
        }

        player.totalScore = GetPlayerTotalScore();
    }

    /// <summary>
    /// Sums scores of entries that are non-null and have a levelId set; it is recomputed from
    /// scratch on each result.
    /// </summary>
    int GetPlayerTotalScore()
    {
        int tScore = 0;
        foreach (AEPassedLevel pLevel in player.passedLevels)
        {
            if (pLevel == null) continue;
            if (pLevel.levelId != -1)
            {
                tScore += pLevel.score;
            }
        }

        return tScore;
    }

    public bool PlayerOwnsShip(int shipId)
    {
        return player.ownedShips[shipId];
    }

    /// <summary>
    /// Marks the ship owned, deducts the price from gems and saves at once.
    /// </summary>
    public void BuyShip(int shipId, int price)
    {
        player.ownedShips[shipId] = true;
        player.gems -= price;
        SavePlayerProgress();
    }

    public void SetSoundEnabled(bool s)
    {
        userPrefs.soundOn = s;
        SavePlayerPrefs();
        UpdateSoundSettings();
    }

    public void SetMusicEnabled(bool m)
    {
        userPrefs.musicOn = m;
        SavePlayerPrefs();
        UpdateMusicSettings();
    }

    public bool SoundEnabled
    {
        get { return userPrefs.soundOn; }
    }

    public bool MusicEnabled
    {
        get { return userPrefs.musicOn; }
    }

    void UpdateMusicSettings()
    {
        AESoundManager.Instance.MusicEnabled = MusicEnabled;
    }

    void UpdateSoundSettings()
    {
        AESoundManager.Instance.SoundsEnabled = SoundEnabled;
    }

    public void MakeMeRich()
    {
        player.gems += 5000;
        SavePlayerProgress();
    }

    public void AddGems(int gems)
    {
        player.gems += gems;
        SavePlayerProgress();
    }

    public void ActiveGemsDoubler()
    {
        player.gemsDoubler = true;
        SavePlayerProgress();
    }


    /* LEVELS */
    public AELevel[] GetLevelsFromPS(int pls)
    {
        return Array.FindAll(levels, s => s.pSystem.Equals(pls));
    }

    public bool IsPlanetarySystemAvailable(int pls)
    {
        // System 0 is always open; system n opens when every level of system n-1 has a passed
        // entry, so 4 of 5 passed keeps it locked.
        if (pls == 0) return true;

        AELevel[] curPLLevels = GetLevelsFromPS(pls - 1);

        AEPassedLevel[] curPassedPLSLevels = Array.FindAll(player.passedLevels, s => s != null && s.pSystem.Equals(pls - 1) && !s.levelId.Equals(-1));

        return curPassedPLSLevels.Length == curPLLevels.Length;

    }

    /* getters and setters */
    public bool HasSeenTutorial
    {
        get { return userPrefs.hasSeenTutorial; }
        set
        {
            userPrefs.hasSeenTutorial = value;
            SavePlayerPrefs();
        }
    }

    public AEShip[] Ships
    {
        get { return ships; }
    }

    public AELevel[] Levels
    {
        get { return levels; }
    }

    public AEPlayer Player
    {
        get { return player; }
    }

    public bool IsReady
    {
        get { return isReady; }
    }

    public int SelectedShip
    {
        get { return userPrefs.selectedShip; }
        set
        {
            userPrefs.selectedShip = value;
            SavePlayerPrefs();
        }
    }




    /* APIS AND SERVICES CALLS */
    public void UpdateUserInfo(string name)
    {
        player.name = name;
        // Sends the new name as the event argument; the name is not saved here.
        AEEventManager.TriggerEvent(AEEventManager.evPlayerInfoChanged, name);
    }

}
