using System.Collections.Generic;
using UnityEngine;

public class androidEscapeBase : MonoBehaviour
{
    /// <summary>
    /// This list is a stack shared by every escape handler. Only the last entry answers the back
    /// key.
    /// </summary>
    public static List<GameObject> ar_focus = new List<GameObject>();

    // The frame whose back key a handler has already used, so one press closes one layer.
    public static int escapeFrame = -1;

}
