/*
 * Marker behind the camera; Ball, Box and GeneBlock despawn once their z drops below this
 * transform's z.
 */
using UnityEngine;

public class ballDestroyer : MonoBehaviour
{
    public static Transform tr;
    public static ballDestroyer instance;

    Vector3 spos;
    void Awake()
    {
        instance = GetComponent<ballDestroyer>();
        tr = transform;
        spos = transform.position;
    }
    public void reset()
    {
        transform.position = spos;
    }
}
