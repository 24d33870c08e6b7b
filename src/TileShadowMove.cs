using UnityEngine;
using System;

[Serializable]
public class TileShadowMove : MonoBehaviour
{
	public float fireRate = 0.5f;
	/// <summary>
	/// Static, so all shadows share one timer and only the first to run in a frame steps each
	/// fireRate.
	/// </summary>
	public static float nextFire;
	
	public virtual void LateUpdate()
	{
		if (!(Time.time <= nextFire))
		{
			nextFire = Time.time + fireRate;
			// At or below z -30 the shadow jumps back to z 5 and loops.
			if (!(transform.position.z > - 30))
			{
				var z = 5;
				transform.position = new Vector3(transform.position.x, transform.position.y, z);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.01f);
			}
		}
	}
}
