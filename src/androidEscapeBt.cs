/*
 * Clicks bt_target on Escape when this object is the last entry in the shared ar_focus list. It
 * records the frame so a single press is handled only once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class androidEscapeBt : androidEscapeBase
{
    public Button bt_target;

    private void OnEnable()
    {
        ar_focus.Add(this.gameObject);
    }

    private void OnDisable()
    {
        ar_focus.Remove(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && ar_focus[ar_focus.Count - 1] == this.gameObject && escapeFrame != Time.frameCount)
        {
            escapeFrame = Time.frameCount;
            bt_target.onClick.Invoke();
        }
    }
}
