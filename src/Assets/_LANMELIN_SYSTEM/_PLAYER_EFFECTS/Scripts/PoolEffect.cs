using UnityEngine;
/// <summary>
/// Provide the functionality of an effect pool.should be stored and used only from within ParticleGroupController
/// </summary>
public class PoolEffect : Pool {

	/// <summary>
	/// Release the specified Item whose prefabInstance has the passed identifier (Cell cast as an object)
	/// </summary>
	/// <param name="effwrap">Effect wrapper.</param>
	public void release(object effwrap) {
		
		// Items are matched by the hash of the instance name, so effects with the same name
		// resolve to the first one found.
		base.release(_items.Find(x=>((EffectWrapper)x).prefabInstance.name.GetHashCode()==((EffectWrapper)effwrap).prefabInstance.name.GetHashCode()));
	}
}
