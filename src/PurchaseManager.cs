/*
 * Handles in-app purchases through DalmevanSauce, registering itself as the purchase delegate in
 * Awake. Only the no-ads product is acted on: success enables premium and hides the no-ads bar,
 * and failure tells the bar. The bar is also hidden at Start when premium is already active.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IPurchaseDelegate {

    public static PurchaseManager Instance;

    public NoAdsBar NoAdsBar;

    void Awake()
    {
        Instance = this;
        DalmevanSauce.RegisterPurchaseDelegate(this);
    }

    void Start ()
    {
        if (DalmevanSauce.IsPremium())
        {
            NoAdsBar.gameObject.SetActive(false);
        }
    }

    public void OnInitializeSuccess()
    {
    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {
    }

    /// <summary>
    /// Purchases of any other product id are ignored.
    /// </summary>
    public void OnPurchaseComplete(string productId)
    {
        if (productId == "com.example.arena.iap.noads")
        {
            DalmevanSauce.EnablePremium();
            NoAdsBar.gameObject.SetActive(false);
        }
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {
        if (productId == "com.example.arena.iap.noads")
        {
            NoAdsBar.NoAdsBuyFailed();
        }
    }

    public void BuyNoAds()
    {
        DalmevanSauce.Purchase("com.example.arena.iap.noads");
    }

    public void RestoreIap()
    {
        DalmevanSauce.RestorePurchases();
    }
}
