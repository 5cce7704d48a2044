/*
 * Serializable shapes for the levels JSON read through JsonUtility.
 */
using System;

[Serializable]
public class AELevels
{
    public AELevel[] levels;
}

[Serializable]
public class AELevel
{
    public int id;
    public string name;
    public int pSystem = -1;
    public bool blocked = true;
}
