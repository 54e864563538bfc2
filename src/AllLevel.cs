using UnityEngine;

/// <summary>
/// The level in play and the root it is loaded under.
/// </summary>
public class AllLevel : MonoBehaviour
{
    public GameObject currentLevel;
    public Transform levelRoot;
}
