/*
 * Each frame, circles the object around the target at orbitDistance, orbitHeight above it,
 * advancing orbitSpeed degrees per second, and turns it to face the target.
 */
using UnityEngine;

public class Camera_Orbit : MonoBehaviour {

	public GameObject target;
	public float orbitDistance;
	public float orbitHeight;
	public float orbitSpeed;

	float _angle;

	void Update()
	{
		// The angle is in degrees and never wraps; orbitSpeed 90 completes one lap every 4
		// seconds.
		_angle += Time.deltaTime * orbitSpeed;

		float x = Mathf.Cos(_angle * Mathf.Deg2Rad) * orbitDistance;
		float z = Mathf.Sin(_angle * Mathf.Deg2Rad) * orbitDistance;

		Vector3 newPosition = new Vector3(target.transform.position.x + x,target.transform.position.y + orbitHeight,target.transform.position.z + z);

		transform.position = newPosition;

		transform.LookAt(target.transform.position);
	}
}
