/*
 * Each frame writes the localized "stage" word followed by GameManager's bestStage.
 */
using UnityEngine;
using UnityEngine.UI;

public class tx_stage : MonoBehaviour
{
    public Text tx;
    
    void Update()
    {
        tx.text = localStr.getStr("stage") + " " + GameManager.instance.bestStage.ToString();
    }
}
