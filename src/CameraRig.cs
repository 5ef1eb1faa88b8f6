/*
 * Moving parent of the camera; GameManager advances its z every physics step, and reset returns it
 * to its start.
 */
using UnityEngine;

public class CameraRig : MonoBehaviour
{
    public static CameraRig instance;
    public Transform innerCam;
    Vector3 spos;
    void Awake()
    {
        instance = GetComponent<CameraRig>();
        spos = transform.position;
    }
    public void reset()
    {
        transform.position = spos;
    }
}
