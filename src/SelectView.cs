using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for the level select page, read by SelectLogic.
/// </summary>
public class SelectView : MonoBehaviour
{
    public Transform itemRoot;
    /// <summary>
    /// Item prefab: a Button with children "name" (Text) and "stars" (three Images).
    /// </summary>
    public GameObject item;
    public Button backBtn;
}
