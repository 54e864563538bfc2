/*
 * Holds the inspector references that GameOverPageLogic drives: the win and fail panels and their
 * buttons, star row, level icon and texts, twinkle group, spinning background and video button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class GameOverPageView : MonoBehaviour
{
    public Button backBtn;
    public Button nextBtn_win;
    public Button reBtn_win;
    public Button reBtn_fail;

    public Transform winPage;
    public Transform failPage;

    public Transform starRoot;

    public Image levelIcon;

    public Transform rotate;

    public Text winText;
    public Text nameText;

    public Transform tweenkleGroup;

    public Button videoButton;

    public Transform winBg;

}
