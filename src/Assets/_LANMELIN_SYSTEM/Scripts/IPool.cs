using UnityEngine;
using System.Collections.Generic;

// What every pool offers (Pool is the base of the game's pools).
public interface IPool
{
	List<IPoolItem> items { get; }
	int itemsFree { get; }
	void initialise(int maxItems, GameObject prefab);
	IPoolItem fetch();
	void release(IPoolItem item);
	void releaseAll();
	void destroy();
}
