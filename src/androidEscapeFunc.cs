/*
 * Invokes the func UnityEvent on Escape when this object is the last entry of ar_focus. The object
 * registers in that list on enable and removes itself on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class androidEscapeFunc : androidEscapeBase
{

    public UnityEvent func;

    private void OnEnable()
    {
        ar_focus.Add(this.gameObject);
    }

    private void OnDisable()
    {
        ar_focus.Remove(this.gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && ar_focus[ar_focus.Count - 1] == this.gameObject && escapeFrame != Time.frameCount)
        {
            escapeFrame = Time.frameCount;
            func.Invoke();
        }
    }
}
