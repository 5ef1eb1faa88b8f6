/*
 * Swaps a Text to the global font and scales its line spacing, only when that font is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class local_ui_font : MonoBehaviour
{
    Text tx;

    void Awake()
    {
        if (localStr.localFont == localStr.instance.font_global)
        {
            tx = GetComponent<Text>();
            tx.font = localStr.localFont;
            tx.lineSpacing *= localStr.lineSpacing_global;
        }
    }
}
