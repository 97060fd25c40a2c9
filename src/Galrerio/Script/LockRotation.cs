/*
 * Reapplies a fixed world rotation every frame, overriding any parent rotation.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour {

	public Vector3 targetRotation;

	void Update()
	{
		this.gameObject.transform.eulerAngles = targetRotation;
	}
}
