/*
 * Spins the object each frame by rot times speed times 100 degrees per second, independent of
 * frame rate.
 */
using UnityEngine;

public class rotate : MonoBehaviour
{
    public Vector3 rot;
    public float speed = 1f;

    void Update()
    {
        transform.Rotate(rot * Time.deltaTime * speed * 100);
    }
}
