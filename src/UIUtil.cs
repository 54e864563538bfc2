using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class UIUtil
{
    /// <summary>
    /// Replaces the button's listeners, so a page that registers again on each show runs its click once.
    /// </summary>
    public static void BtnRegister(Button button, UnityAction action)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    public static void SetImage(Image image, string path)
    {
        image.sprite = Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// The scene's "Tips" pop-up shows text: it scales in over changeTime, stays stayTime and scales out.
    /// </summary>
    public static void ShowTips(float changeTime, float stayTime, string text)
    {
        Transform tips = GameObject.Find("Tips").transform;
        tips.GetComponent<Text>().text = text;
        tips.DOScale(0, 0);
        tips.DOScale(1, changeTime).OnComplete(() =>
        {
            tips.DOScale(1, stayTime).OnComplete(() =>
            {
                tips.DOScale(0, changeTime);
            });
        });
    }
}
