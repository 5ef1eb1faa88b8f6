using UnityEngine;

public class androidOnly : MonoBehaviour
{
    public bool bl_destroy;


    void Start()
    {
#if UNITY_EDITOR

#elif UNITY_ANDROID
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
