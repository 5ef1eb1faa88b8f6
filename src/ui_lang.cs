/*
 * Forwards a language index to localStr, which saves it and reloads.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_lang : MonoBehaviour {
    public void setLang(int n)
    {
        localStr.instance.setLang(n);
    }


}
