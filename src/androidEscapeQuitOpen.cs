/*
 * Registers gbj_quit in ar_focus instead of its own object. It activates gbj_quit when Escape is
 * pressed while gbj_quit is the last entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class androidEscapeQuitOpen : androidEscapeBase
{
    public GameObject gbj_quit;

    private void OnEnable()
    {
        ar_focus.Add(gbj_quit);
    }

    private void OnDisable()
    {
        ar_focus.Remove(gbj_quit);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && ar_focus[ar_focus.Count - 1] == gbj_quit && escapeFrame != Time.frameCount)
        {
            gbj_quit.SetActive(true);
        }
    }
}
