using UnityEngine;

public class iosOnly : MonoBehaviour
{
    public bool bl_destroy;

    void Start()
    {
#if UNITY_IPHONE
#else
        if (bl_destroy)
        {
            Destroy(this.gameObject);
        }
        else
            this.gameObject.SetActive(false);
#endif
    }
}
