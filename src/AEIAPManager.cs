using System;
using UnityEngine;
using Stores;

public class AEIAPManager
{
    /* store products */
    private const string gemsPackId = "gemspack";
    private const string doublerId = "doubler";
    private const string adRemovalId = "adremoval";

    /* ships are bought with gems, e.g. "ship1" */
    private const string shipPurchasePrefix = "ship";

    public AEIAPManager()
    {
        AppStore.Initialize(new string[] { gemsPackId, doublerId, adRemovalId });
    }

    public static string GetShipPurchaseId(int shipId)
    {
        return shipPurchasePrefix + shipId;
    }

    /// <summary>
    /// Store products carry the store's localized price; ships carry their gem price. Unknown ids
    /// return null.
    /// </summary>
    public AEPurchase GetPurchase(string id)
    {
        if (id == gemsPackId || id == doublerId || id == adRemovalId)
        {
            Product product = AppStore.GetProduct(id);
            string lPrice = product != null ? product.localizedPriceString : string.Empty;

            return new AEPurchase(id, id, false, 0f, lPrice);
        }

        int shipId;
        if (id.StartsWith(shipPurchasePrefix) && int.TryParse(id.Substring(shipPurchasePrefix.Length), out shipId))
        {
            AEShip[] ships = AEDataController.SharedInstance.Ships;

            if (shipId >= 0 && shipId < ships.Length)
            {
                return new AEPurchase(id, id, true, ships[shipId].price, string.Empty);
            }
        }

        Debug.LogError("unknown purchase " + id);
        return null;
    }

    public void BuyShip(int shipId, Action<bool, string> callback)
    {
        AEDataController dataController = AEDataController.SharedInstance;
        int price = dataController.Ships[shipId].price;

        // AEDataController.BuyShip does not check the balance, so it is checked here.
        if (dataController.Player.gems >= price)
        {
            dataController.BuyShip(shipId, price);
            callback(true, null);
        }
        else
        {
            callback(false, GetLocalizedError("err_gems"));
        }
    }

    public void BuyGems(Action<bool, string> callback)
    {
        AppStore.Purchase(gemsPackId, (bool paid, string error) =>
        {
            if (paid)
            {
                AEDataController.SharedInstance.AddGems(AEConfig.purGemsAmount);
                AESoundManager.Instance.PlayIAPGemsSound();
                callback(true, null);
            }
            else
            {
                Debug.Log("gems pack not purchased: " + error);
                callback(false, GetLocalizedError("err_purchase"));
            }
        });
    }

    public void BuyDoubler(Action<bool, string> callback)
    {
        AppStore.Purchase(doublerId, (bool paid, string error) =>
        {
            if (paid)
            {
                AEDataController.SharedInstance.ActiveGemsDoubler();
                AESoundManager.Instance.PlayIAPDoublerSound();
                callback(true, null);
            }
            else
            {
                Debug.Log("doubler not purchased: " + error);
                callback(false, GetLocalizedError("err_purchase"));
            }
        });
    }

    /// <summary>
    /// Only non-consumables come back from the store: the doubler and the ad removal.
    /// </summary>
    public void RestorePurchases(Action<bool, string> callback)
    {
        AppStore.RestorePurchases((bool success, string[] restoredIds) =>
        {
            if (success && restoredIds != null)
            {
                AEDataController dataController = AEDataController.SharedInstance;

                foreach (string id in restoredIds)
                {
                    if (id == doublerId)
                    {
                        dataController.ActiveGemsDoubler();
                    }
                    else if (id == adRemovalId)
                    {
                        dataController.Player.adsRemoved = true;
                        dataController.SavePlayerProgress();
                    }
                }
            }

            callback(success, success ? null : GetLocalizedError("err_restore"));
        });
    }

    private string GetLocalizedError(string key)
    {
        return AELocalizationManager.SharedInstance.GetLocalizedValue(key, true);
    }
}
