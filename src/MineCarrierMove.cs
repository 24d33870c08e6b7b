/*
 * Moves a mine carrier across the board in fixed steps every fireRate seconds while
 * GameBuilder.Game is set, and deactivates it once it passes an edge.
 */
using UnityEngine;
using System;

[Serializable]
public class MineCarrierMove : MonoBehaviour
{
	public float fireRate = 0.5f;
	private float nextFire;
	/// <summary>
	/// Static, so one value steers every carrier: 0 moves toward +x and +z, 1 toward -x and -z, and
	/// any other value leaves carriers still.
	/// </summary>
	public static int direction;
	
	public SpriteRenderer CarrierSprite;
	
	public virtual void LateUpdate()
	{
		bool game = true;
		if (!(Time.time <= nextFire))
		{
			if (GameBuilder.Game == game)
			{
				nextFire = Time.time + fireRate;
				if (direction == 0)
				{
					transform.position = new Vector3(transform.position.x + 0.05f, transform.position.y, transform.position.z);
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.005f);
					if (!(transform.position.x <= 30))
					{
						this.gameObject.SetActive(false);
					}
				}
				else
				{
					if (direction == 1)
					{
						transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, transform.position.z);
						transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.005f);
						if (!(transform.position.x >= - 20))
						{
							this.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}
}
