/*
 * Shows one entry of the level-select list. SetData puts the level's icon in place, and UpdateData
 * redraws everything else from the level's unlock flag and the best score that MapsManager holds
 * for Index. Unlocked slots get a full-alpha clickable icon, a coloured best bar, any saved
 * screenshot and, on the last unlocked level, a limit marker. Locked slots are dimmed and explain
 * how to unlock them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelListSlot : MonoBehaviour
{
    public MapDatas Level;
    public int Index;

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    // The sprite made from the saved screenshot, with its texture; each update replaces it.
    private Sprite _screenshotSprite;

    public void SetData()
    {
        references.Icon.sprite = Level.m_LevelIcon;
        UpdateData();
    }

    public void UpdateData()
    {
        references.IconBest.gameObject.SetActive(false);
        // Best is a coverage percentage. It drives the screenshot, the crowns at 100 or more, and
        // the bar and text at the end.
        float best = MapsManager.Instance.GetBestForLevel(Index);

        if (Level.m_Unlocked)
        {
            references.Icon.color = references.Icon.color.SetAlpha(1F);
            GetComponent<Button>().interactable = true;

            references.BestBarContainer.SetActive(true);
            references.BestText.gameObject.SetActive(true);

            references.TextUnlock.gameObject.SetActive(false);
            references.TextUnlockUnknow.gameObject.SetActive(false);


            // A positive best means the level has been played, so a screenshot saved under the
            // level's m_Order may exist. Without that file, IconBest stays hidden.
            if (best > 0F)
            {

                string path = Application.persistentDataPath + "/" + "MapsScreenshot_" + Level.m_Order + ".png";

                if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path)) {
                    // The previous sprite and its texture are destroyed first, so repeated updates
                    // don't keep every loaded texture alive.
                    if (_screenshotSprite != null)
                    {
                        Destroy(_screenshotSprite.texture);
                        Destroy(_screenshotSprite);
                    }
                    byte[] bytes = System.IO.File.ReadAllBytes(path);
                    // LoadImage resizes the 1×1 placeholder to the image's real size, so the
                    // sprite rect uses the loaded width and height.
                    Texture2D texture = new Texture2D(1, 1);
                    texture.LoadImage(bytes);
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    references.IconBest.sprite = sprite;
                    _screenshotSprite = sprite;
                    references.IconBest.gameObject.SetActive(true);
                }

                references.BestText.color = MapsManager.Instance.GetBestColorShadowForLevel(Index);
                references.BestBarFill.color = MapsManager.Instance.GetBestColorForLevel(Index);
                references.BestBarShadow.color = MapsManager.Instance.GetBestColorShadowForLevel(Index);
            }

            references.Crowns.SetActive(best >= 100F);

            if (Index == MapsManager.Instance.LastUnlockLevel())
            {
                references.Limit.gameObject.SetActive(true);

                // Maps the unlock value onto a 307-unit bar centred at zero. For example, an
                // m_UnlockValue of 49 gives -153.5 + 50/100 × 307 = 0, the middle of the bar.
                float pos = -153.5F + ((Level.m_UnlockValue + 1) / 100F * 307);

                references.Limit.transform.localPosition = new Vector2(pos, references.Limit.transform.localPosition.y);
            }
            else
            {
                references.Limit.gameObject.SetActive(false);
            }
        }
        else
        {
            references.Crowns.SetActive(false);

            references.Icon.color = references.Icon.color.SetAlpha(0.6F);
            GetComponent<Button>().interactable = false;

            references.BestBarContainer.SetActive(false);
            references.BestText.gameObject.SetActive(false);

            // Only the slot right after the last unlocked level shows the required percentage,
            // which comes from the previous level's m_UnlockValue. With LastUnlockLevel 3, slot 4
            // shows the requirement and slot 5 shows the other text.
            if (Index > MapsManager.Instance.LastUnlockLevel() + 1)
            {
                references.TextUnlockUnknow.gameObject.SetActive(true);
                references.TextUnlock.gameObject.SetActive(false);

            }
            else
            {
                references.TextUnlock.gameObject.SetActive(true);
                references.TextUnlockUnknow.gameObject.SetActive(false);

                references.TextUnlock.text = "Cover " + MapsManager.Instance.GetLevelList()[Index - 1].m_UnlockValue + "% of the precedent map to unlock";
            }
        }

        // This runs for locked slots too. F2 turns 72.5 into "72.50%", and both bars fill to
        // 0.725.
        references.BestText.text = best.ToString("F2") + "%";
        references.BestBarFill.fillAmount = MapsManager.Instance.GetBestForLevel(Index) / 100F;
        references.BestBarShadow.fillAmount = MapsManager.Instance.GetBestForLevel(Index) / 100F;
    }

    public void SelectLevel()
    {
        MapsManager.Instance.SetCurrentLevel(Index);
        GameManager.instance.PlayInMap();
    }



    [System.Serializable]
    public class EditorReferences
    {
        public Image Icon;
        public Image IconBest;

        public Text BestText;
        public Image BestBarFill;
        public Image BestBarShadow;
        public GameObject BestBarContainer;

        public Text TextUnlock;
        public Text TextUnlockUnknow;
        public GameObject Crowns;


        public Image Limit;

    }
}
