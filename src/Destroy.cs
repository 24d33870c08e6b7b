/*
 * Hides its object half a second after it starts; each LateUpdate while active also starts another
 * coroutine that hides it after half a second.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Destroy : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		this.gameObject.SetActive(false);
	}
	
	public virtual void LateUpdate()
	{
		bool game = true;
		if (this.gameObject.activeSelf == game)
		{
			StartCoroutine(Disable());
		}
	}
	
	public virtual IEnumerator Disable()
	{
		yield return new WaitForSeconds(0.5f);
		this.gameObject.SetActive(false);
	}
}
