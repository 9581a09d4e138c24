using DG.Tweening;
using UnityEngine;

/// <summary>
/// The panel shown when a mission is won; its next button starts the next mission.
/// </summary>
public class WinView : MonoBehaviour
{
    /// <summary>
    /// The panel's entrance: it grows in.
    /// </summary>
    public void showEf()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutSine);
    }

    public void clickNext()
    {
        AudioManager.PlayEffectAudio("button_press", false, false);
        gameObject.SetActive(false);
        MainMenuView.m_this.nextMiss();
    }
}
