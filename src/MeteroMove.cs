using UnityEngine;

/// <summary>
/// Moves its meteor by direction times speed each second.
/// </summary>
public class MeteroMove : MonoBehaviour
{
    public float speed;
    public Vector3 direction;

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
    }
}
