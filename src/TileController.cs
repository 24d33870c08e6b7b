/*
 * Shows or hides a tile's Sonar object by type: 0 hides it, 1 shows it, and other values leave it
 * alone. This runs at start and on each LateUpdate while GameBuilder.sonar is set.
 */
using UnityEngine;
using System;

[Serializable]
public class TileController : MonoBehaviour
{
	public int type;
	public GameObject Sonar;
	
	public virtual void Start()
	{
		VUpdate();
	}
	
	public virtual void LateUpdate()
	{
		bool game = true;
		if (GameBuilder.sonar == game)
		{
			VUpdate();
		}
	}
	
	public virtual void VUpdate()
	{
		bool game = true;
		if (type == 0)
		{
			if (Sonar.activeSelf == game)
			{
				Sonar.SetActive(false);
			}
		}
		if (type == 1)
		{
			if (!Sonar.activeSelf)
			{
				Sonar.SetActive(true);
			}
		}
	}
}
