/*
 * A pool item that only forwards the prefab to PoolItem's setup.
 */
using UnityEngine;

public class StaticModel_PoolItem : PoolItem
{
	public override void initialise(GameObject prefab)
	{
		base.initialise(prefab);
	}
}
