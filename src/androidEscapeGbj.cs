/*
 * Deactivates its own GameObject on Escape when it is the last entry in ar_focus. The resulting
 * OnDisable removes it, so the previous entry becomes topmost.
 */
using System.Collections.Generic;
using UnityEngine;

public class androidEscapeGbj : androidEscapeBase
{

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
            gameObject.SetActive(false);
        }
    }
}
