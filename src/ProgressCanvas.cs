/*
 * Drives a fill bar that follows a target and destroys itself once FollowTarget's target is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProgressCanvas : MonoBehaviour
{
    [SerializeField]
    public EditorReferences references = new EditorReferences();

    void Update()
    {
        if (!GetComponent<FollowTarget>().references.target)
            Destroy(gameObject);
    }

    #region Template Methods



    /// <summary>
    /// amount is a percentage, so 30 tweens the fill to 0.3 over 0.3 s. With passedLevel, the bar
    /// first fills to 1 and then drops to the new value, taking 0.15 s for each step.
    /// </summary>
    public void SetFill(int amount, bool passedLevel = false)
    {
        if (passedLevel)
        {
            DOTween.Sequence()
                .Append(references.LevelProgress.DOFillAmount(1, 0.15f))
                .Append(references.LevelProgress.DOFillAmount(amount / 100F, 0.15f));
        }
        else
        {
            references.LevelProgress.DOFillAmount(amount / 100F, 0.3f);
        }
    }

    public void SetLevelBarColor(Color color)
    {
        references.LevelProgress.color = color;
    }

    [System.Serializable]
    public class EditorReferences
    {
        public Image LevelProgress;
    }
    #endregion

}
