/*
 * Holds the array of key/value entries that a localization JSON file deserializes into.
 */
using UnityEngine;

[System.Serializable]
public class AELocalizationData
{
    public AELocalizationItem[] items;
}
