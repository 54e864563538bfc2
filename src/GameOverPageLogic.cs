/*
 * Runs the end-of-level result screen. ShowWinOrFailPage compares level progress with the GameData
 * thresholds to get a star count and records it. It then shows either the win panel with a timed
 * animation, or the fail panel. While GameData.hasGetExtraFire is false, the fail panel's pulsing
 * video button can grant an extra fire attempt. The buttons restart the level through the GameData
 * component, start the next level, or return to level selection. Twinkle coroutines are kept in
 * cList so OnDisable can stop them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOverPageLogic : MonoBehaviour
{
    public GameOverPageView view;

    public List<Coroutine> cList;
    public Coroutine videoButtonC;

    /// <summary>
    /// Awake runs before OnEnable, so these calls depend on view already being assigned in the
    /// inspector.
    /// </summary>
    private void Awake()
    {
        SetScreenConfig();
        SetLanguageConfig();
    }

    private void OnEnable()
    {
        view = transform.GetComponent<GameOverPageView>();
        // A fresh list on every enable drops the handles from the previous showing, which
        // OnDisable has already stopped.
        cList = new List<Coroutine>();

    }

    private void OnDisable()
    {
        for (int i = 0; i < cList.Count; i++)
        {
            StopCoroutine(cList[i]);
        }

    }


    //win or fail
    public void ShowWinOrFailPage(string levelID, int currentLevelProgress)
    {
        // Nothing is shown if the game page has already been closed.
        if (!GameData.trueUIManager.gamePage.gameObject.activeSelf) return;
        var star = SetStarCount(currentLevelProgress, levelID);

        if (star > 0)
        {
            GameData.soundManager.audioSource_win.Play();
            view.winPage.gameObject.SetActive(true);
            view.failPage.gameObject.SetActive(false);

            // StartCoroutine runs WinAni up to its first yield immediately. So the stars are
            // already hidden and the icon scaled to zero before the texts and icon image below are
            // filled.
            StartCoroutine(WinAni(star));

            UIUtil.BtnRegister(view.nextBtn_win, () => { OnNextBtn_winClick(); });
            UIUtil.BtnRegister(view.reBtn_win, () => { OnReBtn_winClick(); });

            // levelID must parse as an int or int.Parse throws.
            LevelConfig levelConfig = LevelConfig.Get(int.Parse(levelID));
            view.winText.text = levelConfig.des;
            view.nameText.text = levelConfig.levelName;
            SetLevelIcon(levelConfig.picture);
        }
        else if (star <= 0)
        {
            GameData.soundManager.audioSource_fail.Play();
            // The retry button drops in from a y of 1500 to -222 over 0.5 s.
            view.reBtn_fail.transform.localPosition = new Vector3(0, 1500, 0);
            view.reBtn_fail.transform.DOLocalMoveY(-222, 0.5f);
            view.winPage.gameObject.SetActive(false);
            view.failPage.gameObject.SetActive(true);


            UIUtil.BtnRegister(view.reBtn_fail, () => { OnReBtn_failClick(); });
            if (GameData.hasGetExtraFire == false)
            {

                view.videoButton.gameObject.SetActive(true);
                // Stopping the previous pulse keeps repeated showings from stacking scale tweens
                // on the button.
                if (videoButtonC != null)
                {
                    StopCoroutine(videoButtonC);
                }
                videoButtonC = StartCoroutine(PlayVideoAni_New(0.5f));


                UIUtil.BtnRegister(view.videoButton, delegate
                {

                    // csjSwitch is checked before upltvSwitch. With neither set, the extra attempt
                    // is granted at once.
                    if (SDKManager.csjSwitch)
                    {
                        // The 6.5 s wait mask acts as a timeout: if no reward callback closes it
                        // first, its callback cancels the video and shows a retry tip.
                        GameData.maskLogic.OpenWaitMask(6.5f, delegate
                        {
                            GameData.sdkManager.CsjCancelVideo();
                            string tips;
                            if (GameData.systemlanguage == (int)SystemLanguage.Chinese || GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified) { tips = "网络延迟,请重新尝试"; } else { tips = "Network Exception,ReTry"; };
                            UIUtil.ShowTips(0.5f, 1, tips);
                        });
                        GameData.sdkManager.CsjShowRewardVideo(SDKManager.CsjRewardVideoActionID.点火次数, delegate
                        {
                            // Closing the mask stops its coroutine, so the timeout callback cannot
                            // run after a reward arrives.
                            GameData.maskLogic.CloseWaitMask();
                            RestartCurrentLevel();
                        });
                    }
                    else if (SDKManager.upltvSwitch)
                    {
                        GameData.maskLogic.OpenWaitMask(6.5f, delegate
                        {
                            GameData.sdkManager.CsjCancelVideo();
                            string tips;
                            if (GameData.systemlanguage == (int)SystemLanguage.Chinese || GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified) { tips = "网络延迟,请重新尝试"; } else { tips = "Network Exception,ReTry"; };
                            UIUtil.ShowTips(0.5f, 1, tips);
                        });

                        GameData.sdkManager.ShowPolyRewardVideo(SDKManager.PolyRewardVideoActionID.点火次数增加, (string code, string message) =>
                        {
                            GameData.maskLogic.CloseWaitMask();
                            RestartCurrentLevel();
                        });
                    }
                    else
                    {
                        RestartCurrentLevel();
                    }
                });
            }
            else { view.videoButton.gameObject.SetActive(false); }
        }


        // The back button is registered for both outcomes.
        UIUtil.BtnRegister(view.backBtn, () => { OnBackBtnClick(); });
    }


    public IEnumerator WinAni(int starNum)
    {



        // Everything is first reset to hidden or transparent, so a repeated win plays from the
        // same starting state.
        for (int i = 0; i < view.starRoot.childCount; i++)
        {
            Transform star = view.starRoot.GetChild(i);
            star.gameObject.SetActive(false);
        }


        for (int i = 0; i < view.tweenkleGroup.childCount; i++)
        {
            Image item = view.tweenkleGroup.GetChild(i).GetComponent<Image>();
            item.color = new Color(1, 1, 1, 0);

        }
        view.rotate.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        var levelIconTran = view.levelIcon.transform;
        levelIconTran.localScale = Vector3.zero;
        levelIconTran.DOScale(Vector3.one, 1f);

        view.winBg.GetComponent<CanvasGroup>().alpha = 0;
        view.reBtn_win.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        view.nextBtn_win.GetComponent<Image>().color = new Color(1, 1, 1, 0);


        // After this second, the twinkles start and the icon wobbles for about 0.5 s while the
        // background begins fading in. 0.5 s later the ray image begins fading in and spinning,
        // and 0.1 s after that the stars are laid out.
        yield return new WaitForSeconds(1);
        for (int i = 0; i < view.tweenkleGroup.childCount; i++)
        {
            Transform item = view.tweenkleGroup.GetChild(i);
            Coroutine coroutine = StartCoroutine(Tweenkle(item));
            cList.Add(coroutine);

        }

        // Each pass tilts the icon to -20° and then +20°, 0.125 s each. It starts the return to 0°
        // without waiting, so the next pass's tween takes over.
        for (int i = 0; i < 2; i++)
        {
            view.levelIcon.transform.DOLocalRotate(new Vector3(0, 0, -20f), 0.125f);
            yield return new WaitForSeconds(0.125f);
            view.levelIcon.transform.DOLocalRotate(new Vector3(0, 0, 20f), 0.125f);
            yield return new WaitForSeconds(0.125f);
            view.levelIcon.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.1f);
        }


        view.winBg.GetComponent<CanvasGroup>().DOFade(1, 1);

        yield return new WaitForSeconds(.5f);

        view.rotate.GetComponent<Image>().DOFade(1, 1f);
        // BgRotate is not added to cList. It ends when the object is deactivated, since Unity
        // stops a behaviour's coroutines then.
        StartCoroutine(BgRotate());

        yield return new WaitForSeconds(.1f);

        for (int i = 0; i < view.starRoot.childCount; i++)
        {
            Image temp = view.starRoot.GetChild(i).GetComponent<Image>();
            // The resting position must be read before the star is moved to (-400, -500) below.
            Vector3 starEndPosition = temp.transform.localPosition;
            // Star i waits 0.2·i s, then another 1 s inside StarMove, and lands 0.25 s later.
            // Three stars land at about 1.25, 1.45 and 1.65 s.
            DOTween.Sequence().AppendInterval(0.2f * i).OnComplete(delegate
            {
                StarMove(temp.transform, starEndPosition, 0.25f);

            });
            temp.transform.localPosition = new Vector3(-400, -500, 0);

            // Only the first starNum children are shown; the rest still get tweens but stay
            // inactive.
            if (i < starNum)
            {
                temp.gameObject.SetActive(true);
            }
            else
            {
                temp.gameObject.SetActive(false);
            }
        }
        yield return new WaitForSeconds(1f);
        view.reBtn_win.GetComponent<Image>().DOFade(1, 1f);
        view.nextBtn_win.GetComponent<Image>().DOFade(1, 1f);
        yield break;
    }


    /// <summary>
    /// The level is not reloaded. One fire attempt is added and the page hides, so play resumes in
    /// the current level state.
    /// </summary>
    public void RestartCurrentLevel()
    {
        string tips;
        if (GameData.systemlanguage == (int)SystemLanguage.Chinese || GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified) { tips = "点火次数 +1"; } else { tips = "FireTime +1"; };
        UIUtil.ShowTips(0.5f, 1, tips);

        GameData.remainGetFireTimes++;
        GameData.hasGetExtraFire = true;
        GameData.trueUIManager.gameOverPage.gameObject.SetActive(false);
    }


    public int SetStarCount(int currentLevelProgress, string levelID)
    {
        int star = 0;
        // Thresholds are checked from the highest down. For example, with 90, 60 and 30, a
        // progress of 75 gives 2 stars and 29 gives 0.
        if (currentLevelProgress >= GameData.three_starPercentage) { star = 3; }
        else if (currentLevelProgress >= GameData.two_starPercentage) { star = 2; }
        else if (currentLevelProgress >= GameData.one_starPercentage) { star = 1; }
        else { star = 0; }

        // The result is stored for every outcome, zero stars included, before the caller chooses a
        // panel.
        LevelPlayerData.SetLevelDataChange(levelID, star);
        return star;
    }


    private void StarMove(Transform star, Vector3 endPosition, float time)
    {
        Sequence s = DOTween.Sequence();
        s.AppendInterval(1).OnComplete(delegate
        {
            // The star pops to 4.5 times its size and shrinks back to 1 while flying to its slot.
            // The sound plays as the move ends.
            star.DOScale(4.5f, 0);
            star.DOLocalMove(endPosition, time);
            DOTween.Sequence().AppendInterval(time).OnComplete(delegate
            {
                GameData.soundManager.audioSource_star.Play();
            });
            star.DOScale(1, time);
        });

    }

    private void SetLevelIcon(string levelPictureName)
    {
        UIUtil.SetImage(view.levelIcon, "LevelsBg/" + levelPictureName);
    }

    //button
    private void OnReBtn_winClick()
    {
        GameObject.Find("GameData").GetComponent<GameData>().OnStartLevel(GameData.curentLevelID);
        GameData.trueUIManager.gameOverPage.gameObject.SetActive(false);
    }
    private void OnNextBtn_winClick()
    {
        LevelPlayerData.Level nextLevel = LevelPlayerData.GetNextLevel(int.Parse(GameData.curentLevelID));

        // If there is no next level, or its unlock condition is 观看视频, this reuses the back
        // button's handler to return to level selection.
        if (nextLevel == null || nextLevel.unlockCondition == LevelPlayerData.UnlockCondition.观看视频)
        {
            view.backBtn.onClick.Invoke();
        }
        else
        {
            GameObject.Find("GameData").GetComponent<GameData>().OnStartLevel(nextLevel.id.ToString());
            GameData.trueUIManager.gameOverPage.gameObject.SetActive(false);
        }
    }

    private void OnReBtn_failClick()
    {
        GameObject.Find("GameData").GetComponent<GameData>().OnStartLevel(GameData.curentLevelID);
        GameData.trueUIManager.gameOverPage.gameObject.SetActive(false);
    }




    private void OnBackBtnClick()
    {
        GameData.trueUIManager.gamePage.gameObject.SetActive(false);
        GameData.trueUIManager.gameOverPage.gameObject.SetActive(false);
        GameData.trueUIManager.selectLevelPage.gameObject.SetActive(true);
        // Reloads the selection list for GameData.currentBigLevelID.
        GameData.trueUIManager.selectLevelPage.GetComponent<SelectLogic>().LoadItem(GameData.currentBigLevelID);
    }

    private IEnumerator BgRotate()
    {
        while (true)
        {
            // -1.25° every 0.02 s is about 62.5° a second, or one turn in roughly 5.8 s.
            view.rotate.Rotate(new Vector3(0, 0, -1.25f));
            yield return new WaitForSeconds(0.02f);
        }
    }

    private IEnumerator Tweenkle(Transform tweenStar)
    {
        // A random start scale of 0.1–0.8 and a delay of 0.1–2 s keep the twinkles out of step.
        // After that, each one pulses between 1 and 0.05 every 0.8 s.
        float randomFloat = Random.Range(0.1f, 2f);
        float randomScale = Random.Range(0.1f, 0.8f);
        tweenStar.DOScale(randomScale, 0f);
        tweenStar.GetComponent<Image>().DOFade(1, 1f);
        yield return new WaitForSeconds(randomFloat);
        while (true)
        {
            tweenStar.DOScale(1f, 0.8f);
            yield return new WaitForSeconds(0.8f);
            tweenStar.DOScale(0.05f, 0.8f);
            yield return new WaitForSeconds(0.8f);
        }
    }

    private IEnumerator PlayVideoAni_New(float time)
    {
        while (true)
        {
            // With time 0.5, one shrink-and-grow cycle takes 1 s. The loop runs until it is
            // stopped through videoButtonC or by deactivation.
            view.videoButton.transform.DOScale(0.8f, time);
            yield return new WaitForSeconds(time);
            view.videoButton.transform.DOScale(1f, time);
            yield return new WaitForSeconds(time);
        }
    }


    //setting start
    private void SetLanguageConfig()
    {
        //gameover
        Image failIamge = view.reBtn_fail.GetComponent<Image>();
        Image winImage_1 = view.reBtn_win.GetComponent<Image>();
        Image winImage_2 = view.nextBtn_win.GetComponent<Image>();
        // Both Chinese and ChineseSimplified select the _cn images; every other language gets the
        // default set.
        if (GameData.systemlanguage == (int)SystemLanguage.Chinese || GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified)
        {//cn
            UIUtil.SetImage(failIamge, "Images/GameOverUI/tryAgain_cn");
            UIUtil.SetImage(winImage_1, "Images/GameOverUI/reBtn_cn");
            UIUtil.SetImage(winImage_2, "Images/GameOverUI/next_cn");
        }
        else
        {
            UIUtil.SetImage(failIamge, "Images/GameOverUI/tryAgain");
            UIUtil.SetImage(winImage_1, "Images/GameOverUI/reBtn");
            UIUtil.SetImage(winImage_2, "Images/GameOverUI/next");
        }
    }

    private void SetScreenConfig()
    {
        float rate = (float)Screen.height / Screen.width;
        // Screens less than 1.6 times taller than wide move the stars and starBG down 70 units;
        // 1024/768 = 1.33 is one such case. The shift adds to the current position, so it relies
        // on Awake running once.
        if (rate < 1.6)
        {
            view.starRoot.localPosition += new Vector3(0, -70, 0);
            view.winBg.Find("starBG").localPosition += new Vector3(0, -70, 0);
        }
    }
    //setting end
}
