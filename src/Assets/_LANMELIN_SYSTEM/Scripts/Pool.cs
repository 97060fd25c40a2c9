using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Contains the base functionality of pool
/// </summary>
public abstract class Pool : IPool
{
	// Stores the prefab associated with this pool
	protected GameObject _prefab;
	// A list of items
	protected List<IPoolItem> _items;
	// Stores the ammount of maximum number of items this pool can store
	protected int _itemsMax;
	// Stores the number of items which are currently free
	private int _itemsFree;
	
	protected Pool(){}
	
	/// <summary>
	/// The prefab representing the item
	/// </summary>
	public GameObject prefab {  get { return _prefab; } }
	
	/// <summary>
	/// The list of current items (both in use and unused)
	/// </summary>
	public List<IPoolItem> items { get { return _items; } }
	
	/// <summary>
	/// The max number of items the pool can contain
	/// </summary>
	public int itemsMax { get { return _itemsMax; } }
	/// <summary>
	/// The number of free items in the pool
	/// </summary>
	public int itemsFree { get { return _itemsFree; } }
	/// <summary>
	/// The number of used items in the pool
	/// </summary>
	public int itemsUsed { get { return _itemsMax - _itemsFree; } }
	
	/// <summary>
	/// Initialises the specified pool
	/// </summary>
	/// <param name="maxItems">
	/// The maximum number of items the pool contains
	/// </param>
	/// <param name="prefab">
	/// The prefab of the item the pool contains (e.g. a powerup or obstacle)
	/// </param>
	public virtual void initialise(int maxItems, GameObject prefab)
	{
		_itemsMax = maxItems;
		_itemsFree = maxItems;
		_items = new List<IPoolItem>(_itemsMax);
		_prefab = prefab;
	}
	
	/// <summary>
	/// Destroys the specified pool, releasing all current items in the pool
	/// </summary>
	public virtual void destroy()
	{
		foreach(IPoolItem i in _items)
		{
			i.destroy();
		}
		_items = null;
	}
	
	/// <summary>
	/// Returns an unused pool item, first checking if any exist in the pool. If no unused items exist in this pool then 
	/// null is returned.
	/// </summary>
	public virtual IPoolItem fetch()
	{
		for(int i = 0; i < _items.Count; i++)
		{
			if(!_items[i].inUse)
			{
				_items[i].inUse = true;
				_itemsFree = _items.FindAll(x=>x.inUse==false).Count;
				return _items[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Releases the item at the specified index from the pool - making it available again
	/// </summary>
	/// <param name="index">
	/// The index of the item to release
	/// </param>
	public virtual void release(int index)
	{

		_items[index].reset();
		_itemsFree = _items.FindAll(x=>x.inUse==false).Count;
	}
	
	/// <summary>
	/// Releases the specified item from the pool - making it available again
	/// </summary>
	/// <param name="item">
	/// The item to release
	/// </param>
	public virtual void release(IPoolItem item)
	{
		if(item!=null)
		{		
			item.reset();
			_itemsFree = _items.FindAll(x=>x.inUse==false).Count;
		}
		else
		{
			Debug.LogWarning("Item to be released is null");
		}
	}
	
	/// <summary>
	/// Releases all items controlled by the pool
	/// </summary>
	public virtual void releaseAll()
	{
		
		foreach(IPoolItem i in _items)
			i.reset();
			
		_itemsFree = _itemsMax;
		
	}
}
