/*
 * Each frame copies whether the pointer is over UI into a static flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ui_pointerState : MonoBehaviour
{
    public static bool isPointerOnUI;

    void Update()
    {
        isPointerOnUI = EventSystem.current.IsPointerOverGameObject();
    }
}
