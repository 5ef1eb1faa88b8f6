/*
 * Runs a modal popup with one or two buttons through a static instance. An open overload sets the
 * message and button labels, and callers subscribe to OnButton. A press goes through OnClick,
 * which hides the popup and then reports the button index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class pop_message : MonoBehaviour
{
    public static pop_message instance;

    public GameObject pop;
    
    public Text tx;
    public GameObject[] ar_bt;
    public Text[] ar_tx_bt;
    
    public delegate void OnButtonEvent(int n);
    public static event OnButtonEvent OnButton;
    
    void Awake()
    {
        instance = GetComponent<pop_message>();
        close();
    }

    public void open(string message)
    {
        instance.tx.text = message;
        instance.pop.SetActive(true);

        instance.ar_tx_bt[0].text = localStr.getStr("ok");
        instance.ar_bt[0].SetActive(true);
        instance.ar_bt[1].SetActive(false);
    }

    public void close()
    {
        // Clearing OnButton drops every listener, so handlers added for one popup never fire for a
        // later one.
        OnButton = null;
        instance.pop.SetActive(false);
    }


    public void open(string message, string str0)
    {
        instance.tx.text = message;
        instance.pop.SetActive(true);

        instance.ar_tx_bt[0].text = str0;
        instance.ar_bt[0].SetActive(true);
        instance.ar_bt[1].SetActive(false);
    }

    public void open(string message, string str0, string str1)
    {
        instance.tx.text = message;
        instance.pop.SetActive(true);

        instance.ar_tx_bt[0].text = str0;
        instance.ar_tx_bt[1].text = str1;
        instance.ar_bt[0].SetActive(true);
        instance.ar_bt[1].SetActive(true);
    }

    public void OnClick(int n)
    {
        StartCoroutine(co_OnClick(n));
    }
    IEnumerator co_OnClick(int n)
    {
        // Listeners are copied before close nulls the event and are invoked only after the frame
        // ends. This way a handler that reopens the popup and subscribes again is not wiped by
        // this close.
        OnButtonEvent listeners = OnButton;
        close();
        yield return new WaitForEndOfFrame();
        listeners?.Invoke(n);
    }

}
