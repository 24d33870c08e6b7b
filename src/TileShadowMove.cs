using UnityEngine;
using System;

[Serializable]
public class TileShadowMove : MonoBehaviour
{
	public float fireRate = 0.5f;
	/// <summary>
	/// Each shadow's own timer, so every shadow steps each fireRate.
	/// </summary>
	public float nextFire;
	
	public virtual void LateUpdate()
	{
		if (!(Time.time <= nextFire))
		{
			nextFire = Time.time + fireRate;
			// At or below z -30 the shadow jumps back to z 5 and loops.
			if (!(transform.position.z > - 30))
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, 5);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.01f);
			}
		}
	}
}
