/*
 * Moves an enemy one grid step at a time toward the cell (5, 0, 7). It keeps the enemy invisible
 * except briefly after a sonar wave touches it, and handles hits on the sonar body or a mine
 * through GameBuilder's static flags.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyAI : MonoBehaviour
{
	public float fireRate = 0.5f;
	private float nextFire;
	public AudioSource[] SoundEnemyWalk;
	public int random;
	public GameObject Sprite;
	public GameObject MineBlow;
	private float shownTime;
	
	
	public virtual void Start()
	{
		Color color = Sprite.GetComponent<Renderer>().material.color;
		color.a = 0;
		Sprite.GetComponent<Renderer>().material.color = color;
	}
	
	public virtual void LateUpdate()
	{
		bool game = true;
		if (!(Time.time <= nextFire))
		{
			if (this.gameObject.activeSelf == game)
			{
				if (GameBuilder.Game == game)
				{
					nextFire = Time.time + fireRate;
					// MoveTowards moves at most one unit, then x and z are rounded to whole cells.
					// From (0, 0, 0) the step lands near (0.58, 0, 0.81) and rounds to (1, 0, 1).
					if (!(Vector3.Distance(new Vector3(5, 0, 7), transform.position) <= 0.1f))
					{
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(5, 0, 7), 1);
						transform.position = new Vector3(Mathf.Round(transform.position.x), 0, Mathf.Round(transform.position.z));
						random = UnityEngine.Random.Range(0, SoundEnemyWalk.Length);
						SoundEnemyWalk[random].Play();
						// Returning here skips the fade below on step frames.
						return;
					}
				}
			}
		}
		if (!(Sprite.GetComponent<Renderer>().material.color.a <= 0))
		{
			shownTime += Time.deltaTime;
			// The sprite stays fully shown for 0.3 seconds after a sonar hit, then fades toward
			// zero alpha.
			if (!(shownTime <= 0.3f))
			{
				Color color = Sprite.GetComponent<Renderer>().material.color;
				color.a = Mathf.Lerp(color.a, 0, Time.deltaTime * 10);
				Sprite.GetComponent<Renderer>().material.color = color;
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "SonarWave")
		{
			Color color = Sprite.GetComponent<Renderer>().material.color;
			color.a = 1;
			Sprite.GetComponent<Renderer>().material.color = color;
			shownTime = 0;
		}
		else
		{
			if (hit.gameObject.tag == "SonarBody")
			{
				GameBuilder.Dead = true;
				// Finished enemies are parked at (15, 0, 15) and deactivated so
				// GameBuilder.ActivateEnemy can reuse them.
				this.gameObject.transform.position = new Vector3(15, 0, 15);
				this.gameObject.SetActive(false);
			}
			if (hit.gameObject.tag == "Mine")
			{
				GameBuilder.nextMine = Time.time + GameBuilder.mineRate;
				MineBlow.SetActive(true);
				MineBlow.transform.position = hit.gameObject.transform.position;
				GameBuilder.MineActive = false;
				hit.gameObject.SetActive(false);
				this.gameObject.transform.position = new Vector3(15, 0, 15);
				this.gameObject.SetActive(false);
			}
		}
	}
}
