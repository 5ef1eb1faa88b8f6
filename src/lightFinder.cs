using UnityEngine;

public class lightFinder : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Points this shadow at the scene's shared light. Awake requires GameManager.instance to
		// be set already.
		GetComponent<FS_ShadowSimple>().lightSource = GameManager.instance.lightForShadow;
	}
}
