/*
 * Tints the child label yellow on StartOver and white again on EndOver.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextScript : MonoBehaviour {
	Text myText;
	void Start () {
		myText=GetComponentInChildren<Text>();
	}

	public void StartOver(){
		myText.color=new Color32(255,255,0,255);
	}

	public void EndOver(){
		myText.color=new Color32(255,255,255,255);
	}
}
