/*
 * Sets its Text's font and translated string for code once at Awake, shrinking line spacing under
 * the global font.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class local_ui_tx : MonoBehaviour
{
    public string code;
    Text tx;

    void Awake()
    {
        tx = GetComponent<Text>();
        tx.font = localStr.localFont;
        if (localStr.localFont == localStr.instance.font_global)
        {
            tx.lineSpacing *= localStr.lineSpacing_global;
        }
        tx.text = localStr.getStr(code);
    }
}
