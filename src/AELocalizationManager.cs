/*
 * Loads one language's key/value strings from a JSON file under streaming assets the first time
 * the shared instance is read, and answers lookups from the resulting dictionary. The system
 * language picks the file: Spanish gets the es file, and every other language gets the en file.
 */
using System.Collections.Generic;
using UnityEngine;

public class AELocalizationManager
{

    private static AELocalizationManager sharedInstance;

    private Dictionary<string, string> localizedText;
    private bool isReady = false;
    private string missingTextString = "Localized text not found";

    #region public properties
    public static AELocalizationManager SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance =  new AELocalizationManager();
                sharedInstance.Initialize();
            }
            return sharedInstance;
        }
    }
    #endregion

    void Initialize(){
        string lang = "localized_en";
        Debug.Log("Device Language: " + Application.systemLanguage.ToString());
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish:
                lang = "localized_es";
                break;
        }

        LoadLocalizedText("json/Localized/" + lang + ".json");
    }

    void LoadLocalizedText(string fileName)
    {
        localizedText = new Dictionary<string, string>();

        string jsonFile = AEUtilities.SharedInstance.LoadJSONFile(fileName);
        if(!string.IsNullOrEmpty(jsonFile)){
            AELocalizationData loadedData = JsonUtility.FromJson<AELocalizationData>(jsonFile);

            // Keys must be unique, since Dictionary.Add throws on a repeated key.
            for (int i = 0; i < loadedData.items.Length; i++)
            {
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }

            Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
        }
        else{
            Debug.LogError("Cannot find file!");
        }

        // Set even when the file was missing, so IsReady reports that loading was attempted, not
        // that any text exists.
        isReady = true;
            
    }

    public string GetLocalizedValue(string key, bool upper = true)
    {
        // A missing key returns the fallback text unchanged, while a found value is upper-cased by
        // default, so "Play" comes back as "PLAY".
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
            if(upper) result = result.ToUpper();
        }

        return result;
    }

    public bool IsReady
    {
        get
        {
            return isReady;
        }
    }


}
