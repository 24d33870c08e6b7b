/*
 * Gives a burn mark a random size, spin, facing and sprite when it starts, then spins it every
 * frame and, while GameBuilder.Game is set, fades and drifts it in timed steps until it hides
 * itself.
 */
using UnityEngine;
using System;

[Serializable]
public class BurnMarkMove : MonoBehaviour
{
	public float fireRate = 0.5f;
	public float nextFire;
	
	public SpriteRenderer Tile;
	public Sprite Burn01;
	public Sprite Burn02;
	public Sprite Burn03;
	/// <summary>
	/// Distance the mark moves toward negative z on each timed step, drawn once in Start from 0.01
	/// to 0.02.
	/// </summary>
	public float random;
	
	public float rndS;
	public float rotRandom;
	
	
	
	public virtual void Start()
	{
		rotRandom = UnityEngine.Random.Range(- 30f, 30f);
		rndS = UnityEngine.Random.Range(1f, 2f);
		transform.localScale = new Vector3(rndS, rndS, rndS);
		Quaternion rotation = transform.localRotation;
		// A random turn of 0 to 360 degrees about the vertical axis.
		rotation = rotation * Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0);
		transform.localRotation = rotation;
		// The integer overload of Random.Range excludes its upper bound, so choice is 0, 1 or 2
		// and exactly one sprite is picked.
		int choice = UnityEngine.Random.Range(0, 3);
		if (choice == 0)
		{
			Tile.sprite = Burn01;
		}
		if (choice == 1)
		{
			Tile.sprite = Burn02;
		}
		if (choice == 2)
		{
			Tile.sprite = Burn03;
		}
		random = UnityEngine.Random.Range(0.01f, 0.02f);
	}
	
	public virtual void LateUpdate()
	{
		bool game = true;
		transform.Rotate(0, rotRandom * Time.deltaTime, 0);
		// Steps run at most once per fireRate seconds, but the fade factor is the current frame's
		// deltaTime. At 60 fps an alpha of 1 becomes about 0.984, so reaching 0.2 takes about 100
		// steps, roughly 50 seconds.
		if (!(Time.time <= nextFire))
		{
			if (GameBuilder.Game == game)
			{
				nextFire = Time.time + fireRate;
				if (!(this.gameObject.transform.GetChild(0).GetComponent<Renderer>().material.color.a <= 0))
				{
					Color color = this.gameObject.transform.GetChild(0).GetComponent<Renderer>().material.color;
					color.a = Mathf.Lerp(color.a, 0, Time.deltaTime);
					this.gameObject.transform.GetChild(0).GetComponent<Renderer>().material.color = color;
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - random);
				}
				// Below 0.2 alpha the mark is parked at (15, 0, 15) and deactivated, not
				// destroyed.
				if (!(this.gameObject.transform.GetChild(0).GetComponent<Renderer>().material.color.a >= 0.2f))
				{
					transform.position = new Vector3(15, 0, 15);
					this.gameObject.SetActive(false);
				}
			}
		}
	}
}
