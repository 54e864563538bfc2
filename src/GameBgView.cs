/*
 * Holds the scene references GameBgLogic scrolls, scales and animates.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBgView : MonoBehaviour {
    public Transform rollingBG;
    public Transform tweenkleGroup;
    public Image levelBG;
    
}
