/*
 * Drives a full-screen fade for transitions and a spinning wait indicator whose callback acts as a
 * timeout unless the indicator is closed first. Only one wait coroutine runs at a time, and
 * waitMaskC tracks it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameMaskLogic : MonoBehaviour
{
    public GameMaskView view;

    private Coroutine waitMaskC;

    public void MaskChange(float time,UnityAction callback)
    {
        // With time 0.5, the callback runs at 0.5 s while the mask is opaque, and the screen is
        // clear again at 1 s.
        view.mask.DOFade(0, 0);
        view.mask.DOFade(1, time).OnComplete(() =>
        {
            callback();
            view.mask.DOFade(0, time);
        });
    }

    public void OpenWaitMask(float duration, UnityAction callback)
    {
        Debug.Log("rotate");
        view.loading.gameObject.SetActive(true);
        if (waitMaskC != null)
        {
            StopCoroutine(waitMaskC);
            waitMaskC = null;
        }
        waitMaskC = StartCoroutine(LoadingRotate(0.05f,duration,callback));
    }

    public void CloseWaitMask()
    {
        view.loading.gameObject.SetActive(false);
        if (waitMaskC != null)
        {
            StopCoroutine(waitMaskC);
            waitMaskC = null;
        }
    }

    private IEnumerator LoadingRotate(float time,float duration,UnityAction callback)
    {
        Transform rotate = view.loading.Find("rotate");
        rotate.localRotation = Quaternion.Euler(Vector3.zero);
        float durationTime = 0;
        while (true)
        {
            // This is reached only on timeout, because CloseWaitMask stops the coroutine first. At
            // 18° every 0.05 s, the icon turns once a second.
            if (durationTime >= duration)
            {
                view.loading.gameObject.SetActive(false);
                callback();
                break;
            }
            rotate.Rotate(new Vector3(0, 0, -18f));

            yield return new WaitForSeconds(time);
            durationTime += time;
        }
    }
}
