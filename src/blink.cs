/*
 * Makes the object blink: a coroutine flips choose every 0.3 seconds, and Update writes the
 * matching alpha into the renderer's material each frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class blink : MonoBehaviour {

public bool choose;

 public void  Start (){
  	StartCoroutine( Blink());
  }
   public void  Update (){
  if ( !choose) {
  	Color RendColor = GetComponent<Renderer>().material.color;
  	RendColor.a = 1;
  	GetComponent<Renderer>().material.color = RendColor;
  	}
  	if ( choose == true) {
  	Color RendColor2 = GetComponent<Renderer>().material.color;
  	RendColor2.a = 0;
  	GetComponent<Renderer>().material.color = RendColor2;
  	
  }
  
  }
  
   public IEnumerator  Blink (){
  while (true) {
  yield return new WaitForSeconds(0.3f);
  // Each flip lasts 0.3 seconds, so one visible-then-hidden cycle takes 0.6 seconds.
  choose = !choose;
  }
  }
   public void Main (){}
}
