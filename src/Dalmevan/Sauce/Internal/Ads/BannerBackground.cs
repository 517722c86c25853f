/*
 * Keeps a banner backdrop alive across scene loads and turns it on or off as BannerAd raises its
 * showing and hiding events, starting hidden.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
    public class BannerBackground : MonoBehaviour
    {
        private void Awake()
        {
            // DontDestroyOnLoad acts on root objects, so the parent is kept when one exists.
            DontDestroyOnLoad(transform.parent ? transform.parent.gameObject : gameObject);
        }

        void Start()
        {
            BannerAd.OnBannerShowing += Show;
            BannerAd.OnBannerHiding += Hide;
            Hide();
        }

        void OnDestroy()
        {
            // Unsubscribing stops these static events from calling into a destroyed object.
            BannerAd.OnBannerShowing -= Show;
            BannerAd.OnBannerHiding -= Hide;
        }

        void Hide()
        {
            gameObject.SetActive(false);
        }

        void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
