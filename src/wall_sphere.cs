/*
 * Pooled body that turns gravity on when spawned and goes back to the pool when popped, when
 * behind the destroyer's z, or when below y -10.
 */
using UnityEngine;

public class wall_sphere : MonoBehaviour {

	public MeshFilter mf;
	public Collider mc;

	public Rigidbody rigid;

	bool despawned = false;
	
	
	void OnSpawned()
	{
		rigid.useGravity = true;
	}

	void OnDespawned()
	{
		despawned = false;
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
		
		// On despawn it is stopped, moved to (0, 50, -50) and unrotated, so the idle pooled object
		// stays away from play until respawned.
		transform.position = new Vector3(0,50,-50);
		transform.eulerAngles = Vector3.zero;
	}
	
	void OnCollisionEnter(Collision coll)
	{
	
	}
	
	public void pop()
	{
		if(despawned)
		{
			return;
		}
		despawned = true;

		Ez.Pooly.Pooly.Despawn(transform);
	}
	
	void Update()
	{
		if(transform.position.z < ballDestroyer.tr.position.z || transform.position.y < -10)
		{
			Ez.Pooly.Pooly.Despawn(transform);
		}
	}
}
