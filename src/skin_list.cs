/*
 * Applies the skin matching this item's sibling index, then closes the skin panel.
 */
using UnityEngine;

public class skin_list : MonoBehaviour {

	int	n;
	
	void Awake()
	{
		n = transform.GetSiblingIndex();
	}
	
	public void onClick()
	{
		skin_manager.instance.setSkin(n);
		ui_manager.close("main/skin");
	}
}
