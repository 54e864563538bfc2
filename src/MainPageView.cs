/*
 * Holds the main page's scene references, which MainPageLogic fetches from the same object in
 * OnEnable and reads to animate and update the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainPageView : MonoBehaviour
{

    public Image levelSeries1;
    public Image levelSeries2;
    public Image levelSeries3;
    public Image levelSeries4;
    public Image levelSeries5;
    public Image levelSeries6;
    public Image levelSeries7;
    public Image levelSeries8;
    public Image levelSeries9;




    public Text starProgress;
    public Transform starGroup;

    public Transform lineGroup;
    /// <summary>
    /// Prefab cloned for moving lights when the pool is empty.
    /// </summary>
    public GameObject moveLightUnit;

    public Transform lightBgGroup;

    public Transform optionGroup;

    public Transform notice;

    public Transform noticeUnlock;

  

    public Transform windGroup;
    public Transform tweenkleGroup;
    public Transform logo;
    public Transform selectBtnGroup;
    public Transform meteroStartPosition;
    /// <summary>
    /// Meteor prefabs, each needing a MeteroMove component. MeteroAni picks among the first three.
    /// </summary>
    public List<GameObject> meteroList;
    public Transform meteroRoot;
    /// <summary>
    /// Children of this group and of newTipsRoot, optionGroup and lightBgGroup are matched to
    /// chapters by index, child 0 being chapter 1.
    /// </summary>
    public Transform progressTextRoot;
    public Transform newTipsRoot;
    public Image mask;
    public Transform arrow;

}
