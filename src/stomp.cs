/*
 * Pops any ball whose collider enters this trigger.
 */
using UnityEngine;

public class stomp : MonoBehaviour {
	void OnTriggerEnter(Collider coll) { 
		if(coll.tag == "ball")
		{
			coll.SendMessage("pop");
		}
	}
}
