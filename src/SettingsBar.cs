/*
 * Opens and closes the settings panel. TriggerSettings slides the bar 90 units and spins the gear
 * to show or hide the restore, policy and vibration options, while HideSettings snaps the panel
 * shut at once. The remaining handlers forward to PurchaseManager, DalmevanSauce and GameManager.
 * _settingsOpened records which way the next toggle goes, and the vibration icons mirror
 * GameManager's vibration flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingsBar : MonoBehaviour
{
    private bool _settingsOpened = false;

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private void Start()
    {
        // Shows only the icon that matches the stored vibration setting; the other stays inactive.
        if (GameManager.instance.Vibrations)
        {
            references.VibrationOnImage.gameObject.SetActive(true);
            references.VibrationOffImage.gameObject.SetActive(false);
        }
        else
        {
            references.VibrationOnImage.gameObject.SetActive(false);
            references.VibrationOffImage.gameObject.SetActive(true);

        }
    }

    public void TriggerSettings()
    {
        // Closing moves the bar up by 90 and opening moves it down by 90, both relative to the
        // current y, so the two must alternate from a resting position.
        if (_settingsOpened)
        {
            float currentPos;

            currentPos = transform.localPosition.y;

            // The settings button stays disabled until the 0.3 s move completes, so a second press
            // cannot start a move from a mid-tween position.
            references.SettingsButton.interactable = false;
            transform.DOLocalMoveY(currentPos + 90, 0.3F).OnComplete(() => references.SettingsButton.interactable = true);
            references.SettingImage.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3F);
            _settingsOpened = false;

            references.RestoreImage.DOFade(0F, 0.3F);
            references.PolicyImage.DOFade(0F, 0.3F);

            // Both vibration icons are faded, but only the active one is visible.
            references.VibrationOnImage.DOFade(0F, 0.3F);
            references.VibrationOffImage.DOFade(0F, 0.3F);


            // Option buttons are disabled while hidden so their faded images cannot be clicked.
            references.RestoreButton.interactable = false;
            references.PolicyButton.interactable = false;
            references.VibrationButton.interactable = false;
        }
        else
        {
            float currentPos;

            currentPos = transform.localPosition.y;

            references.SettingsButton.interactable = false;
            transform.DOLocalMoveY(currentPos - 90, 0.3F).OnComplete(() => references.SettingsButton.interactable = true);
            references.SettingImage.transform.DOLocalRotate(new Vector3(0, 0, -225), 0.3F);
            _settingsOpened = true;

            // Options fade in to about a quarter alpha.
            references.RestoreImage.DOFade(0.2549019607843137F, 0.3F);
            references.PolicyImage.DOFade(0.2549019607843137F, 0.3F);

            references.VibrationOnImage.DOFade(0.2549019607843137F, 0.3F);
            references.VibrationOffImage.DOFade(0.2549019607843137F, 0.3F);

            references.RestoreButton.interactable = true;
            references.PolicyButton.interactable = true;
            references.VibrationButton.interactable = true;

        }
    }

    public void HideSettings()
    {
        if (_settingsOpened)
        {
            float currentPos;

            currentPos = transform.localPosition.y;

            references.SettingsButton.interactable = false;
            // Zero-duration tweens apply at once. The bar is set to a fixed anchored y of 105.5
            // instead of moving by 90.
            GetComponent<RectTransform>().DOAnchorPosY(105.5f, 0f).OnComplete(() => references.SettingsButton.interactable = true);
            references.SettingImage.transform.DOLocalRotate(new Vector3(0, 0, 0), 0F);
            _settingsOpened = false;

            references.RestoreImage.DOFade(0F, 0F);
            references.PolicyImage.DOFade(0F, 0F);

            references.VibrationOnImage.DOFade(0F, 0F);
            references.VibrationOffImage.DOFade(0F, 0F);


            references.RestoreButton.interactable = false;
            references.PolicyButton.interactable = false;
            references.VibrationButton.interactable = false;
        }
    }

    public void TriggerRestore()
    {
        PurchaseManager.Instance.RestoreIap();
    }

    public void TriggerPolicy()
    {
        DalmevanSauce.ShowGDPRSettings();
    }


    public void TriggerVibration()
    {
        // The returned state decides which icon is shown.
        var state = GameManager.instance.SetVibration();
        if (state)
        {
            references.VibrationOnImage.gameObject.SetActive(true);
            references.VibrationOffImage.gameObject.SetActive(false);
        }
        else
        {
            references.VibrationOnImage.gameObject.SetActive(false);
            references.VibrationOffImage.gameObject.SetActive(true);

        }
    }


    [System.Serializable]
    public class EditorReferences
    {
        public Image SettingImage;
        public Button SettingsButton;

        public Image RestoreImage;
        public Button RestoreButton;

        public Image PolicyImage;
        public Button PolicyButton;

        public Image VibrationOnImage;
        public Image VibrationOffImage;
        public Button VibrationButton;
    }
}
