// Stands in for the highlighting plug-in (a renderer effect): it only keeps the highlight's state, to be read back.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constantOn;
    public Color constantColor;

    public void ConstantOn(Color color)
    {
        constantOn = true;
        constantColor = color;
    }
}
