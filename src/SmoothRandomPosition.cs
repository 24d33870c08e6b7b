/*
 * Wanders the object around its starting position, adding SmoothRandom.GetVector3(speed) scaled
 * per axis by range each frame.
 */
using UnityEngine;
using System;

[Serializable]
public class SmoothRandomPosition : MonoBehaviour
{
	public float speed = 1f;
	public Vector3 range = new Vector3(1f, 1f, 1f);
	
	private Perlin noise = new Perlin();
	
	private Vector3 position;
	
	public virtual void Start()
	{
		position = transform.position;
	}
	
	public virtual void Update()
	{
		transform.position = position + Vector3.Scale(SmoothRandom.GetVector3(speed), range);
	}
}
