/*
 * Shows the active language's name, indexed by languageNum, whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class local_lang_bt : MonoBehaviour
{
    public Text tx;
    public string[] ar_langName;

    void OnEnable()
    {
        int langNum = localStr.languageNum;
        tx.text = ar_langName[langNum];
    }
}
