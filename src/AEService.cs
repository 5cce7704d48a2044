/*
 * Lazily builds a shared service that, on first access, creates the in-app purchase manager and
 * the ads manager and exposes them through read-only properties.
 */
using UnityEngine;

public class AEService
{
    private static AEService sharedInstance = null;

    private bool isReady;

    private AEIAPManager iapManager;
    private AEAdsManager adsManager;

    public AEService()
    {

    }

    #region Public Properties

    public static AEService SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                // Assign value
                sharedInstance = new AEService();
                // A freshly constructed instance always has isReady false, so Initialize runs
                // exactly once, right after creation.
                if (!sharedInstance.isReady)
                {
                    sharedInstance.Initialize();
                }
            }
            return sharedInstance;
        }
    }
    #endregion


    public void Initialize()
    {
        InitializeStore();
        InitializeAds();
        // Marked ready only after both managers exist.
        isReady = true;
    }

    private void InitializeStore()
    {
        //set up store
        iapManager = new AEIAPManager();
    }

    private void InitializeAds()
    {
        //set up ads
        adsManager = new AEAdsManager();
    }

    public AEIAPManager IAPManager{
        get { return iapManager;} 
    }

    public AEAdsManager AdsManager{
        get { return adsManager;} 
    }
}
