/*
 * Shows the image in its starting color at full alpha, then fades the alpha to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_flash : MonoBehaviour {

	public static ui_flash instance;
	
	public Image img;

	Color scolor;

	float	ta;

	void Awake ()
	{
		instance = GetComponent<ui_flash>();

		scolor = img.color;
	}

	/// <summary>
	/// Every call restarts the fade from full.
	/// </summary>
	public void flash()
	{
		StopAllCoroutines();
		StartCoroutine(co_flash());
	}
	IEnumerator co_flash()
	{
		ta = 1f;

		while(true)
		{
			img.color = new Color(scolor.r, scolor.g, scolor.b, ta);

			if(ta < 0)
			{
				break;
			}

			yield return new WaitForEndOfFrame();
			// Losing 5 alpha per second, it goes from 1 to below 0 in about 0.2 s.
			ta -= Time.deltaTime * 5f;
		}

	}
}
