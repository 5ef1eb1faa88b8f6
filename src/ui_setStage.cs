/*
 * Parses tx as an integer and passes it to GameManager.setStage; text that is not a number is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_setStage : MonoBehaviour
{
    public Text tx;

    public void OnClick()
    {
        int result;
        if (int.TryParse(tx.text, out result))
        {
            GameManager.instance.setStage(result);
        }
    }
}
