using UnityEngine;

public 
class DestroyAfter : MonoBehaviour {

	public float lifeTime;
	// Use this for initialization
	void Start () {
		Destroy(gameObject, lifeTime);
	}
}
