/*
 * Starts the "ads" product purchase through purchase_manager's instance.
 */
using UnityEngine;
using EasyMobile;

public class ui_noads : MonoBehaviour
{
    public void purchase()
    {
        purchase_manager.instance.purchase("ads");
    }

}
