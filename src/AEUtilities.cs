/*
 * Shared helper for scene loading with analytics screen tagging, rendering and frame-rate
 * settings, JSON and image loading from streaming assets, native sharing, and safe-area lookup.
 * The instance holds no state of its own, and the design resolution is a static value. Other
 * classes reach it through SharedInstance, for example the localization manager for JSON and the
 * safe-area adapter for the screen inset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Firebase.Analytics;
using UnityEngine;

public class AEUtilities 
{

    private static AEUtilities sharedInstance = null;
    private static Vector2 designRes = new Vector2(2272, 1536);


    #region Public Properties

    public static AEUtilities SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                // Assign value
                sharedInstance = new AEUtilities();
            }
            return sharedInstance;
        }
    }

    public static Vector2 DesignResolution
    {
        get
        {
            return designRes;
        }
    }

    #endregion

    public bool IsLowResDevice(){
        Debug.Log("Screen.width : " + Screen.width + " Screen.height" + Screen.height);

        // True only when the screen is at most 1500 pixels wide.
        if(Screen.width <= 1500){
            return true;
        }else{
            return false;
        }
    }

    public void LoadGameplayScene(int level){
        FirebaseAnalytics.SetCurrentScreen("Level_"+level, "AEGameplayController");
        // Gameplay build indices start three above the level number, so level 1 loads scene 4.
        LoadingScreenManager.LoadScene(level + 3);
    }

    public void LoadHangarScene(){
        FirebaseAnalytics.SetCurrentScreen("HangarScreen", "AEHangarController");
        LoadingScreenManager.LoadScene(2);
    }

    public void UnloadUnusedAssets(){
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void SetWhiteEffectActive(GameObject obj, bool mode, MaterialPropertyBlock propBlock){
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();

        // One property block is written and shared by every renderer under obj, including obj's
        // own renderer, and it replaces whatever block each renderer had.
        propBlock.SetFloat("_ForceWhite",mode ? 1 : 0);
        foreach(var rend in renderers){
            rend.SetPropertyBlock(propBlock);
        }
    }

    public void SetPixelLightCount(int count){
        // Only writes and logs when the count actually changes.
        if(QualitySettings.pixelLightCount != count){
            QualitySettings.pixelLightCount = count;
            Debug.Log("pixelLightCount changed to " + QualitySettings.pixelLightCount);
        }
    }

    public void SetTargetFrameRate(int rate){
        Application.targetFrameRate = rate;
    }

    public string LoadJSONFile(string url){
        string filePath = Path.Combine(Application.streamingAssetsPath, url);
        Debug.Log("json url : " + url);
        Debug.Log("filePath url : " + filePath);

        string dataAsJson;

        // Android reads through a web request, since streaming assets there sit inside the
        // compressed package. The loop spins until the request finishes, so the call blocks. Other
        // platforms read the file directly and return an empty string when it is missing.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(filePath);
            while (!www.isDone) {}
            dataAsJson = www.text;
        }
        else if(File.Exists(filePath))
        {
            dataAsJson= File.ReadAllText(filePath);
        }else{
            Debug.Log("json " + url  +" doesn't exists");
            dataAsJson = string.Empty;
        }

        return dataAsJson;
    }


    public void RunNativeShare(string title, string text, string imgName){
        string filePath = Path.Combine(Application.streamingAssetsPath, "Share/" + imgName);
        NativeShare(title, text, filePath);
    }

    public void NativeShare(string title,string text, string filePath){



        new NativeShare().SetSubject(title).SetTitle(title).SetText(text).AddFile(filePath).Share();
    }




    public System.Collections.IEnumerator LoadImage(string imgName, System.Action<string> callback)
    {

        
        string url = Path.Combine(Application.streamingAssetsPath, "Share/" + imgName);

        using (WWW www = new WWW(url))
        {

            // Coroutine: resumes once the download completes, then writes the texture as JPEG
            // bytes to a fixed cache path and passes that path to the callback.
            yield return www;

            string filePath = Path.Combine(Application.temporaryCachePath, "shared_img.png");
            File.WriteAllBytes(filePath, www.texture.EncodeToJPG());

            callback(filePath);
        }
    }

    public bool NextLevelAvailable(int level){
        // True when another entry follows this index; with 10 levels, 8 gives true and 9 gives
        // false.
        return level < AEDataController.SharedInstance.Levels.Length - 1;
    }

    public Rect GetSafeArea(){
        Rect safeArea = Screen.safeArea;
        Debug.Log("safe area - x: " + safeArea.x + " y: " + safeArea.y + " w: " + safeArea.width + " h: " + safeArea.height);

        return safeArea;
    }


}
