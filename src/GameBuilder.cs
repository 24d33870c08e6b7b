/*
 * Runs the game's states from start screen through play to the end screen and keeps spawning
 * enemies from a fixed pool. The static flags Begin, Game, Dead, MineActive and sonar, and the
 * mine timers, are read and written by other components as shared game state. Start resets Begin,
 * Game and Dead, since statics otherwise keep their values across scene loads.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GameBuilder : MonoBehaviour
{
	public static bool sonar;
	public float fireRate = 0.5f;
	private float nextFire;
	public GameObject[] Enemies;
	public GameObject[] EnemyExplosions;
	public GameObject[] BurnMarks;
	public int MaxNumberOfEnemies;
	public static int Score;
	public TextMesh ScoreText;
	public TextMesh EndScoreText;
	public GameObject bombButton;
	public bool canBomb;
	public int BombTimeCounter;
	public bool once;
	public static bool Dead;
	public static bool Begin;
	public static bool Game;
	public AudioSource[] BaseTrack;
	public AudioSource[] SoundSonar;
	public AudioSource[] SoundEnemyHit;
	public GameObject SonarWave;
	public int randomEnemy;
	public GameObject StartScreen;
	public GameObject EndScreen;
	public GameObject Mine;
	public AudioSource MineSound;
	public AudioSource MineButtonSound;
	public AudioSource MinePickUpSound;
	public AudioSource MinePutDownSound;
	public GameObject MineButton;
	public GameObject MineTile;
	public bool MineButtonClicked;
	public static bool MineActive;
	public static float mineRate = 40;
	public static float nextMine = 50;
	public GameObject MineCarrier;
	public bool GotMine;
	public int xcount;
	public int bMarkcount;
	
	public int fpstarget = 60;
	
	
	public float deathTime;
	public GameObject deathWave;
	
	public GameObject AdObject;
	public GameObject AdButton;
	public GameObject restartText;
	public GameObject continueText;
	public bool canContinue = true;
	
	internal void LogResult(bool result)
	{
		if (result)
		{
			Debug.Log("Success");
		}
		else
		{
			Debug.Log("Failed");
		}
	}
	
	public virtual void Start()
	{
		// Best score defaults to 0 when nothing is saved under the BestScore key.
		bestScore = PlayerPrefs.GetInt("BestScore", 0);
		bestScoreText.text = bestScore.ToString();
		Begin = true;
		Game = false;
		Dead = false;
		MaxNumberOfEnemies = 4;
		StartCoroutine(SpawnEnemy());
	}
	
	public virtual void Update()
	{
		bool game = true;
		// A tap on the start screen begins the game.
		if (Begin == game)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Begin = false;
				Game = true;
				StartScreen.SetActive(false);
			}
		}
		if (Game == game)
		{
			if (MineActive == game)
			{
				MineSoundOn();
			}
			else
			{
				MineSoundOff();
			}
			// An enemy that reached the station ends the game.
			if (Dead == game)
			{
				Game = false;
				EndScreen.SetActive(true);
			}
		}
		// The base track keeps fading on every frame after death, even once Game is cleared.
		if (Dead == game)
		{
			BaseTrackOff();
		}
	}
	
	public virtual IEnumerator SpawnEnemy()
	{
		for (; ; )
		{
			// Yielding null first keeps at least one frame between spawns even when the random
			// wait is zero.
			yield return null;
			yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.2f));
			// The integer Range excludes its upper bound, so randomEnemy is 0 to 3, one value per
			// board edge.
			randomEnemy = UnityEngine.Random.Range(0, 4);
			ActivateEnemy();
		}
	}
	
	public virtual void ActivateEnemy()
	{
		// Only the first MaxNumberOfEnemies entries are searched, and the first inactive one is
		// placed and activated. If all are active nothing spawns, so each call adds at most one
		// enemy.
		for (var i = 0; i < MaxNumberOfEnemies; i++)
		{
			if (!Enemies[i].activeSelf)
			{
				if (randomEnemy == 0)
				{
					// Edge 0 is the row z = 0 with x from -1 to 9; edges 1, 2 and 3 are x = 0, z =
					// 14 and x = 10, with the free coordinate drawn likewise.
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
	
	public virtual void MineSoundOn()
	{
		if (!(MineSound.volume >= 1))
		{
			MineSound.volume = Mathf.Lerp(MineSound.volume, 1, Time.deltaTime / 2);
		}
	}
	
	public virtual void MineSoundOff()
	{
		if (!(MineSound.volume <= 0))
		{
			// Lerping toward -1 instead of 0 keeps steps from shrinking near zero. At deltaTime
			// 0.016 the factor is 0.008, so volume 0.5 drops to 0.488; the check stops once volume
			// reaches 0.
			MineSound.volume = Mathf.Lerp(MineSound.volume, - 1, Time.deltaTime / 2);
		}
	}
	
	public virtual void BaseTrackOff()
	{
		if (!(BaseTrack[0].volume <= 0))
		{
			BaseTrack[0].volume = Mathf.Lerp(BaseTrack[0].volume, - 1, Time.deltaTime / 2);
		}
	}
	
	public int combo;
	public TextMesh comboText;
	public int bestScore;
	public TextMesh bestScoreText;
	public int spawnPoint;
}
