using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short text over the game, gone after a while: the round's tip, or the balls won.
/// </summary>
public class TipsDialogView : MonoBehaviour
{
    public Text m_txt;

    // Use this for initialization
    void Start()
    {
        Invoke("showEnd", 1.5f);
    }

    private void showEnd()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The round's tip, growing in.
    /// </summary>
    public static void showTipsEf(string str, Transform parent)
    {
        Transform tips = show(str, parent);
        tips.localScale = Vector3.zero;
        tips.DOScale(1f, 0.3f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// A plain tip such as "+5", rising.
    /// </summary>
    public static void showTips(string str, Transform parent)
    {
        show(str, parent).DOLocalMove(new Vector3(0, 1, 0), 1f);
    }

    private static Transform show(string str, Transform parent)
    {
        GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Tips"));
        tmpG.transform.SetParent(parent);
        tmpG.transform.localPosition = Vector3.zero;
        tmpG.transform.localScale = Vector3.one;
        tmpG.GetComponent<TipsDialogView>().m_txt.text = str;
        return tmpG.transform;
    }
}
