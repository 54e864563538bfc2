using UnityEngine;

public class TestHighLine : MonoBehaviour
{
    public HighlightableObject obj;
    // Start is called before the first frame update
    void Start()
    {
        obj.ConstantOn(Color.yellow);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
