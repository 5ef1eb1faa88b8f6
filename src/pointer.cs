/*
 * Records its starting position on Awake, exposes itself and its transform statically, and reset
 * moves it back there.
 */
using UnityEngine;

public class pointer : MonoBehaviour {

	public static pointer instance;
	public static Transform tr;
	
	Vector3 spos;

	void Awake ()
	{
		instance = GetComponent<pointer>();
		tr = transform;
		spos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void reset()
	{
		transform.position = spos;
	}
}
