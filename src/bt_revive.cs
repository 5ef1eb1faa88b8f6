/*
 * On click, revives through a rewarded ad when ads are on, otherwise revives directly.
 */
using UnityEngine;

public class bt_revive : MonoBehaviour {
	
	public void onClick()
	{
		if(ads_manager.instance.bl_ads)
		{
			ads_manager.showReward(ads_manager.rewardType.revive);
		}
		else
		{
			GameManager.instance.revive();
		}
	}
}
