/*
 * Shows or hides any object under the ui_manager's object by path, using the instance that Awake
 * stores; a call before Awake throws.
 */
using UnityEngine;

public class ui_manager : MonoBehaviour
{
    public static ui_manager instance;

    void Awake()
    {
        instance = GetComponent<ui_manager>();
    }

    public static void open(string path)
    {
        instance.transform.Find(path).gameObject.SetActive(true);
    }

    public static void close(string path)
    {
        instance.transform.Find(path).gameObject.SetActive(false);
    }
}
