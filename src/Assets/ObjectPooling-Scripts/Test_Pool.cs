/*
 * Drives an object pool from a debug panel: Start fills it with 10 prefab instances, and OnGUI
 * shows its counts with buttons to take or return one item.
 */
using UnityEngine;

public class Test_Pool : MonoBehaviour {
	
	public GameObject prefab;
	StaticModel_Pool _pool;
	
	// Use this for initialization
	void Start () {
		_pool = new StaticModel_Pool();
		_pool.initialise(10, prefab);
	}
	
	void OnGUI () {
		GUI.Label(new Rect(10, 10, 400, 20), "MAX:"+_pool.itemsMax);
		GUI.Label(new Rect(10, 30, 400, 20), "USE:"+_pool.itemsUsed);
		GUI.Label(new Rect(10, 50, 400, 20), "FRE:"+_pool.itemsFree);
		if(GUI.Button(new Rect(10,100,100,20), "GET")){
			StaticModel_PoolItem spi =  (StaticModel_PoolItem)_pool.fetch();
			if(spi!=null){
				spi.prefabInstance.transform.position = new Vector3(Random.Range(-5.0f,5.0f), 0, Random.Range(-5.0f,5.0f));
			}
		}
		if(GUI.Button(new Rect(10,130,100,20), "REL")){
			foreach (StaticModel_PoolItem spi in _pool.items) {
				if(spi.inUse){
					_pool.release(spi);
					// Stops after the first in-use item, so each click releases only one.
					break;
				}
			}
		}
	}
}
