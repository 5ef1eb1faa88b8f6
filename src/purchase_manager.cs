/*
 * Connects EasyMobile in-app purchasing to the UI. Once purchasing is initialized, setup caches
 * each configured product and its localized metadata. check writes a price or "Purchased" label
 * per product and turns ads off when "ads" is owned. The purchase handler applies product effects
 * and logs the "ads" purchase. ar_tx_price entries match EM_Settings products by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using EasyMobile;
using System;

public class purchase_manager : MonoBehaviour
{
    public static purchase_manager instance;
    public Text[] ar_tx_price;
    public static Dictionary<string, ProductMetadata> dic_prodData = new Dictionary<string, ProductMetadata>();
    List<IAPProduct> ar_prod = new List<IAPProduct>();
    List<ProductMetadata> ar_prodData = new List<ProductMetadata>();

    void Awake()
    {
        instance = GetComponent<purchase_manager>();
        InAppPurchasing.InitializeSucceeded += InAppPurchasing_InitializeSucceeded;
        InAppPurchasing.PurchaseCompleted += InAppPurchasing_PurchaseCompleted;
        // Handles the case where initialization already happened before these subscriptions were
        // made.
        if (InAppPurchasing.IsInitialized())
            setup();
    }

    void OnDisable()
    {
        InAppPurchasing.InitializeSucceeded -= InAppPurchasing_InitializeSucceeded;
        InAppPurchasing.PurchaseCompleted -= InAppPurchasing_PurchaseCompleted;
    }

    void InAppPurchasing_InitializeSucceeded()
    {
        setup();
    }

    void setup()
    {
        for(int i = 0; i < EM_Settings.InAppPurchasing.Products.Length; i++)
        {
            string name = EM_Settings.InAppPurchasing.Products[i].Name;
            ar_prod.Add(InAppPurchasing.GetIAPProductByName(name));
            ar_prodData.Add(InAppPurchasing.GetProductLocalizedData(name));

            // The static dictionary keys metadata by product name, so the purchase handler can
            // look up price and currency.
            dic_prodData[name] = ar_prodData[i];
        }

        check();
    }

    // Placing codes when the product is purchased in this function.
    void InAppPurchasing_PurchaseCompleted(IAPProduct obj)
    {
        ProductMetadata md = new ProductMetadata();

        //log
        bool bl_log = false;
        switch (obj.Name)
        {
            case ("ads"):
                ads_manager.instance.bl_ads = false;
                bl_log = true;
                break;
       
            default:
                break;
        }

        //log
        md = dic_prodData[obj.Name];
        if(bl_log)
        {
            // Converts the metadata's decimal localizedPrice to double for the analytics call and
            // passes it with the ISO currency code.
            renveria_igaworks.adbrixPurchase(null, obj.Id, obj.Name, Convert.ToDouble(md.localizedPrice), 1, md.isoCurrencyCode, null);
        }

        ui_manager.close("main/noAds");
       
        check();
    }

    public void check()
    {
        if (!InAppPurchasing.IsInitialized())
        {
            return;
        }
   
        // Uses ar_tx_price's index into EM_Settings products, so ar_tx_price must not have more
        // entries than there are configured products.
        for(int i =0; i < ar_tx_price.Length; i++)
        {
            if(InAppPurchasing.IsProductOwned(EM_Settings.InAppPurchasing.Products[i].Name))
            {
               ar_tx_price[i].text = "Purchased";
            }
            else
            {
                ar_tx_price[i].text = ar_prodData[i].localizedPriceString;
            }
        }

        if (InAppPurchasing.IsProductOwned("ads"))
        {
            ads_manager.instance.bl_ads = false;
            bt_noAds.instance.check();
        }
    }

    public void purchase(string code)
    {
        if (InAppPurchasing.IsInitialized())
        {
            // Does nothing before initialization, so a tap at that point is dropped without
            // feedback.
            InAppPurchasing.Purchase(code);
        }
    }
}
