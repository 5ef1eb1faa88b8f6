/*
 * Each frame shows ar_sprite[0] when sound_manager.option_sound is on, and ar_sprite[1] when it is
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class bt_sound : MonoBehaviour
{
    public Sprite[] ar_sprite;
    public Image img;

    void Update()
    {
        if(sound_manager.option_sound)
        {
            img.sprite = ar_sprite[0];
        }
        else
        {
            img.sprite = ar_sprite[1];
        }
    }

}
