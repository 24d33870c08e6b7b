/*
 * Cycles four sonar objects through colors and two background objects through BGcolors, blending
 * each frame from the current entry toward the next over changeColourTime seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class ColorChanger : MonoBehaviour
{
	public Color[] colors;
	public Color[] BGcolors;
	public int currentIndex = 0;
	private int nextIndex = 0;
	private int nextBGIndex = 0;
	public float changeColourTime = 2f;
	private float timer = 0;
	
	public GameObject Sonar01;
	public GameObject Sonar02;
	public GameObject Sonar03;
	public GameObject Sonar04;
	public GameObject BG01;
	public GameObject BG02;
	
	public virtual void Start()
	{
		// Both arrays must be non-empty, since their lengths are used as modulus divisors.
		nextIndex = (currentIndex + 1) % colors.Length;
		nextBGIndex = (currentIndex + 1) % BGcolors.Length;
	}
	
	public virtual void Update()
	{
		timer += Time.deltaTime;
		// Once timer passes changeColourTime, all indices advance and timer resets, so the blend
		// factor timer / changeColourTime runs from 0 up to about 1 each cycle. With three colors,
		// currentIndex 2 moves to 0 and nextIndex to 1.
		if (!(timer <= changeColourTime))
		{
			currentIndex = (currentIndex + 1) % colors.Length;
			nextIndex = (currentIndex + 1) % colors.Length;
			nextBGIndex = (currentIndex + 1) % BGcolors.Length;
			timer = 0;
		}
		Sonar01.GetComponent<Renderer>().material.color = Color.Lerp(colors[currentIndex], colors[nextIndex], timer / changeColourTime);
		Sonar02.GetComponent<Renderer>().material.color = Color.Lerp(colors[currentIndex], colors[nextIndex], timer / changeColourTime);
		Sonar03.GetComponent<Renderer>().material.color = Color.Lerp(colors[currentIndex], colors[nextIndex], timer / changeColourTime);
		Sonar04.GetComponent<Renderer>().material.color = Color.Lerp(colors[currentIndex], colors[nextIndex], timer / changeColourTime);
		BG01.GetComponent<Renderer>().material.color = Color.Lerp(BGcolors[currentIndex], BGcolors[nextBGIndex], timer / changeColourTime);
		BG02.GetComponent<Renderer>().material.color = Color.Lerp(BGcolors[currentIndex], BGcolors[nextBGIndex], timer / changeColourTime);
	}
}
