/*
 * Turns off vsync, targets 60 frames per second, then loads the sonar scene after four seconds.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class LevelLoader : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		yield return new WaitForSeconds(4);
		Application.LoadLevel("sonar");
	}
	
	public virtual void Update()
	{
	}
}
