/*
 * Lazily created shared instance that opens the Android rating link from AEConfig. On any other
 * platform RateGame does nothing.
 */
using UnityEngine;

public class AERateManager  {


    #region Public Properties
    /// <summary>
    /// Created on first read and never reset.
    /// </summary>
    public static AERateManager SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = new AERateManager();
            }
            return sharedInstance;
        }
    }
    #endregion

    private static AERateManager sharedInstance = null;


    public void RateGame(){
        if (Application.platform == RuntimePlatform.Android)
        {
            OpenRateURL(AEConfig.rateAndroidURL);
        }
    }

    private void OpenRateURL(string rateURL){
        Application.OpenURL(rateURL);
    }
}
