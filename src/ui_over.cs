/*
 * Sets up the game-over buttons on enable. If a revive has already been used, only replay shows.
 * Otherwise revive shows at once and replay appears two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_over : MonoBehaviour
{
    public GameObject gbj_revive;
    public GameObject gbj_replay;

    private void OnEnable()
    {
        //setting when rise
        if (GameManager.instance.usedRevive)
        {
            gbj_replay.SetActive(true);
            gbj_revive.SetActive(false);
        }
        else
        {
            gbj_replay.SetActive(false);
            gbj_revive.SetActive(true);

            StartCoroutine(co_enable());
        }
    }

    private void OnDisable()
    {
        // Stops the pending replay reveal if the panel closes within the two seconds.
        StopAllCoroutines();
    }

    IEnumerator co_enable()
    {
        yield return new WaitForSeconds(2f);
        gbj_replay.SetActive(true);
    }
}
