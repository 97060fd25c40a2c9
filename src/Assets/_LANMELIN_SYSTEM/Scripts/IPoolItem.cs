using UnityEngine;

// What a pool keeps of each of its items (PoolItem is the base of the game's items).
public interface IPoolItem
{
	GameObject prefabInstance { get; }
	bool inUse { get; set; }
	void initialise(GameObject prefab);
	void reset();
	void destroy();
}
