/*
 * Static hub for one game scene. It holds tuning constants, per-level state and references to
 * scene managers and UI pages, which other scripts read through static fields. OnEnable fills
 * those references by object name, so any static reference stays null until an enabled GameData
 * has run it. OnStartLevel resets the level state, swaps in the new level and rescans its tagged
 * nodes once the level's scale tween ends. OnGameOver picks an ad path and, through a shared flag,
 * starts the result animation once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// The values are set by hand and skip 4, so converting between ints and pages must use these
    /// exact numbers.
    /// </summary>
    public enum PageName
    {
        主页面 = 1,
        选择关卡页面 = 2,
        游戏页面 = 3,
        暂停页面 = 5,
        新手引导页面 = 6,
        游戏结束页面 = 7,
    }
    public enum LevelType
    {
        物品=1,
        奇幻生物=2,
        食物 = 3,
        水生生物 = 4,
        古建筑 = 5,
        鸟类 = 6,
        雕塑 = 7,
        陆地生物 = 8,
        宝物 = 9
    }

    /// <summary>
    /// All objects tagged "node", followed by all tagged "snode", as of the last GetAllNodeData
    /// call.
    /// </summary>
    public static List<GameObject> allNode;

    public static int maxNodeCount;
    /// <summary>
    /// Reset to 1 at the start of each level.
    /// </summary>
    public static int remainGetFireTimes;
    public static string curentLevelID;
    public static int currentProgress;
    public GameObject fire;
    public GameObject smallFire;
    public GameObject fireCore;
    public static List<GameObject> currentFireList;

    public static float firemoveStartSpeed = 3f;
    public static float firemoveMaxSpeed = 8f;
    public static float fireRunOutSensitivity = 3.5f;
    public static float fireBurningSensitivity = 5f;
    public static float fireMoveHighSpeedTimes = 2f;
    /// <summary>
    /// one_starPercentage also serves as the pass mark in OnGameOver.
    /// </summary>
    public static int one_starPercentage = 60;
    public static int two_starPercentage = 80;
    public static int three_starPercentage = 100;
    public static int rollbgSpeed = 10;
    public static GyroController gyroController;
    public static AllLevel allLevel;
    public static GamePageLogic gamePageLogic;
    public static GameOverPageLogic gameOverPageLogic;
    public static GameBgView gameBgView;
    public static MainPageLogic mainPageLogic;
    public static SelectLogic selectLogic;
    public static TrueUIManager trueUIManager;
    private static GameObject[] nodeArray;
    private static GameObject[] snodeArray;
    public static List<GameObject> DetroyObjList;
    public static List<GameObject> currentSmallFireList;
    /// <summary>
    /// Digits of the level ID before its first '0', set in OnStartLevel.
    /// </summary>
    public static int currentBigLevelID;
    public static int currentStarsNum;
    public static SoundManager soundManager;
    public static bool isHighSpeedOn;
    /// <summary>
    /// Replaced by a new empty list in OnEnable and on every level start. The objects already in it
    /// are not destroyed here.
    /// </summary>
    public static List<GameObject> fireCorePool;
    public GameObject spCenter;
    public GameObject spPoint;
    public static bool hasGetExtraFire;
    /// <summary>
    /// Numeric value of Unity's SystemLanguage enum for the device.
    /// </summary>
    public static int systemlanguage;
    public static SDKManager sdkManager;
    public static GameMaskLogic maskLogic;
    /// <summary>
    /// Counts OnStartLevel calls. OnGameOver reads it to decide whether to show a full-screen ad.
    /// </summary>
    public static int gameTimesAll;
    /// <summary>
    /// InitFireData runs first so the fire lists exist. trueUIManager must be assigned before the
    /// four page lookups that read its fields. If a named object is missing, GetComponent is called
    /// on null and throws.
    /// </summary>
    private void OnEnable()
    {
        systemlanguage = (int)Application.systemLanguage;
        InitFireData();
        gyroController = GameObject.Find("ControllerMgr").GetComponent<GyroController>();
        allLevel = GameObject.Find("LevelManager").GetComponent<AllLevel>();
        trueUIManager = GameObject.Find("TrueUIManager").GetComponent<TrueUIManager>();
        gamePageLogic = trueUIManager.gamePage.GetComponent<GamePageLogic>();
        gameOverPageLogic = trueUIManager.gameOverPage.GetComponent<GameOverPageLogic>();
        gameBgView = trueUIManager.gameBgPage.GetComponent<GameBgView>();
        mainPageLogic=trueUIManager.mainPage.GetComponent<MainPageLogic>();
        selectLogic = trueUIManager.selectLevelPage.GetComponent<SelectLogic>();
        GetAllNodeData();
        fireCorePool = new List<GameObject>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        sdkManager = GameObject.Find("SDKManager").GetComponent<SDKManager>();
        maskLogic =GameObject.Find("CanvasMaskPage").GetComponent<GameMaskLogic>();
    }

    /// <summary>
    /// Replaces both lists with empty ones without touching any objects they held.
    /// </summary>
    public static void InitFireData()
    {
        currentFireList = new List<GameObject>();
        currentSmallFireList = new List<GameObject>();
        
    }

    /// <summary>
    /// Coroutine, so it must be run through StartCoroutine. It only deactivates the node after 8
    /// seconds and does not remove it from allNode.
    /// </summary>
    public IEnumerator DestroyNode(GameObject node)
    {
           yield return new WaitForSeconds(8);
           node.SetActive(false);
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so nodes switched off by DestroyNode
    /// drop out on the next scan. For example, 5 "node" objects plus 3 "snode" objects give
    /// maxNodeCount 8.
    /// </summary>
    public static void GetAllNodeData()
    {
        maxNodeCount = 0;
        allNode = new List<GameObject>();
        nodeArray = GameObject.FindGameObjectsWithTag("node");
        snodeArray = GameObject.FindGameObjectsWithTag("snode");
        for (int i = 0; i < nodeArray.Length; i++)
        {
            allNode.Add(nodeArray[i]);
        }
        for (int j = 0; j < snodeArray.Length; j++)
        {
            allNode.Add(snodeArray[j]);
        }
        maxNodeCount = allNode.Count;
        Debug.Log("maxNodeCount:" + maxNodeCount);
    }

    /// <summary>
    /// Example with one_starPercentage 60: progress 59 plays the run-out sound and picks 失败, while
    /// 60 picks 通关. videoActionID is passed only to ShowPolyFullVideo; the csjSwitch branch always
    /// sends its own 通关 ID.
    /// </summary>
    public void OnGameOver(string levelID, int levelProgress)
    {
        //游戏结束
        SDKManager.PolyFullVideoActionID videoActionID;      
        // Progress below one_starPercentage counts as failure, as in GameBgLogic.WinAni.
        if (levelProgress < one_starPercentage)
        {
               soundManager.audioSource_fireRunOut.Play();           
               videoActionID = SDKManager.PolyFullVideoActionID.失败;
        }
        else
        {
               
            videoActionID = SDKManager.PolyFullVideoActionID.通关;
        }

        // The ad shows only when gameTimesAll is a multiple of 5 from 5 upward (5, 10, 15...) and
        // the level number parses above 1005; levelID must be a plain integer string or
        // int.Parse throws.
        bool showAd = gameTimesAll > 4 && gameTimesAll % 5 == 0 && int.Parse(levelID) > 1005;

        if (SDKManager.csjSwitch && showAd)
        {
            // Shared by the 6.5 s mask timeout and the ad callbacks. Whichever reports first
            // starts WinAni, and the rest do nothing, so the result animation cannot run twice.
            bool isCallBack = false;
            //展示全屏广告前开启结果弹窗倒计时
            maskLogic.OpenWaitMask(6.5f, () => {
                //及时清除掉Csj接口中的弹窗，避免其他本地ui界面被遮挡
                sdkManager.CsjCancelVideo();
                if (!isCallBack)
                {
                    isCallBack = true;
                    // Hides the back button during the result animation. OnStartLevel sets the
                    // scale back to one.
                    gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
                    StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
                }               
            });           
            //播放全屏广告
            sdkManager.CsjShowFullScreenVideo
                (SDKManager.CsjFullVideoActionID.通关,
                //点击奖励
                delegate () 
                {
                    if (!isCallBack)
                    {
                        isCallBack = true;
                        maskLogic.CloseWaitMask();
                        gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
                        StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
                    }               
                },
                //点击跳过
                null,        
                //播放完毕
                delegate ()
                {
                    if (!isCallBack)
                    {
                        isCallBack = true;
                        maskLogic.CloseWaitMask();
                        gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
                        StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
                    }                   
                },
                //播放失败
                delegate ()
                {
                    if (!isCallBack)
                    {
                        isCallBack = true;
                        maskLogic.CloseWaitMask();
                        gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
                        StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
                    }                    
                }              
                );          
        }
        else if(SDKManager.upltvSwitch && showAd)
        {
             bool isCallBack = false;
            //展示全屏广告前开启结果弹窗倒计时
            maskLogic.OpenWaitMask(6.5f, () => {
                //及时清除掉Csj接口中的弹窗，避免其他本地ui界面被遮挡
                sdkManager.CsjCancelVideo();
                if (!isCallBack)
                {
                    isCallBack = true;
                    gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
                    StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
                }               
            });
            // Both callback arguments are ignored, so any completion report leads to the result
            // animation.
            sdkManager.ShowPolyFullVideo(videoActionID, (a,b) =>
            {
                if (!isCallBack)
                {
                    isCallBack = true;
                    maskLogic.CloseWaitMask();
                    gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
                    StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
                }               
            });

        }
        else
        {
            // Without an ad, the result animation starts at once.
            gamePageLogic.view.backBtn.transform.localScale = Vector3.zero;
            StartCoroutine(GameObject.Find("CanvasBG").GetComponent<GameBgLogic>().WinAni(int.Parse(levelID), levelProgress));
        }
    
    }

    public void OnSelectPageShow()
    {
        trueUIManager.selectLevelPage.gameObject.SetActive(true);
    }

    public void OnStartLevel(string levelID)
    {
        // Counted before any game over, so the fifth started level is the first that can reach the
        // gameTimesAll check at 5.
        gameTimesAll = gameTimesAll+1;
        Debug.Log("p1");
        if (SDKManager.umengSwitch)
        {
            sdkManager.sdkRoot.UmengStartLevel(levelID);
        }
        Debug.Log("p2");
        fireCorePool = new List<GameObject>();
        hasGetExtraFire = false;
       
        gamePageLogic.view.videoBtn.transform.gameObject.SetActive(true);
        gamePageLogic.view.helpBtn.transform.gameObject.SetActive(true);
        // Zero-duration tweens snap the background back to no rotation and unit scale straight
        // away.
        gameBgView.levelBG.transform.DOLocalRotate(new Vector3(0,0,0), 0);
        gameBgView.levelBG.transform.DOScale(1, 0);
        gamePageLogic.view.newManGuideViedeo.gameObject.SetActive(false);
        if (currentFireList != null)
        {
            // Removes the fire objects left over from the previous attempt.
            for (int i = 0; i < currentFireList.Count; i++)
            {
                Destroy(currentFireList[i]);
            }
        }
        remainGetFireTimes = 1;
        // Destroys the previous level before the new one takes its place in allLevel.currentLevel.
        if (allLevel.currentLevel != null)
        {
            Destroy(allLevel.currentLevel);
        }
        GameObject level = gamePageLogic.LoadLevel(levelID);
        level.transform.localPosition = Vector3.zero;
        allLevel.currentLevel = level;
        // For example, "3005" splits into "3", "", "5" and gives 3, while "1105" gives 11. An ID
        // that starts with '0' gives an empty first part, and int.Parse throws.
        currentBigLevelID = int.Parse(levelID.Split('0')[0]);
        curentLevelID = levelID;
        // The node scan waits for the 0.5 s scale tween. Unity destroys objects only at the end of
        // the frame, so scanning now would still find the old level's nodes.
        level.transform.DOScale(1, 0.5f).OnComplete(delegate ()
{ GetAllNodeData(); });
        trueUIManager.gamePage.gameObject.SetActive(true);
        trueUIManager.mainPage.gameObject.SetActive(false);
        trueUIManager.selectLevelPage.gameObject.SetActive(false);
        gamePageLogic.view.backBtn.transform.localScale = Vector3.one;
        gamePageLogic.view.progress.fillAmount = 0;
        gamePageLogic.view.progressText.text = "0%";
        gamePageLogic.view.arrow.gameObject.SetActive(false);
        // Receives the full level number, not currentBigLevelID.
        trueUIManager.gameBgPage.GetComponent<GameBgLogic>().SetLevelBG(int.Parse(levelID));
        // With 0 stars, both the arrow/new-player guide and the video guide run. From 1 to 29
        // stars only the video guide runs, and from 30 neither does.
        if (currentStarsNum <= 0)
        {
            gamePageLogic.SetArrowOnOrOff();
            trueUIManager.gamePage.GetComponent<GamePageLogic>().ShowNewManGuide_New();
        }
        if(currentStarsNum < 30)
        {
            gamePageLogic.PlayVideoGuide();
        }
        soundManager.PlayBGM(1);
      
    }
}
