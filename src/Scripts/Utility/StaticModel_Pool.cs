/*
 * A pool of prefab instances that ties each item's visibility to its pool state: items are
 * deactivated when released and activated when fetched. initialise creates the instances, hides
 * them, parents them under the object tagged PoolItemParent if one exists, then releases them all.
 */
using UnityEngine;

public class StaticModel_Pool : Pool
{
	public override void initialise(int maxItems, GameObject prefab)
	{
		base.initialise(maxItems, prefab);

		for (int i = 0; i < _itemsMax; i++)
		{
			StaticModel_PoolItem poolItem = new StaticModel_PoolItem();
			poolItem.initialise(prefab);

			GameObject parent = GameObject.FindGameObjectWithTag("PoolItemParent");
			// Without a tagged parent, the instances stay at the scene root.
			if (parent != null)
			{
				poolItem.prefabInstance.transform.parent = parent.transform;
			}

			poolItem.prefabInstance.SetActive(false);
			_items.Add(poolItem);
		}

		releaseAll();
	}

	public override IPoolItem fetch()
	{
		IPoolItem poolItem = base.fetch();
		if (poolItem != null)
		{
			poolItem.prefabInstance.SetActive(true);
		}
		return poolItem;
	}

	public override void release(IPoolItem item)
	{
		if (item != null)
		{
			item.prefabInstance.SetActive(false);
		}
		base.release(item);
	}

	public override void release(int index)
	{
		if (_items[index] != null)
		{
			_items[index].prefabInstance.SetActive(false);
		}
		base.release(index);
	}

	public override void releaseAll()
	{
		foreach (IPoolItem poolItem in _items)
		{
			if (poolItem != null)
			{
				poolItem.prefabInstance.SetActive(false);
			}
		}
		base.releaseAll();
	}
}
