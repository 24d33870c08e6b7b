/*
 * Jitters the object's position every frame by random x and z offsets scaled by amount.
 */
using UnityEngine;
using System;

[Serializable]
public class CamShake : MonoBehaviour
{
	public float amount;
	
	public virtual void LateUpdate()
	{
		// Offsets are added to the current position, so they accumulate instead of centring on a
		// rest point.
		float x = UnityEngine.Random.Range(amount, - amount) / 2;
		float z = UnityEngine.Random.Range(amount, - amount);
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + z);
		transform.position = new Vector3(transform.position.x + x, transform.position.y, transform.position.z);
	}
}
