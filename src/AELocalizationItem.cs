/*
 * One localization entry, mapping a text key to its translated string.
 */
using UnityEngine;

[System.Serializable]
public class AELocalizationItem
{
    public string key;
    public string value;
}
