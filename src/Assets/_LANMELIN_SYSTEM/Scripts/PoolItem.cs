using UnityEngine;
/// <summary>
/// Provides the functionality for a generic pool item
/// </summary>
public abstract class PoolItem : IPoolItem
{
	// Stores the prefab associated with this item
	private GameObject _prefabInstance;
	// Stores whether or not this item is currently in use
	private bool _inUse;
	
	protected PoolItem() {}
	
	/// <summary>
	/// The instance of the prefab assosciated with this item (e.g. the obstacle or ground prefab)
	/// </summary>
	public GameObject prefabInstance { get { return _prefabInstance; } }
	
	/// <summary>
	/// Whether or not the item is currently in use
	/// </summary>
	public bool inUse 
	{
		get { return _inUse; } 
		set 
		{
			_inUse = value;
			if(!_inUse) reset();
		}
	}
	
	/// <summary>
	/// Initialise a pool item with the specified prefab
	/// </summary>
	/// <param name="prefab">
	/// The prefab which the pool item represents.
	/// </param>
	public virtual void initialise(GameObject prefab)
	{
		_prefabInstance = (GameObject)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        


        wakeMaterials(_prefabInstance);
	}
	
	/// <summary>
	/// Destroys the specified pool item
	/// </summary>
	public virtual void destroy()
	{
		GameObject.Destroy(this._prefabInstance);
	}
	
	/// <summary>
	/// Resets the specified pool item. Called after item is used.
	/// </summary>
	public virtual void reset()
	{
		_inUse = false;
		_prefabInstance.transform.position = new Vector3(0f, 1000f, 0f);
        
		
	}
	
	/// <summary>
	/// Set the renderers on this item to a specific state
	/// </summary>
	/// <param name="obj">
	/// The object to set the renderers on (should be the gameobject represented by the pool item).
	/// </param>
	/// <param name="state">
	/// Whether or not the object should be rendered or not.
	/// </param>
	public void SetRenderers(GameObject obj, bool state)
	{
		if(obj.renderer != null)
			obj.renderer.enabled = state;
		
		foreach(Transform child in obj.transform)
			SetRenderers(child.gameObject, state);
	}
	
	private void wakeMaterials(GameObject obj)
	{
		if(obj.renderer != null)
		{
			foreach(Material m in obj.renderer.sharedMaterials)
			{
				if(m.mainTexture != null)
				{
					Texture t = m.mainTexture;
					if(t.name == "")
					{
					}
				}
			}
		}
		foreach(Transform child in obj.transform)
			wakeMaterials(child.gameObject);
	}
	
}
