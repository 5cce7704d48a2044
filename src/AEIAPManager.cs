/*
 * Puts the store and the gem economy behind one callback shape: each buy or restore call answers
 * with success and either null or a localized error. The constructor registers the three store
 * products with AppStore. Ships never reach the store. Their ids are built from the "ship" prefix,
 * priced in gems from AEDataController and paid from the player's balance. Store purchases go
 * through Purchase, which grants the reward only once the store reports payment. RestorePurchases
 * reapplies the doubler and the ad removal.
 */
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
        // Only the three store products are registered. Ships are bought with gems and need no
        // store entry.
        AppStore.Initialize(new string[] { gemsPackId, doublerId, adRemovalId });
    }

    public static string GetShipPurchaseId(int shipId)
    {
        // Ship 2 gives "ship2". GetPurchase reads the number back from the part after the prefix.
        return shipPurchasePrefix + shipId;
    }

    // Store products carry the store's localized price; ships ("ship1") carry their gem price.
    public AEPurchase GetPurchase(string id)
    {
        if (id == gemsPackId || id == doublerId || id == adRemovalId)
        {
            return new AEPurchase(id, id, false, 0f, AppStore.GetProduct(id).localizedPriceString);
        }

        // Any other id is taken as a ship id: "ship12" gives 12. An id without a numeric tail
        // makes int.Parse throw a FormatException.
        int shipId = int.Parse(id.Substring(shipPurchasePrefix.Length));
        return new AEPurchase(id, id, true, AEDataController.SharedInstance.Ships[shipId].price, string.Empty);
    }

    public void BuyShip(int shipId, Action<bool, string> callback)
    {
        AEDataController dataController = AEDataController.SharedInstance;
        int price = dataController.Ships[shipId].price;

        // AEDataController.BuyShip does not check the balance, so it is checked here.
        if (dataController.Player.gems >= price)
        {
            dataController.BuyShip(shipId, price);
            // Ship purchases answer at once. Store purchases answer only when AppStore calls back.
            callback(true, null);
        }
        else
        {
            callback(false, GetLocalizedError("err_gems"));
        }
    }

    public void BuyGems(Action<bool, string> callback)
    {
        Purchase(gemsPackId, () =>
        {
            AEDataController.SharedInstance.AddGems(AEConfig.purGemsAmount);
            AESoundManager.Instance.PlayIAPGemsSound();
        }, callback);
    }

    public void BuyDoubler(Action<bool, string> callback)
    {
        Purchase(doublerId, () =>
        {
            AEDataController.SharedInstance.ActiveGemsDoubler();
            AESoundManager.Instance.PlayIAPDoublerSound();
        }, callback);
    }

    // A paid purchase is granted; an unpaid one answers the localized error.
    private void Purchase(string productId, Action grant, Action<bool, string> callback)
    {
        AppStore.Purchase(productId, (bool paid, string error) =>
        {
            if (paid)
            {
                // The reward is granted before the callback, so the caller already sees the new
                // gems or doubler when it refreshes.
                grant();
                callback(true, null);
            }
            else
            {
                // The raw store error is only logged. The player sees the generic localized
                // message.
                Debug.Log(productId + " not purchased: " + error);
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
            // A success with no ids restores nothing but still reports success. Gem packs are not
            // restored.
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
                        // Ad removal is stored on the player and saved right here. The doubler
                        // goes through ActiveGemsDoubler.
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
