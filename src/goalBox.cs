/*
 * Finish-line trigger: the first ball that enters while the skin is shown and the stage is not yet
 * cleared starts a clear sequence. After 0.2 s it tells the game manager the stage is cleared,
 * then spawns 51 pop effects around the box over about 1.7 s. The pool's spawn and despawn
 * callbacks reset the clear flag, and despawn also stops the sequence and the body's motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class goalBox : MonoBehaviour {
	
	public static goalBox instance;

	public TextMesh tm;

	public Rigidbody rigid;

	public int shp;
	public int hp;

	public bool clear;

	public GameObject skin;

	void Awake ()
	{
		instance = GetComponent<goalBox>();
	}
	
	void OnSpawned()
	{
		skin.SetActive(true);

		clear = false;
	}

	void OnDespawned()
	{
		clear = false;
		// Cancels a clear sequence still running, so a reused box cannot report a second clear.
		StopAllCoroutines();

		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
	}
	
	void OnCollisionEnter(Collision coll)
	{
		
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(skin.activeSelf && coll.gameObject.tag == "ball" && !clear)
		{
			// Set before the coroutine starts, so balls arriving during the 0.2 s wait do not
			// start another sequence.
			clear = true;
			StartCoroutine(co_clear());
		}
	}
	IEnumerator co_clear()
	{
		yield return new WaitForSeconds(0.2f);

		GameManager.instance.clear();

		for(int i = 0; i < 17; i++)
		{
			// x spans -5..5 and z from 12 behind to 8 ahead of the box; the last argument is a
			// random index into the game-type material list.
			PopEffects.SpawnPop(new Vector3(Random.Range(-5f,5f), 0.55f, transform.position.z + Random.Range(-12f,8f)), Random.Range(0,GameManager.ar_gameTypeMat.Count));
			PopEffects.SpawnPop(new Vector3(Random.Range(-5f,5f), 0.55f, transform.position.z + Random.Range(-12f,8f)), Random.Range(0,GameManager.ar_gameTypeMat.Count));
			PopEffects.SpawnPop(new Vector3(Random.Range(-5f,5f), 0.55f, transform.position.z + Random.Range(-12f,8f)), Random.Range(0,GameManager.ar_gameTypeMat.Count));
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	public void setHp(int n)
	{
		shp = n;
		hp = shp;
	}
}
