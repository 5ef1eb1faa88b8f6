/*
 * Hides its own button at start, or on any later check call, when the ad manager reports ads are
 * off.
 */
using UnityEngine;

public class bt_noAds : MonoBehaviour {

	public static bt_noAds instance;
	
	void Awake()
	{
		instance = GetComponent<bt_noAds>();
	}
	// Use this for initialization
	void Start () {
		check();
	}
	public void check()
	{
		if(!ads_manager.instance.bl_ads)
		{
			gameObject.SetActive(false);
		}
	}
}
