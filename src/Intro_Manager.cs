/*
 * Fades in from black over about two seconds, holds one second, then fades to black over about 2.5
 * seconds and loads the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Intro_Manager : MonoBehaviour
{
	float i = 0F;
	public Image fade;
	void Start(){
		InvokeRepeating("Fade_Process1",0f,0.03f);
	}
	void Fade_Process1(){
		i += 0.014f; 
		fade.color = Color.Lerp(Color.black,Color.clear,i);
		if (i>0.99f) {
			StartCoroutine("Pause");
			CancelInvoke ("Fade_Process1");
		}
	}

	IEnumerator Pause(){
		yield return new WaitForSeconds(1F);
		i=0F;
		InvokeRepeating("Fade_Process2",0,0.02f);
	}
	
	void Fade_Process2(){
		i += 0.008f; 
		fade.color = Color.Lerp(Color.clear,Color.black,i);
		if (i>0.99f) {
			Application.LoadLevel("Menu");
		}
	}
}
