/*
 * Plays a one-time intro where story images fade out and grow one after another, keeping a button
 * visible until the last one ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StoryAnimation : MonoBehaviour
{
    public Image[] images;
    public GameObject stroryButton;
    public float animDuration;

    Sequence seq;

    // Use this for initialization
    public void Start()
    {

        // The key is set before playing, so later launches skip the intro.
        if (!PlayerPrefs.HasKey("firstOpen"))
        {
            PlayerPrefs.SetInt("firstOpen",1);
            StartStoryAnimation();
        }
    }

    public void StartStoryAnimation()
    {
        stroryButton.gameObject.SetActive(true);
        if(seq!=null)
            seq.Complete();

        seq = DOTween.Sequence();

        seq.Pause();

        for (int i = 0 ; i < images.Length; i++)
        {
            images[i].DOFade(1, 0);
            images[i].transform.DOScale(1, 0);
        }


        for (int i = 0; i < images.Length; i++)
        {
            // Image i starts at i*animDuration and runs for 0.75 of it; with animDuration 2 and
            // three images they start at 0, 2 and 4, and the button hides at 6.
            seq.Insert(i * animDuration , images[i].DOFade(0, animDuration * 0.75f).SetEase(Ease.OutExpo));
            seq.Insert(i * animDuration, images[i].transform.DOScale(1.5f, animDuration * 0.75f).SetEase(Ease.OutExpo));
        }

        seq.Play();

        seq.InsertCallback(animDuration * images.Length, ()=> { stroryButton.SetActive(false); });
    }
}
