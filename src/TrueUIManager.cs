using UnityEngine;

/// <summary>
/// The game's pages, set in the inspector and shown or hidden by the page logics.
/// </summary>
public class TrueUIManager : MonoBehaviour
{
    public Transform mainPage;
    public Transform selectLevelPage;
    public Transform gamePage;
    public Transform gameOverPage;
    public Transform gameBgPage;
}
