/*
 * Scrolls the background strip leftward and wraps it, loads the level image and runs the
 * end-of-level sequence. WinAni reports failure or completion when the SDK switch is on and opens
 * the game-over page; on success it first removes the level and shrinks its background.
 * PlayTweenkleAni starts one looping twinkle coroutine per star and records them so
 * StopTweenkleAni can hide the stars and stop them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameBgLogic : MonoBehaviour {
    public GameBgView view;
    private Vector3 bgFirstPosition;
    private List<Coroutine> tweenkleCoroutineList;
    private void Start()
    {
        bgFirstPosition = view.rollingBG.transform.localPosition;   
    }
    private void Update()
    {
        // Once the strip passes -2289 it jumps back to the origin, giving an endless scroll.
        if (view.rollingBG.transform.localPosition.x < -2289)
        {
            view.rollingBG.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            // Moves left at GameData.rollbgSpeed units per second.
            view.rollingBG.Translate(-1 * Time.deltaTime * GameData.rollbgSpeed, 0, 0);
        }
    }

    public void SetLevelBG(int levelID)
    {
        LevelConfig lc = LevelConfig.Get(levelID);
        // Loads the image at "LevelsBg0/" plus the level's picture name plus "_a".
        string url = "LevelsBg0/" + lc.picture+"_a";
        UIUtil.SetImage(view.levelBG,url);
    }

    public IEnumerator WinAni(int levelID,int levelProgress)
    {
        GameData.gamePageLogic.view.newManGuideViedeo.gameObject.SetActive(false);
        // Progress below the one-star threshold takes the fail path; anything at or above it
        // counts as a finish.
        if (levelProgress < GameData.one_starPercentage)//确定进度是否达标
        {
            if (SDKManager.umengSwitch) {
               GameData.sdkManager.sdkRoot.UmengFailLevel(levelID.ToString());
            }
            yield return new WaitForSeconds(1f);
            GameData.trueUIManager.gameOverPage.gameObject.SetActive(true);
            GameData.gameOverPageLogic.ShowWinOrFailPage(levelID.ToString(),levelProgress);
           
        }
        else
        {
            if (SDKManager.umengSwitch)
            {
                GameData.sdkManager.sdkRoot.UmengFinishLevel(levelID.ToString());
            }
            Destroy(GameObject.Find("LevelRoot").transform.GetChild(0).gameObject);
            yield return new WaitForSeconds(1f);
            // Timeline: level removed at 0 s, background shrinks from 1 s, page shows at 1.5 s,
            // twinkling stops at 2.15 s.
            view.levelBG.transform.DOScale(0, 0.5f);

            yield return new WaitForSeconds(0.5f);
            GameData.trueUIManager.gameOverPage.gameObject.SetActive(true);
            GameData.gameOverPageLogic.ShowWinOrFailPage(levelID.ToString(), levelProgress);
            yield return new WaitForSeconds(0.65f);
            StopTweenkleAni();


        }
    }
    /// <summary>
    /// 闪闪动画
    /// </summary>
    public void PlayTweenkleAni()
    {
        view.tweenkleGroup.gameObject.SetActive(true);
        // Replaced on each call; StopTweenkleAni stops only the coroutines in this list.
        tweenkleCoroutineList = new List<Coroutine>();
        for (int i = 0; i < view.tweenkleGroup.childCount; i++)
        {
            Transform tweenStar = view.tweenkleGroup.GetChild(i);
            Coroutine tweenkleCoroutine =  StartCoroutine(Tweenkle(tweenStar));
            tweenkleCoroutineList.Add(tweenkleCoroutine);
            
        }
    }
    /// <summary>
    /// 闪闪动画
    /// </summary>
    public void StopTweenkleAni()
    {
        view.tweenkleGroup.gameObject.SetActive(false);
        for (int i = 0; i < view.tweenkleGroup.childCount; i++)
        {
            Image star = view.tweenkleGroup.GetChild(i).GetComponent<Image>();
            // A zero-length fade makes each star transparent immediately.
            star.DOFade(0, 0);
        }
        if (tweenkleCoroutineList!=null)
        {
            for (int i = 0; i < tweenkleCoroutineList.Count; i++)
            {
                StopCoroutine(tweenkleCoroutineList[i]);
            }
        }
    }
    //对闪闪动画的大小和消失时间控制
    public IEnumerator Tweenkle(Transform tweenStar)
    {
        // A random 0.1 to 2 s start delay and starting scale keep stars out of step.
        float randomFloat = Random.Range(0.1f, 2);
        float randomScale = Random.Range(0.1f, 0.8f);
        tweenStar.GetComponent<Image>().DOFade(0, 0f);
        
        tweenStar.GetComponent<Image>().DOFade(1, 0.2f);
        tweenStar.DOScale(randomScale, 0f);
        yield return new WaitForSeconds(randomFloat);
        // Each star pulses to full size and down to 0.05 over a 1.6 s cycle until its coroutine is
        // stopped.
        while (true)
        {
            tweenStar.DOScale(1, 0.8f);
            yield return new WaitForSeconds(0.8f);
            tweenStar.DOScale(0.05f, 0.8f);
            yield return new WaitForSeconds(0.8f);

        }

    }

}
