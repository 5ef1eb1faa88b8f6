using UnityEngine;


public class follow : MonoBehaviour
{
    // Target Transform.
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        // Copies position only. target must be assigned.
        transform.position = target.position;
    }
}
