/*
 * Runs the in-game page: it shows the progress bar and lights up to three stars as level nodes are
 * used up, loads a level prefab and colours its pieces, and returns to the level-select page. It
 * also grants one extra fire try through a rewarded video button and shows the tutorial panels.
 * The ad flow, button presses and level end all meet in GameData statics such as
 * remainGetFireTimes, currentProgress and the fire lists. Most animation runs in endless
 * coroutines that drive DOTween tweens, and each handle field lets a restart stop the previous
 * loop first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GamePageLogic : MonoBehaviour
{
    /// <summary>
    /// Serialized view reference. OnEnable looks it up again on the same object, but Awake runs
    /// first and already reads it.
    /// </summary>
    public GamePageView view;
    GameData gamedata;

    /// <summary>
    /// Handles to the endless animation loops, kept so each loop can be stopped before it is
    /// restarted.
    /// </summary>
    Coroutine videoBtnC;
    Coroutine tipsC;
    Coroutine cellPhoneC;
    Coroutine arrowC;

    /// <summary>
    /// Whether each star has been awarded in the current level. SetCurrentPercentage sets them, and
    /// LoadLevel clears them.
    /// </summary>
    bool star1 = false;
    bool star2 = false;
    bool star3 = false;

    /// <summary>
    /// Runs before OnEnable, so both setup calls use the view reference assigned in the inspector.
    /// </summary>
    void Awake()
    {
        SetLanguageConfig();
        SetScreenConfig();
    }

    private void OnEnable()
    {
        gamedata = GameObject.Find("GameData").GetComponent<GameData>();
        view = this.transform.GetComponent<GamePageView>();
        ShowCurrentValue();
        UIUtil.BtnRegister(view.backBtn, OnBackBtnClick);
        // Starts the video-button pulse, which OnDisable stops through this handle.
        videoBtnC = StartCoroutine(PlayVideoAni_New(0.5f));
        UIUtil.BtnRegister(view.helpBtn,ShowNewManGuide_New);
        UIUtil.BtnRegister(view.videoBtn, () =>
        {
            if (SDKManager.csjSwitch)
            {
                // Opens a wait mask with a 6.5-second limit. If the video has not paid out by
                // then, the callback cancels it and shows a retry tip. On success, the reward
                // callback closes the mask first and then grants the try.
                GameData.maskLogic.OpenWaitMask(6.5f, () =>
                {
                    GameData.sdkManager.CsjCancelVideo();
                    string tips;
                    // Chinese and ChineseSimplified get the Chinese text; every other value falls back
                    // to English.
                    if (GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified || GameData.systemlanguage == (int)SystemLanguage.Chinese)
                    {
                        tips = "网络延迟,请重新尝试";
                    }
                    else
                    {
                        tips = "Network Exception,ReTry";
                    }
                    UIUtil.ShowTips(0.5f, 1f, tips);
                });
                GameData.sdkManager.CsjShowRewardVideo(SDKManager.CsjRewardVideoActionID.点火次数, () =>
                {
                    GameData.maskLogic.CloseWaitMask();
                    OnVideoButtonClick();
                }, null, null);
            }
            else if (SDKManager.upltvSwitch)
            {
                // Uses the same timeout handling as the branch above, with a different ad call.
                GameData.maskLogic.OpenWaitMask(6.5f, () =>
                {
                    GameData.sdkManager.CsjCancelVideo();
                    string tips;
                    if (GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified || GameData.systemlanguage == (int)SystemLanguage.Chinese)
                    {
                        tips = "网络延迟,请重新尝试";
                    }
                    else
                    {
                        tips = "Network Exception,ReTry";
                    }
                    UIUtil.ShowTips(0.5f, 1f, tips);
                });
                GameData.sdkManager.ShowPolyRewardVideo(SDKManager.PolyRewardVideoActionID.点火次数增加,(id, err) =>
                {
                    GameData.maskLogic.CloseWaitMask();
                    OnVideoButtonClick();
                });
            }
            else
            {
                // With both ad switches off, the reward is granted straight away.
                OnVideoButtonClick();
            }
        });
    }

    private void OnDisable()
    {
        if (videoBtnC != null)
        {
            StopCoroutine(videoBtnC);
        }
        videoBtnC = null;
    }

    //显示新手引导玩法
    void ShowNewManGuide()
    {
        StartCoroutine(mobileMove());
    }
    /// <summary>
    /// Rocks view.mobile every 0.02 s. For i from 0 to 39 it turns 1 degree one way, and for i from
    /// 40 to 80 it turns 1 degree back. One cycle is 81 steps, or about 1.6 s. The loop never ends
    /// by itself.
    /// </summary>
    IEnumerator mobileMove()
    {
        int i = 0;
        while (true)
        {
            if (i < 40)
            {
                view.mobile.Rotate(new Vector3(0f, 0f, -1f));
            }
            else
            {
                view.mobile.Rotate(new Vector3(0f, 0f, 1f));
            }
            yield return new WaitForSeconds(0.02f);
            i++;
            if (i > 80)
            {
                i = 0;
            }
        }
    }
    /// <summary>
    /// Copies each non-empty settings field into GameData and leaves empty fields unchanged. Text
    /// that int.Parse cannot read throws before the labels are refreshed.
    /// </summary>
    public void SetAllValue()
    {
        if (view.firstSpeedInput.text != string.Empty)
        {
            GameData.firemoveStartSpeed = int.Parse(view.firstSpeedInput.text);
        }
        if (view.maxSpeedInput.text != string.Empty)
        {
            GameData.firemoveMaxSpeed = int.Parse(view.maxSpeedInput.text);
        }
        if (view.fireRunOutSensitivityInput.text != string.Empty)
        {
            GameData.fireRunOutSensitivity = int.Parse(view.fireRunOutSensitivityInput.text);
        }
        if (view.fireBurningSensitivityInput.text != string.Empty)
        {
            GameData.fireBurningSensitivity = int.Parse(view.fireBurningSensitivityInput.text);
        }
        ShowCurrentValue();
    }

    public void ShowCurrentValue()
    {
        view.firstSpeedValue.text = "当前:" + GameData.firemoveStartSpeed.ToString();
        view.maxSpeedValue.text = "当前:" + GameData.firemoveMaxSpeed.ToString();
        view.fireRunOutSensitivityValue.text = "当前:" + GameData.fireRunOutSensitivity.ToString();
        view.fireBurningSensitivityValue.text = "当前:" + GameData.fireBurningSensitivity.ToString();
    }

    /// <summary>
    /// Progress is the share of nodes already removed. With maxNodeCount 200 and 50 nodes left, the
    /// fill is 0.75, the label reads "75%" and currentProgress is 75. The int cast truncates.
    /// </summary>
    public void SetCurrentPercentage()
    {
        view.progress.fillAmount = 1 - (float)GameData.allNode.Count / GameData.maxNodeCount;
        view.progressText.text = (int)((1 - (float)GameData.allNode.Count / GameData.maxNodeCount) * 100) + "%";
        GameData.currentProgress = (int)((1 - (float)GameData.allNode.Count / GameData.maxNodeCount) * 100);
        // The else-if chain awards at most one star per call, in order. A jump past two thresholds
        // lights the first star now and the second on the next call.
        if (GameData.currentProgress >= GameData.one_starPercentage && !star1)
        {
            star1 = true;
            Image star = view.starGroup.GetChild(0).GetComponent<Image>();
            Transform starBg = view.starBgGroup.GetChild(0);
            UIUtil.SetImage(star, "Images/GamePageUI/star2");
            StartCoroutine(PlayStarAni(star.transform, starBg));
        }
        else if (GameData.currentProgress >= GameData.two_starPercentage && !star2)
        {
            star2 = true;
            Image star = view.starGroup.GetChild(1).GetComponent<Image>();
            Transform starBg = view.starBgGroup.GetChild(1);
            UIUtil.SetImage(star, "Images/GamePageUI/star2");
            StartCoroutine(PlayStarAni(star.transform,starBg));
        }
        else if (GameData.currentProgress >= GameData.three_starPercentage && !star3)
        {
            star3 = true;
            Image star = view.starGroup.GetChild(2).GetComponent<Image>();
            Transform starBg = view.starBgGroup.GetChild(2);
            UIUtil.SetImage(star, "Images/GamePageUI/star2");
            StartCoroutine(PlayStarAni(star.transform,starBg));
        }
    }
    /// <summary>
    /// Resets all stars to the unlit sprite and then instantiates the level prefab named by the
    /// config's picture field. The prefab goes under the level root at the world origin with unit
    /// scale. The id must parse as an int.
    /// </summary>
    public GameObject LoadLevel(string levelID)
    {
        star1 = false;
        star2 = false;
        star3 = false;
        for (int i = 0; i < view.starGroup.childCount; i++)
        {
            Image star = view.starGroup.GetChild(i).GetComponent<Image>();
            UIUtil.SetImage(star, "Images/GamePageUI/star1");
        }
        LevelConfig config = LevelConfig.Get(int.Parse(levelID));
        GameObject level = Instantiate(Resources.Load<GameObject>("Levels/" + config.picture));
        level.transform.SetParent(GameData.allLevel.levelRoot);
        level.transform.position = new Vector3(0, 0, 0);
        level.transform.localScale = new Vector3(1, 1, 1);
        for (int i = 0; i < level.transform.childCount; i++)
        {
            Transform child1 = level.transform.GetChild(i);
            for (int j = 0; j < child1.childCount; j++)
            {
                Transform child2 = child1.GetChild(j);
                if (child2.name == "p1" || child2.name == "p2")
                {
                    continue;
                }
                // Colours pieces in a repeating pattern of five by child index. Indices 0, 1, 5
                // and 6 get darkYellow, and 2, 3, 4, 7 and so on get yellow. Children named p1 or
                // p2 keep their material but still count in j.
                if (j % 5 == 0 || j % 5 == 1)
                {
                    child1.GetChild(j).GetComponent<Renderer>().material = view.darkYellow;
                }
                else
                {
                    child1.GetChild(j).GetComponent<Renderer>().material = view.yellow;
                }

            }
        }
        return level;
    }

    public void OnBackBtnClick()
    {
        // All teardown runs inside the mask callback, so the page swap happens while the
        // transition covers the screen.
        GameObject.Find("CanvasMaskPage").GetComponent<GameMaskLogic>().MaskChange(0.3f, () =>
        {
            GameData.trueUIManager.gamePage.gameObject.SetActive(false);
            GameData.trueUIManager.selectLevelPage.gameObject.SetActive(true);
            GameData.trueUIManager.selectLevelPage.GetComponent<SelectLogic>().LoadItem(GameData.currentBigLevelID);
            for (int i = 0; i < GameData.currentFireList.Count; i++)
            {
                // Destroy removes objects at the end of the frame. The small fires use
                // DestroyImmediate and vanish at once. Both lists are then replaced with new ones.
                Destroy(GameData.currentFireList[i]);
            }
            for (int i = 0; i < GameData.currentSmallFireList.Count; i++)
            {
                DestroyImmediate(GameData.currentSmallFireList[i]);
            }
            GameData.currentFireList = new List<GameObject>();
            GameData.currentSmallFireList = new List<GameObject>();
            // Removes only the first child of the level root, where the loaded level is expected
            // to be.
            Destroy(view.levelRoot.GetChild(0).gameObject);
            // Clears any unused fire tries so that they do not carry into the next level.
            GameData.remainGetFireTimes = 0;
        });
    }

    /// <summary>
    /// Timeline from the start: the star grows to 1.8 over 0.5 s, the background snaps to 1.8 at
    /// 0.6 s, the star shrinks back from 0.8 s, and the background eases back from 1.0 s over 0.6
    /// s.
    /// </summary>
    IEnumerator PlayStarAni(Transform star,Transform starBg)
    {
        GameData.soundManager.audioSource_progressStar.Play();
        star.transform.DOScale(1.8f, 0.5f);
        yield return new WaitForSeconds(0.6f);
        starBg.transform.DOScale(1.8f, 0);
        yield return new WaitForSeconds(0.2f);
        star.transform.DOScale(1.0f, 0.5f);
        yield return new WaitForSeconds(0.2f);
        starBg.transform.DOScale(1.0f, 0.6f);
    }

    /// <summary>
    /// Cycles the video button sprite every 0.2 s. i starts at 5, so index 0 comes first.
    /// spriteList needs at least five entries.
    /// </summary>
    IEnumerator PlayVideoAni()
    {
        int i = 5;
        while (true)
        {
            view.videoBtn.GetComponent<Image>().sprite = view.spriteList[i % 5];
            i++;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Pulses the video button between scale 1.0 and 0.8. One cycle takes 2 × time, which is 1 s
    /// with the 0.5 passed in OnEnable.
    /// </summary>
    IEnumerator PlayVideoAni_New(float time)
    {
        while (true)
        {
            view.videoBtn.transform.DOScale(0.8f, time);
            yield return new WaitForSeconds(time);
            view.videoBtn.transform.DOScale(1.0f, time);
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Shows the video guide and restarts the phone animation, so only one copy of the loop runs.
    /// </summary>
    public void PlayVideoGuide()
    {
        view.newManGuideViedeo.gameObject.SetActive(true);
        if (cellPhoneC != null)
        {
            StopCoroutine(cellPhoneC);
        }
        cellPhoneC = StartCoroutine(CellPhoneShakeAni(0.4f));
    }

    //新版引导方式
    public void ShowNewManGuide_New()
    {
        view.newManGuideNew.gameObject.SetActive(true);
        Button closeBtn = view.newManGuideNew.Find("CloseButton").GetComponent<Button>();
        // Registers the close handler on every call, then restarts the breathing tip text.
        UIUtil.BtnRegister(closeBtn, () =>
        {
            view.newManGuideNew.gameObject.SetActive(false);
        });
        string tips;
        if (GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified || GameData.systemlanguage == (int)SystemLanguage.Chinese)
        {
            tips = "点击屏幕任何位置关闭";
        }
        else
        {
            tips = "Click Screen To Close";
        }
        view.guideTips.text = tips;
        if (tipsC != null)
        {
            StopCoroutine(tipsC);
        }
        tipsC = StartCoroutine(TipsTextBreathAni(0.75f));
    }

    /// <summary>
    /// Fades the tip text out and back in. One cycle takes 2 × time, which is 1.5 s with 0.75.
    /// </summary>
    public IEnumerator TipsTextBreathAni(float time)
    {
        while (true)
        {
            view.guideTips.DOFade(0f, time);
            yield return new WaitForSeconds(time);
            view.guideTips.DOFade(1f, time);
            yield return new WaitForSeconds(time);
        }

    }

    public void SetArrowOnOrOff()
    {
        // The arrow shows only while no stars have been earned, but its animation restarts either
        // way.
        view.arrow.gameObject.SetActive(GameData.currentStarsNum <= 0);
        if (arrowC != null)
        {
            StopCoroutine(arrowC);
        }
        arrowC = StartCoroutine(PlayArrowAni(0.4f));
    }

    /// <summary>
    /// Moves the arrow to (235, -225) over time, then to (265, -265) over twice that. One cycle at
    /// 0.4 takes 1.2 s.
    /// </summary>
    IEnumerator PlayArrowAni(float time)
    {
        while (true)
        {
            view.arrow.transform.DOLocalMove(new Vector2(235f,-225f),time);
            yield return new WaitForSeconds(time);
            view.arrow.transform.DOLocalMove(new Vector2(265f, -265f), 2 * time);
            yield return new WaitForSeconds(2 * time);
        }
    }
    public IEnumerator CellPhoneShakeAni(float time)
    {
        // Looks up the "wrong" and "right" marks by child name under the second and third phone
        // images.
        Transform cellPhone = view.cellPhone;
        Transform wrong = view.cellPhone2.transform.Find("wrong");
        Transform right = view.cellPhone3.transform.Find("right");

        // Starts from a known state: both marks at scale 0, the phone upright, and only the first
        // phone image visible.
        wrong.DOScale(0, 0);
        right.DOScale(0, 0);
        cellPhone.DOLocalRotate(new Vector3(0, 0, 0), 0);
        view.cellPhone2.gameObject.SetActive(false);
        view.cellPhone3.gameObject.SetActive(false);
        cellPhone.gameObject.SetActive(true);
        while (true)
        {
            // The first tween runs for 2 × time, but the wait is only time. The next rotation then
            // takes over toward -100 degrees over 5 × time.
            cellPhone.DOLocalRotate(new Vector3(0, 0, 50), 2 * time);
            yield return new WaitForSeconds(time);
            cellPhone.DOLocalRotate(new Vector3(0, 0, -100), 5 * time);
            yield return new WaitForSeconds(5 * time);
            // Swaps to the second image and grows the wrong mark over 1 s, then swaps to the third
            // image and grows the right mark. At 0.4 one full cycle takes about 4.4 s.
            cellPhone.gameObject.SetActive(false);
            view.cellPhone2.gameObject.SetActive(true);
            wrong.DOScale(0, 0);
            wrong.DOScale(1, 1);
            yield return new WaitForSeconds(1f);
            view.cellPhone2.gameObject.SetActive(false);
            view.cellPhone3.gameObject.SetActive(true);
            right.DOScale(0, 0);
            right.DOScale(1, 1);
            yield return new WaitForSeconds(1f);
            wrong.DOScale(0, 0);
            right.DOScale(0, 0);
            cellPhone.DOLocalRotate(new Vector3(0, 0, 0), 0);
            view.cellPhone2.gameObject.SetActive(false);
            view.cellPhone3.gameObject.SetActive(false);
            cellPhone.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Grants one extra fire try, records that the extra was taken, hides the video button and
    /// shows a language-matched tip.
    /// </summary>
    public void OnVideoButtonClick()
    {
        GameData.remainGetFireTimes++;
        GameData.hasGetExtraFire = true;
        view.videoBtn.gameObject.SetActive(false);
        string tips;
        if (GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified || GameData.systemlanguage == (int)SystemLanguage.Chinese)
        {
            tips = "点火次数 +1";
        }
        else
        {
            tips = "FireTime +1";
        }
        UIUtil.ShowTips(0.5f, 1f, tips);
    }

    /// <summary>
    /// Picks the Chinese or English tutorial image by system language. It reads the view before
    /// OnEnable runs.
    /// </summary>
    void SetLanguageConfig()
    {
        Image image = view.newManGuideNew.Find("Image").GetComponent<Image>();
        if (GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified || GameData.systemlanguage == (int)SystemLanguage.Chinese)
        {
            UIUtil.SetImage(image, "Images/GamePageUI/jiaocheng");
        }
        else
        {
            UIUtil.SetImage(image, "Images/GamePageUI/jiaocheng_en");
        }
    }

    void SetScreenConfig()
    {
        // Screen height divided by width. A 1080×1920 portrait screen gives about 1.78 and keeps
        // the default layout. A 768×1024 screen gives about 1.33 and shrinks both guides to 0.8
        // scale, and the video guide also moves to a new anchor.
        float screenRate = (float)Screen.height / Screen.width;
        if(screenRate < 1.6f)
        {
            view.newManGuideViedeo.localScale = new Vector3(0.8f,0.8f,0.8f);
            view.newManGuideViedeo.GetComponent<RectTransform>().anchoredPosition = new Vector3(340,-600,0);
            view.newManGuideNew.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }
}
