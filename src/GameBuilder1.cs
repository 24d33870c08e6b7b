/*
 * Forces a 600 by 1024 full-screen resolution, clears Dead and keeps activating pooled enemies at
 * random board edges, with no start screen or Game flag gating the spawns.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GameBuilder1 : MonoBehaviour
{
	public static bool sonar;
	public GameObject explosion;
	public GameObject[] Enemies;
	public int MaxNumberOfEnemies;
	public static int Score;
	public TextMesh ScoreText;
	public TextMesh EndScoreText;
	public GameObject bombButton;
	public bool canBomb;
	public int BombTimeCounter;
	public bool once;
	public static bool Dead;
	public AudioSource[] SoundSonar;
	public AudioSource[] SoundEnemyHit;
	public GameObject SonarWave;
	public int randomEnemy;
	
	public virtual void Start()
	{
		Screen.SetResolution(600, 1024, true);
		Dead = false;
		MaxNumberOfEnemies = 5;
		StartCoroutine(SpawnEnemy());
	}
	
	public virtual IEnumerator SpawnEnemy()
	{
		for (; ; )
		{
			// The integer Range gives a wait of 0, 1 or 2 whole seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0, 3));
			randomEnemy = UnityEngine.Random.Range(0, 4);
			ActivateEnemy();
		}
	}
	
	public virtual void ActivateEnemy()
	{
		// The first inactive enemy among the first MaxNumberOfEnemies (5 here) is moved to a
		// random edge cell and activated; when all are active nothing spawns.
		for (var i = 0; i < MaxNumberOfEnemies; i++)
		{
			if (!Enemies[i].activeSelf)
			{
				if (randomEnemy == 0)
				{
					Enemies[i].transform.position = new Vector3(UnityEngine.Random.Range(- 1, 10), 0, 0);
				}
				else
				{
					if (randomEnemy == 1)
					{
						Enemies[i].transform.position = new Vector3(0, 0, UnityEngine.Random.Range(- 1, 14));
					}
					else
					{
						if (randomEnemy == 2)
						{
							Enemies[i].transform.position = new Vector3(UnityEngine.Random.Range(- 1, 10), 0, 14);
						}
						else
						{
							if (randomEnemy == 3)
							{
								Enemies[i].transform.position = new Vector3(10, 0, UnityEngine.Random.Range(- 1, 14));
							}
						}
					}
				}
				Enemies[i].SetActive(true);
				return;
			}
		}
	}
}
