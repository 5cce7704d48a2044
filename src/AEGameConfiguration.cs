/*
 * Keeps the selected planetary system, planet and ship in static storage for the life of the
 * process, exposed through AEGameConfiguration's properties. ResetConfig sets all three back to 0.
 * Values are not range-checked, so any int can be stored.
 */
using UnityEngine;

public class LevelConfig {
    public int planetarySystem = 0;
    public int planet = 0;

    public void Reset()
    {
        planetarySystem = 0;
        planet = 0;
    }
}

public class ShipConfig {
    public int selectedShip = 0;

    public void Reset()
    {
        selectedShip = 0;
    }
}

public static class AEGameConfiguration
{
    /// <summary>
    /// Created once when the class is first used and never replaced; only their fields change.
    /// </summary>
    static LevelConfig levelConfig = new LevelConfig();
    static ShipConfig shipConfig = new ShipConfig();

    public static int PlanetarySystem {
        get { return levelConfig.planetarySystem; }
        set { levelConfig.planetarySystem = value; }
    }

    public static int Planet {
        get { return levelConfig.planet; }
        set { levelConfig.planet = value; }
    }

    public static int SelectedShip {
        get { return shipConfig.selectedShip; }
        set { shipConfig.selectedShip = value; }
    }

    public static void ResetConfig()
    {
        levelConfig.Reset();
        shipConfig.Reset();
    }
}
