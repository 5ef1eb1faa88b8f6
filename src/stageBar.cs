/*
 * Each frame, tints the bar and ball-count texts with the current ball type's material color and
 * scales the bar's width by camera progress toward the goal.
 */
using UnityEngine;
using UnityEngine.UI;

public class stageBar : MonoBehaviour {

	public RectTransform bar;
	
	public Image bar_img;
	
	public Text tx_ballNum;
	public Text tx_ballNum2;
	
	Vector3 ss;
	
	void Awake ()
	{
		ss = bar.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Color col = GameManager.ar_gameTypeMat[Ball.allType].color;

		bar_img.color = col;
		tx_ballNum.color = col;
		tx_ballNum2.color = col;
		

		// Camera z 60 with goal 120 gives half the starting width.
		float n = CameraRig.instance.transform.position.z / map.instance.goal;

		bar.localScale = new Vector3(ss.x*n,ss.y,ss.z);
	}
}
