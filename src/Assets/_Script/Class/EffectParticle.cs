/*
 * Turns emission on or off for every listed particle system, skipping null entries.
 */
using UnityEngine;

public 
class EffectParticle : MonoBehaviour {
	
	public ParticleSystem[] particleSystems;
	public void enable(bool b)
	{
		foreach( ParticleSystem p in particleSystems) {
			if(p != null){
				p.enableEmission = b;
			}
		}
	}

}
