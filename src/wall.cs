/*
 * Pooled block that clears its motion on spawn and despawn, takes its render and collision mesh
 * from the game manager's shared list, and goes back to the pool when popped, when behind the
 * destroyer's z, or when below y -10.
 */
using UnityEngine;

public class wall : MonoBehaviour {

	public MeshFilter mf;
	public MeshCollider mc;

	public Rigidbody rigid;

	/// <summary>
	/// Stops repeated pops from despawning twice; OnDespawned clears it for reuse.
	/// </summary>
	bool despawned = false;
	
	
	void OnSpawned()
	{
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
		rigid.useGravity = true;
	}

	void OnDespawned()
	{
		despawned = false;
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
	}
	
	void OnCollisionEnter(Collision coll)
	{
	
	}
	
	
	public void setMesh(int n)
	{
		mf.mesh = GameManager.instance.ar_boxMesh[n];
		mc.sharedMesh = GameManager.instance.ar_boxMesh[n];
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
