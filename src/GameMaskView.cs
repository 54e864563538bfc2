/*
 * Holds the fade image and loading transform that GameMaskLogic animates.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameMaskView : MonoBehaviour
{
    public Image mask;
    public Transform loading;
}
