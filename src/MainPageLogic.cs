/*
 * Drives the main menu. At start it picks language assets, reads the level config, loads player
 * progress and plays an intro. On each enable it sums stars, sets each chapter's button image,
 * progress text and new-level tip, and starts looping ambient animations. Chapter i+1 is drawn
 * from child i of the view's optionGroup, lightBgGroup, progressTextRoot and newTipsRoot, so those
 * groups must list chapters in the same order. Looping effects run as coroutines whose handles are
 * kept in fields and lists, so a later call can stop them before starting new ones. The total
 * stored in GameData.currentStarsNum decides which chapters count as unlocked.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

 public class MainPageLogic : MonoBehaviour
{
    public MainPageView view;
   

    /// <summary>
    /// Handle of the wind loop; OnEnable stops it before starting a new one, and OnDisable stops
    /// and clears it.
    /// </summary>
    public Coroutine windC;
    /// <summary>
    /// Holds one twinkle coroutine per child of tweenkleGroup.
    /// </summary>
    public List<Coroutine> cList;
    public Coroutine meteroC;
    public Coroutine arrowC;
    public List<Coroutine> newTipCoroutineList;
    /// <summary>
    /// Rest angle of each new-level tip, recorded the first time that tip swings.
    /// </summary>
    Dictionary<Transform, float> newTipRestZ = new Dictionary<Transform, float>();
    public List<Coroutine> lightBgCoroutineList;
    public List<Coroutine> lineCoroutineList;
    /// <summary>
    /// Inactive moving-light objects waiting for reuse. A light returns here when its move ends,
    /// and a new one is cloned only when the pool is empty.
    /// </summary>
    public List<GameObject> moveLightPool;
    /// <summary>
    /// Value of Application.systemLanguage cast to int; Chinese and ChineseSimplified select the
    /// Chinese config, logo and texts.
    /// </summary>
    int language;
    private void Awake()
    {
       string jsonStr= "{ \"state\":\"true\",\"result\":\"50\"}";
    string[] temp=jsonStr.Split('\"');
        Debug.Log(temp[temp.Length-2]);
        //初始化配置UP蜂鸟
        if (SDKManager.upltvSwitch)
        {

            Polymer.PolyBaseApi.initPolyAdSDK(2);
        }

        //初始化配置 AppsFlyer
        if (SDKManager.appFlyerSwitch)
        {
            GameData.sdkManager.AppFlyerInit("com.Zaltadex.Burningwish", "YOUR_APPSFLYER_DEV_KEY");

        }
        //设置游戏语言
        language =(int) Application.systemLanguage;
        SetLanguageConfig();
        //设置游戏屏幕适配
        SetScreenConfig();
        //读取各语言关卡配置
        if ( language == (int)SystemLanguage.Chinese || language == (int)SystemLanguage.ChineseSimplified)
        {
     
              // The config must be read before LoadAllLevelPlayerData, which builds player data
              // from LevelConfig.AllConfig.
              LevelConfig.Read();
           
           
           
        }
        else
        {
           
            LevelConfig.ReadEnglish();
        }
        LevelPlayerData.LoadAllLevelPlayerData();

        //开场画面
        StartCoroutine(OpenAni());

        //引导
        DOTween.Sequence().AppendInterval(4.75f).OnComplete(() => { 
            // Runs 4.75 s after Awake, while OpenAni's last step (2 s and 1 s waits, then a 2 s
            // fade ending near 5 s) is still playing.
            ShowUnlockNotice(0.25f, 1f);
        });

        //初始化群星池
        moveLightPool = new List<GameObject>();

    }

    void OnEnable()
    {
        //风飘动
        if (windC != null)
        {
            StopCoroutine(windC);
        }
        // Stopping any earlier wind loop first keeps re-enabling the page from stacking two loops
        // on windGroup.
        windC=StartCoroutine(windMove(40f));

        //设置星星总进度
        SetTotalStarProgress();
        //加载并设置关卡状态
        LoadAllBigLevel();

        view = transform.GetComponent<MainPageView>();
        cList = new List<Coroutine>();
        //闪烁星星
        for (int i = 0; i < cList.Count; i++)
        {
            if (cList[i] !=null)
            {
                StopCoroutine(cList[i]);
            }
           
        }
        // Starts one twinkle per star child, each with its own random delay.
        for (int i = 0; i < view.tweenkleGroup.childCount; i++)
        {
            Transform tweenStar = view.tweenkleGroup.GetChild(i);
            Coroutine tempc = StartCoroutine(Tweenkle(tweenStar));
            cList.Add(tempc);
        }

        //陨星动画
        meteroC = StartCoroutine(MeteroAni());

        GameData.soundManager.PlayBGM(0);
      
    }

    private void OnDisable()
    {
        if (windC != null)
        {
            StopCoroutine(windC);
            windC = null;
        }

        for (int i = 0; i < cList.Count; i++)
        {
            if (cList[i]!=null)
            {
                StopCoroutine(cList[i]);
            }
        }

        StopCoroutine(meteroC);
    }

    public void PlayLineMove()
    {
        //杀死LineMove协程列表
        if (lineCoroutineList != null)
        {
            // Stops the previous line loops before starting one per lineGroup child, so repeated
            // calls from LoadAllBigLevel do not multiply them.
            for (int i = 0; i < lineCoroutineList.Count; i++)
            {
                StopCoroutine(lineCoroutineList[i]);
            }
        }

        //重建LineMove协程列表
        lineCoroutineList = new List<Coroutine>();
  
        for (int i = 0; i < view.lineGroup.childCount; i++)
        {
            Transform lightRoot = view.lineGroup.GetChild(i);
            Coroutine C = StartCoroutine(PlayLineMoveLightAni(lightRoot, 6f));
         
            lineCoroutineList.Add(C);
        }

    }

    /// <summary>
    /// Loops forever, spawning a light every 0.15 to 0.6 s that travels from local x -700 to 700
    /// over moveTime and then returns to the pool. With 6 s of travel and an average gap near 0.375
    /// s, about 16 lights per line are moving at once.
    /// </summary>
    public IEnumerator PlayLineMoveLightAni(Transform moveLightRoot,float moveTime)
    {
        while (true)
        {
            float randomFloat = UnityEngine.Random.Range(0.15f, 0.6f);

            GameObject moveLightUnit = null;

            // Takes one pooled unit if there is any. The removal during iteration is followed at
            // once by break, so the enumeration never resumes.
            foreach (GameObject unit in moveLightPool)
            {
                moveLightUnit = unit;
                moveLightPool.Remove(unit);
                moveLightUnit.gameObject.SetActive(true);
                break;
            }

            if (moveLightUnit == null)
            {
                moveLightUnit = Instantiate(view.moveLightUnit);
            }

            // The transform is reset on every reuse because pooled units keep the parent, position
            // and scale from their last run.
            moveLightUnit.transform.SetParent(moveLightRoot);
            moveLightUnit.transform.localScale = Vector3.one;
            moveLightUnit.transform.localPosition = new Vector3(-700, 0, 0);
            moveLightUnit.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            moveLightUnit.transform.DOLocalMoveX(700, moveTime).OnComplete(() =>
            {

                moveLightUnit.gameObject.SetActive(false);
                moveLightPool.Add(moveLightUnit);
            });

            yield return new WaitForSeconds(randomFloat);
        }
 
    }

    //进入选关界面
    public int GotoSelectLevelPage(int num)
    {
        // Shows the select page, hides the main page and loads the items for chapter num; num is
        // returned unchanged.
        GameData.trueUIManager.selectLevelPage.gameObject.SetActive(true);
        GameData.trueUIManager.mainPage.gameObject.SetActive(false);


        GameData.selectLogic.LoadItem(num);
        return num;
    }

    //设置星星总进度
    public void SetTotalStarProgress()
    {
        // Sums only counts above 0, so unplayed levels at -1 do not lower the total; counts 3, 2,
        // -1 and 0 give 5.
        int getStarNum = 0;
        int maxStarNum = 0;

        maxStarNum = LevelPlayerData.levelPlayerDataDic.Count * 3;

        foreach (KeyValuePair<int, LevelPlayerData.Level> keyValue in LevelPlayerData.levelPlayerDataDic)
        {
            if (keyValue.Value.starCount>0)
            {
                getStarNum += keyValue.Value.starCount;
            }
        }

        view.starProgress.text = getStarNum.ToString() ;
        // The unlock checks in LevelPlayerData read this total.
        GameData.currentStarsNum = getStarNum;
    }

    public void IsNewLevelUnLock()
    {
        if (LevelPlayerData.levelPlayerDataDic[4001].starCount == 0)
        {
         
        }
    }

    #region [加载并设置大关卡状态]
    /// <summary>
    /// The image, progress and arrow steps read GameData.currentStarsNum through the unlock checks,
    /// so SetTotalStarProgress has to run before this, as it does in OnEnable.
    /// </summary>
    public void LoadAllBigLevel()
    {
        SetOptionsImage();

        SetOptionProgressAndNewTips();

        PlayLineMove();

        SetArrowOnOrOff();
    }

    /// <summary>
    /// 设置每个大关卡的进度、新提示
    /// </summary>
    public void SetOptionProgressAndNewTips()
    {
        //杀死NewTip协程列表
        if (newTipCoroutineList != null)
        {
            // Stops the old tip swings before the list is rebuilt, so tips that no longer apply
            // stop moving.
            for (int i = 0; i < newTipCoroutineList.Count; i++)
            {
                StopCoroutine(newTipCoroutineList[i]);
            }
        }
        //重建NewTip协程列表
        newTipCoroutineList = new List<Coroutine>();

        // Child i belongs to chapter i+1, and newTipsRoot needs at least as many children as
        // progressTextRoot.
        for (int i = 0; i < view.progressTextRoot.childCount; i++)
        {
            int tempNum = i + 1;

            Text progressText = view.progressTextRoot.GetChild(i).Find("progressText").GetComponent<Text>();
            Transform starT = view.progressTextRoot.GetChild(i).Find("star");
            Transform newTip = view.newTipsRoot.GetChild(i);

            //获得该大关卡关卡数据
            Dictionary<int, LevelPlayerData.Level> currentBigLevelDic = LevelPlayerData.GetBigLevelDic(tempNum);

            //获得该大关卡下的startNum与maxStartNum
            int starNum = 0;
            // Counts three stars per level, so a chapter of 12 levels shows its progress out of
            // 36.
            int maxStarNum = currentBigLevelDic.Count * 3;
            foreach (KeyValuePair<int, LevelPlayerData.Level> keyValue in currentBigLevelDic)
            {
                if (keyValue.Value.starCount > 0)
                {
                    starNum += keyValue.Value.starCount;
                }
            }

            //设置文字过程、颜色、
            if (LevelPlayerData.isBigLevelUnlock(tempNum))
            {
                //设置过程文字
                progressText.gameObject.SetActive(true);
                starT.gameObject.SetActive(true);
                progressText.text = starNum + "/" + maxStarNum;
                //设置过程文字颜色
                if (starNum >= maxStarNum)
                {
                    // The text turns gold once every star in the chapter has been taken.
                    progressText.color = new Color(255 / 255f, 220 / 255f, 000 / 255f);
                }
                else
                {
                    progressText.color = Color.white;
                }
            }
            else
            {
                progressText.gameObject.SetActive(false);
                starT.gameObject.SetActive(false);
            }

            //设置新提示、设置新提示动画
            if (LevelPlayerData.isBigLevelUnlock(tempNum) && starNum == 0&&tempNum!=1)
            {
                // The tip shows for an unlocked chapter other than the first that has no stars
                // yet, and it swings every 1.5 s at the 0.25 s step.
                newTip.gameObject.SetActive(true);

                Coroutine C = StartCoroutine(PlayNewTipAni(newTip, 0.25f));
                newTipCoroutineList.Add(C);
            }
            else
            {
                newTip.gameObject.SetActive(false);
            }
        }
    }

    //设置大关卡高亮图层
    public IEnumerator PlayOptionLightBgAni(Transform optionLightBg,float time)
    {
        // Fades the image out and back in, each over time, so one cycle lasts twice time (3 s at
        // 1.5).
        while (true)
        {
          
            optionLightBg.GetComponent<Image>().DOFade(0, time);
            yield return new WaitForSeconds(time);
            optionLightBg.GetComponent<Image>().DOFade(1, time);
            yield return new WaitForSeconds(time);
        }
   
    }
    public void SetOptionsImage()
    {
        //杀死LightBg协程列表
        if (lightBgCoroutineList != null)
        {
            for (int i = 0; i < lightBgCoroutineList.Count; i++)
            {
                StopCoroutine(lightBgCoroutineList[i]);
            }
        }
        //重新构建LightBg协程列表
        lightBgCoroutineList = new List<Coroutine>();

        // Child i is chapter i+1: an unlocked chapter 3 loads menu03_a, a locked one loads
        // menu03_b. Only unlocked chapters get a pulsing light background.
        for (int i = 0; i < view.optionGroup.childCount; i++)
        {
            Image option = view.optionGroup.GetChild(i).GetComponent<Image>();
            Transform optionLightBg = view.lightBgGroup.GetChild(i);

            if (LevelPlayerData.isBigLevelUnlock(i + 1))
            {
                UIUtil.SetImage(option, "Images/MainPageUI/menu0" + (i + 1).ToString() + "_a");
                Coroutine C = StartCoroutine(PlayOptionLightBgAni(optionLightBg, 1.5f));
                lightBgCoroutineList.Add(C);
                optionLightBg.gameObject.SetActive(true);
            }
            else
            {
                UIUtil.SetImage(option, "Images/MainPageUI/menu0" + (i + 1).ToString() + "_b");
                optionLightBg.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Pops the notice: its scale is set to 0 at once, grown over changeTime, held for stayTime by
    /// a tween from 1 to 1, then shrunk over changeTime. The text shows the chapter's cost, so
    /// chapter 2 gives x30 Unlock.
    /// </summary>
    public void ShowNotice(float changeTime, float stayTime, int bigLevelID)
    {
        string temp;
        if (GameData.systemlanguage == (int)SystemLanguage.Chinese || GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified)
        {
            temp = " 解锁"; 
        }
        else
        {
            temp = " Unlock";
        }
        RectTransform tempNotice = view.notice.GetComponent<RectTransform>();
        tempNotice.DOScale(0, 0);
        tempNotice.DOScale(1, changeTime).OnComplete(() =>
        {
            tempNotice.DOScale(1, stayTime).OnComplete(() =>
            {
                tempNotice.DOScale(0, changeTime);
            });
        });

        tempNotice.transform.Find("num").GetComponent<Text>().text = "x" + LevelPlayerData.GetBigLevelUnlockStars(bigLevelID)+temp;
    }

    /// <summary>
    /// Checks chapters 2 to 9 in order and pops the notice for the first one that is unlocked and
    /// has no unlockTip flag in PlayerPrefs. It then sets that flag and stops, so each chapter is
    /// announced once and at most one per call. With 65 stars and unlockTip2 already set, chapter 3
    /// is announced.
    /// </summary>
    public void ShowUnlockNotice(float changeTime, float stayTime)
    {
        Text tipText = view.noticeUnlock.Find("text").GetComponent<Text>();
  
        if (GameData.systemlanguage == (int)SystemLanguage.Chinese || GameData.systemlanguage == (int)SystemLanguage.ChineseSimplified)
        {
            tipText.text = "新关卡解锁";
        }
        else
        {
            tipText.text = "New Level Unlocked";
        }

        for (int i = 2; i <=9; i++)
        {
            int tempBigLevelNum = i;

            if (LevelPlayerData.isBigLevelUnlock(tempBigLevelNum) && !PlayerPrefs.HasKey("unlockTip"+ tempBigLevelNum))
            {
                RectTransform tempNoticeUnlock = view.noticeUnlock.GetComponent<RectTransform>();
                tempNoticeUnlock.DOScale(0, 0);
                tempNoticeUnlock.DOScale(1, changeTime).OnComplete(() =>
                {

                    tempNoticeUnlock.DOScale(1, stayTime).OnComplete(() =>
                    {
                        tempNoticeUnlock.DOScale(0, changeTime);
                    });


                });

                PlayerPrefs.SetString("unlockTip" + tempBigLevelNum, "true");
                break;
            }
           
        }

    }


    public void OpenMainPage()
    {
        GameData.trueUIManager.mainPage.gameObject.SetActive(true);
    }

    public void CloseMainPage()
    {
        GameData.trueUIManager.mainPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every 0.02 s, moves windGroup by -0.02*speed, which is 0.8 units at speed 40, about 40 per
    /// second. Once its local x passes -1611, it is put back at (0, -542, 0) so the wind loops.
    /// </summary>
    IEnumerator windMove(float speed)
    {
        while (true)
        {
            if (view.windGroup.transform.localPosition.x < -1611)
            {
                view.windGroup.transform.localPosition = new Vector3(0, -542, 0);
            }
            else
            {
                view.windGroup.Translate(-0.02f * speed, 0, 0);
            }

            yield return new WaitForSeconds(0.02f);
        }
        
    }

    /// <summary>
    /// Starts the star at a random scale of 0.1 to 0.5 and waits 0.1 to 5 s so the stars do not
    /// pulse together. It then grows to 1 and shrinks to 0.05, over 1.35 s each.
    /// </summary>
    IEnumerator Tweenkle(Transform tweenStar)
    {
        float randomFloat = UnityEngine.Random.Range(0.1f, 5f);
        float randomScale = UnityEngine.Random.Range(0.1f, 0.5f);
        tweenStar.DOScale(randomScale, 0f);
        yield return new WaitForSeconds(randomFloat);
     
        while (true)
        {
            tweenStar.DOScale(1f, 1.35f);
            yield return new WaitForSeconds(1.35f);
            tweenStar.DOScale(0.05f, 1.35f);
            yield return new WaitForSeconds(1.35f);
        }

    }

    /// <summary>
    /// The logo fades in over 1 s while the buttons and stars are hidden at once. After 2 s the
    /// logo fades out over 1 s, then the stars and buttons fade in over 2 s. Only then is the mask
    /// hidden and the icon ad placed, offset from the screen's width and height by the icon size.
    /// </summary>
    IEnumerator OpenAni()
    {
        GameData.soundManager.audioSource_logo.Play();

        //1S内出现Logo
        view.logo.GetComponent<Image>().DOFade(1f, 1f);
        view.selectBtnGroup.GetComponent<CanvasGroup>().DOFade(0f, 0f);
        view.starGroup.GetComponent<CanvasGroup>().DOFade(0f, 0f);
        yield return new WaitForSeconds(2);

       

        //2秒后Logo消失
        view.logo.GetComponent<Image>().DOFade(0f, 1f);
        yield return new WaitForSeconds(1f);
        view.starGroup.GetComponent<CanvasGroup>().DOFade(1f, 2f);
        view.selectBtnGroup.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(() =>
        {
            view.mask.gameObject.SetActive(false);
            int tempW = Screen.width - SDKRoot.iconWidth;
            int tempH = Screen.height-SDKRoot.iconHeight;

           GameData.sdkManager.sdkRoot.ShowIconAd_Self(tempW, tempH);
        });

    }

    /// <summary>
    /// After 1 s, one meteor from the first prefab crosses at 40 degrees. Two seconds later a loop
    /// starts that launches one of the first three prefabs every 3 to 5 s, at an angle from 30 to
    /// 59, since Range with int bounds excludes the upper one. Each meteor is destroyed after 3.5
    /// s, and meteroList needs at least three entries.
    /// </summary>
    IEnumerator MeteroAni()
    {
        yield return new WaitForSeconds(1f);
        GameObject tempBigMetero = Instantiate(view.meteroList[0]);
        tempBigMetero.transform.position = view.meteroStartPosition.position;
        tempBigMetero.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 40));
        tempBigMetero.transform.SetParent(view.meteroRoot);
        tempBigMetero.transform.localScale = Vector3.one;
        tempBigMetero.transform.GetComponent<MeteroMove>().speed = 10;
        tempBigMetero.transform.GetComponent<MeteroMove>().direction = new Vector3(-4, 0, 0);
        Destroy(tempBigMetero, 3.5f);

        yield return new WaitForSeconds(2f);

        while (true)
        {
            int r = UnityEngine.Random.Range(0, 3);
            int randomAngle = UnityEngine.Random.Range(30, 60);
            float randomTime = UnityEngine.Random.Range(3f, 5f);

            GameObject tempMetero = Instantiate(view.meteroList[r]);
            tempMetero.transform.position = view.meteroStartPosition.position;
            tempMetero.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, randomAngle));
            tempMetero.transform.SetParent(view.meteroRoot);
            tempMetero.transform.localScale = Vector3.one;
            tempMetero.transform.GetComponent<MeteroMove>().speed = 10;
            tempMetero.transform.GetComponent<MeteroMove>().direction = new Vector3(-4, 0, 0);


            Destroy(tempMetero, 3.5f);

            yield return new WaitForSeconds(randomTime);
        }

    }
    #region 各UI动画方法

    /// <summary>
    /// Resets alpha to 0 first, so the 1 s fade-in always starts from hidden.
    /// </summary>
    public void ProgressTextGroupShow()
    {
        view.progressTextRoot.GetComponent<CanvasGroup>().DOFade(0, 0);
        view.progressTextRoot.GetComponent<CanvasGroup>().DOFade(1, 1);
    }

    public void ProgressTextGroupFade()
    {
        view.progressTextRoot.GetComponent<CanvasGroup>().DOFade(0, 1);
    }

    public IEnumerator PlayNewTipAni(Transform newTip,float intervalTime)
    {
        // The angle is taken before the tip's first swing, so a restart mid-swing swings about it.
        if (!newTipRestZ.ContainsKey(newTip)) newTipRestZ.Add(newTip, newTip.transform.localRotation.eulerAngles.z);
        // One cycle swings 15 degrees one way, 15 the other, back to rest, then waits 1 s, which
        // covers the return tween. At 0.25 s steps, a cycle takes 1.5 s.
        float currentZ = newTipRestZ[newTip];
        while (true)
        {
            newTip.DOLocalRotate(new Vector3(0, 0,currentZ+15), intervalTime);
            yield return new WaitForSeconds(intervalTime);
            newTip.DOLocalRotate(new Vector3(0, 0, currentZ - 15), intervalTime);
            yield return new WaitForSeconds(intervalTime);
            newTip.DOLocalRotate(new Vector3(0, 0, currentZ), intervalTime);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// The arrow shows only while no star has been earned. Its bob loop is restarted either way,
    /// replacing any loop already running.
    /// </summary>
    private void SetArrowOnOrOff()
    {
        view.arrow.gameObject.SetActive(GameData.currentStarsNum <= 0);
        if (arrowC != null)
        {
            StopCoroutine(arrowC);
        }
        arrowC = StartCoroutine(PlayArrowAni(0.4f));
    }

    /// <summary>
    /// Bobs the arrow up to local y 455 over time and down to 415 over twice that: 0.4 s and 0.8 s
    /// at the value passed in.
    /// </summary>
    private IEnumerator PlayArrowAni(float time)
    {
        float tY = transform.localPosition.y;
        Debug.Log("y  "+ tY);
        while (true)
        {
            view.arrow.transform.DOLocalMoveY(455, time);
            yield return new WaitForSeconds(time);
            view.arrow.transform.DOLocalMoveY(415, 2 * time);
            yield return new WaitForSeconds(2 * time);
        }
    }

    private void SetLanguageConfig()
    {
        Image temp = view.logo.GetComponent<Image> ();

        if (language == (int)SystemLanguage.Chinese || language == (int)SystemLanguage.ChineseSimplified)
        {
            UIUtil.SetImage(temp, "Images/Common/logo_cn");
        }
        else
        {
            UIUtil.SetImage(temp, "Images/Common/logo");
        }

        // Resizes the logo to the chosen sprite's own size after the swap.
        temp.SetNativeSize();
    }

    private void SetScreenConfig()
    {
        // Screens taller than 1.6 times their width are left alone. At 2048 by 1536 the ratio is
        // 1.33, so the button group's parent is scaled to 0.8 and moved to y -670; 1920 by 1080
        // gives 1.78 and is unchanged.
        float tempHWR = (float)Screen.height / Screen.width;

        if (tempHWR < 1.6f)
        {
            view.selectBtnGroup.parent.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            view.selectBtnGroup.parent.localPosition = new Vector3(0, -670, 0);


        }
    }
    #endregion

}
