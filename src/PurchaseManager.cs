/*
 * Registers six coin packs as consumables and adblock as a non-consumable, then starts Unity IAP
 * with this object as listener. The controller comes back in OnInitialized, and the Buy methods
 * need it there before they can start a purchase by list index. ProcessPurchase passes a finished
 * purchase to one of two static events, chosen by whether its id is in the consumable list.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Starts Unity IAP with the coin packs and adblock, and raises a completed purchase to its listeners.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so it is shared by all instances; it is null until OnInitialized runs and set back
    /// to null after a failed start.
    /// </summary>
    private static IStoreController storeController;

    /// <summary>
    /// Index i here is the same i the Bank's Pack button passes, and matches listBank[i].
    /// </summary>
    public string[] listConsumable = { "add_money_0", "add_money_1", "add_money_2", "add_money_3", "add_money_4", "add_money_5" };
    public string[] listNonConsumable = { "adblock" };

    public static event Action<PurchaseEventArgs> OnPurchaseConsumable;
    public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;

    private void Awake()
    {
        // A new store: listeners of an earlier scene go with the old one.
        OnPurchaseConsumable = null;
        OnPurchaseNonConsumable = null;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in listConsumable)
            builder.AddProduct(id, ProductType.Consumable);
        foreach (string id in listNonConsumable)
            builder.AddProduct(id, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(int index)
    {
        storeController.InitiatePurchase(listConsumable[index]);
    }

    public void BuyNonConsumable(int index)
    {
        storeController.InitiatePurchase(listNonConsumable[index]);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        storeController = null;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Any id that is not a consumable goes to the non-consumable event.
        if (Array.IndexOf(listConsumable, args.purchasedProduct.definition.id) >= 0)
        {
            if (OnPurchaseConsumable != null)
                OnPurchaseConsumable(args);
        }
        else if (OnPurchaseNonConsumable != null)
            OnPurchaseNonConsumable(args);
        // Returns Complete even when no listener is attached.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// A failed purchase changes nothing.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
    }
}
