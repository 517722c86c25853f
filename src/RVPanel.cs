/*
 * Runs a countdown for the rewarded-video offer. StartTimer empties the heart fill over
 * TimeToDisappear seconds while CountDown ticks the number down each second, then dismisses the
 * offer through GameManager.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RVPanel : MonoBehaviour
{
    [SerializeField]
    public EditorReferences references = new EditorReferences();

    public int TimeToDisappear = 5;
    private int _currentTime = 5;


    public void StartTimer()
    {
        references.FillHeart.fillAmount = 1;
        references.FillHeart.DOFillAmount(0, TimeToDisappear);
        references.TimeText.text = TimeToDisappear.ToString();
        _currentTime = TimeToDisappear;


        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        // With 5, the text shows 4 at once and reaches 0 after four one-second waits. Dismissal
        // follows one second later, 5 s in all.
        while(_currentTime > 0)
        {
            _currentTime--;
            references.TimeText.text = _currentTime.ToString();

            DOTween.Sequence()
                .Append(references.TimeText.transform.DOScale(1.2F, 0.2F))
                .Append(references.TimeText.transform.DOScale(1F, 0.3F));

            yield return new WaitForSeconds(1);
        }

        GameManager.instance.DismissRewardedVideo();
    }



    [System.Serializable]
    public class EditorReferences
    {
        public Image FillHeart;
        public Text TimeText;
    }
}
