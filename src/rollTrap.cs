/*
 * Rolling obstacle that spins ever faster about the x axis and pops any ball, wall, box or gene it
 * touches.
 */
using UnityEngine;

public class rollTrap : MonoBehaviour {

	float	speed = 0;
	
	float	speedAccel = 0.5f; 
	
	public Rigidbody rigid;
	
	void OnSpawned()
	{
		speed = 0;
		// Each spawn gets a new acceleration between 0.6 and 2, so each roll speeds up at its own
		// rate.
		speedAccel = Random.Range(0.6f,2f);
	}
	
	void OnDespawned()
	{
		rigid.useGravity = true;
		
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
	}
	
	void OnTriggerEnter(Collider coll)
	{
		string t = coll.gameObject.tag;
		
		if(t == "ball" || t == "wall" || t == "box" || t == "gene")
		{
			coll.gameObject.SendMessage("pop", true);
		}
	}
	
	void FixedUpdate ()
	{
		speed += Time.fixedDeltaTime*speedAccel;
		rigid.angularVelocity = new Vector3(-speed,0f,0f);
	}
}
