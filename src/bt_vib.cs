/*
 * Toggles a vibration setting stored in PlayerPrefs and mirrors it on img every frame, using
 * ar_sprite[0] for on and ar_sprite[1] for off.
 */
using UnityEngine;
using UnityEngine.UI;

using MoreMountains.NiceVibrations;

public class bt_vib : MonoBehaviour
{
    public Sprite[] ar_sprite;
    public Image img;

    static public bool option_vib
    {
        // A missing key defaults to 1, so vibration starts enabled.
        get { return PlayerPrefs.GetInt("option_vib", 1) == 1; }
        set { PlayerPrefs.SetInt("option_vib", value ? 1 : 0); }
    }

    public void OnClick()
    {
        option_vib = !option_vib;

        // The confirmation vibration fires whether the setting was just turned on or off.
        PopEffects.Vibrate(HapticTypes.Success);
    }

    void Update()
    {
        if (option_vib)
        {
            img.sprite = ar_sprite[0];
        }
        else
        {
            img.sprite = ar_sprite[1];
        }
    }
}
