using UnityEngine;

/// <summary>
/// Empty marker component.
/// </summary>
public class goalPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
