/*
 * Holds the keyboard layout and its matching input-axis names, restoring it from the saved
 * KeyboardMode flag (true for qwerty, false for azerty) and saving it again on each switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardMode : MonoBehaviour {
	enum keyboardMode {azerty,qwerty}
	keyboardMode myKeyboard=keyboardMode.qwerty;
	public Text keyboardText;
	public bool isQwerty = true;
	
	public string axisNameH = "Horizontal";
	public string axisNameV = "Vertical";
	
	void Start () {
		// With no saved flag the qwerty defaults stay.
		if(ES2.Exists("KeyboardMode")){
			if(ES2.Load<bool>("KeyboardMode")){
				myKeyboard = keyboardMode.qwerty;
				
			}else{
				myKeyboard = keyboardMode.azerty;
				axisNameH = "HorizontalAzerty";
				axisNameV = "VerticalAzerty";
				isQwerty = false;
			}
		}
		keyboardText=GameObject.Find("Canvas/Keyboard/Mode").GetComponent<Text>();
		if(myKeyboard ==keyboardMode.azerty)keyboardText.text="Keyboard : azerty";
		else keyboardText.text="Keyboard : qwerty";
	}
	
	
	public void SwitchKey(){
		// The label is found again here because the object outlives scene loads while Start runs
		// only once, so an earlier reference could belong to a previous menu.
		keyboardText=GameObject.Find("Canvas/Keyboard/Mode").GetComponent<Text>();
		if(isQwerty){
			// on est en qwerty veut switch vers azerty
			isQwerty=false;
			ES2.Save(false,"KeyboardMode");
			keyboardText.text="Keyboard : azerty";
			axisNameH = "HorizontalAzerty";
			axisNameV = "VerticalAzerty";
		}else{
			// on est en azerty veut switch vers qwerty
			isQwerty=true;
			ES2.Save(true,"KeyboardMode");
			keyboardText.text="Keyboard : qwerty";
			axisNameH = "Horizontal";
			axisNameV = "Vertical";
		}
		
	}
}
