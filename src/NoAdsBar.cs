/*
 * Pulses the no-ads image and starts a purchase. Flash first runs one second after Start: it
 * resets alpha to about 0.5, fades to about 0.25 over one second, waits another second, then calls
 * itself, and it stops once the object is inactive. TryBuyNoAds disables the button until
 * NoAdsBuyFailed re-enables it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoAdsBar : MonoBehaviour
{
    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private void Start()
    {
        Invoke("Flash", 1);
    }

    void Flash()
    {
        if (gameObject.activeSelf)
        {
            references.NoAds.color = new Color(1, 1, 1, 0.5019608F);
            DOTween.Sequence()
                .Append(references.NoAds.DOFade(0.25490198F, 1F))
                .AppendInterval(1F)
                .OnComplete(Flash);
        }
    }

    public void TryBuyNoAds()
    {
        references.NoAdsButton.interactable = false;

        PurchaseManager.Instance.BuyNoAds();
    }

    public void NoAdsBuyFailed()
    {
        references.NoAdsButton.interactable = true;
    }

    [System.Serializable]
    public class EditorReferences
    {
        public Image NoAds;
        public Button NoAdsButton;
    }
}
