/*
 * Pauses through Time.timeScale and swaps the pause and unpause objects, doing nothing once play
 * is over. OnApplicationPause calls pause for both pausing and resuming, and disabling this UI
 * closes the game-over panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_game : MonoBehaviour
{

    public GameObject[] ar_timeRaceObj;
    public GameObject gbj_pause;
    public GameObject gbj_unPause;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        ui_manager.close("game/over");
    }
    
    public void pause()
    {
        if (GameManager.instance.st_play == GameManager.en_play.over)
            return;

        Time.timeScale = 0;
        gbj_pause.SetActive(true);
        gbj_unPause.SetActive(false);
    }

    public void unPause()
    {
        if (GameManager.instance.st_play == GameManager.en_play.over)
            return;

        Time.timeScale = 1;
        gbj_pause.SetActive(false);
        gbj_unPause.SetActive(true);
    }

    void OnApplicationPause(bool bl)
    {
        pause();
    }
}
