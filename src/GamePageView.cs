/*
 * Holds the inspector references that GamePageLogic drives. These are the settings fields and
 * labels, the progress bar, the star groups, the buttons, the level root and the tutorial objects.
 * It also holds the materials that LoadLevel applies to level pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePageView : MonoBehaviour
{
    public InputField firstSpeedInput;
    public InputField maxSpeedInput;
    public InputField fireRunOutSensitivityInput;
    public InputField fireBurningSensitivityInput;
    public Text firstSpeedValue;
    public Text maxSpeedValue;
    public Text fireRunOutSensitivityValue;
    public Text fireBurningSensitivityValue;
    public Image progress;
    public Text progressText;
    public Transform starGroup;
    public Transform starBgGroup;
    public Button backBtn;
    public Transform levelRoot;
    public Material grayNode;
    public Material rope;
    public Material yellow;
    public Material darkYellow;
    public Button videoBtn;
    public Button helpBtn;
    /// <summary>
    /// Frames for the video button. PlayVideoAni indexes them with i % 5, so only the first five
    /// are shown.
    /// </summary>
    public List<Sprite> spriteList;
    public Transform newManGuide;
    public Transform mobile;
    public Transform newManGuideNew;
    public Transform newManGuideViedeo;
    public Text guideTips;
    public Transform cellPhone;
    public Transform cellPhone2;
    public Transform cellPhone3;

    public Transform arrow;


}
