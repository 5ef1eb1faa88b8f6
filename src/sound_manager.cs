/*
 * Stores the sound option in PlayerPrefs as 1 or 0, on by default.
 */
using UnityEngine;

public class sound_manager : MonoBehaviour
{
    static public bool option_sound
    {
        get { return PlayerPrefs.GetInt("option_sound", 1) == 1; }
        set { PlayerPrefs.SetInt("option_sound", value ? 1 : 0); }
    }
}
