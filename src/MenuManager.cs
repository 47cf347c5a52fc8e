/*
 * Sets up the main menu: it hides the credits, reuses or creates the persistent KeyboardMode
 * object, creates the Difficulty flag on first run and shows both stored high scores. Buttons then
 * toggle the credits and how-to views in place, flip the difficulty in storage, or fade to black
 * and load the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
	bool creditsIn;
	public GameObject ImageTitle;
	public GameObject Image,Play_Button,Exit_Button,Credits_Button,HowtoButton,Credits,Credits_Back_Button;
	public Image fade;
	Color baseColor;
	float i = 0F;
	GameObject CanvasHowTo;
	GameObject BaseCanvas;
	bool howToIn=false;
	public GameObject KeyboardMode;
	public Text KeyboardType;
	Transform prefobj;
	public Text difficultyText,highScore,highScoreHard;
	void Start () {
		Credits.GetComponent<Text>().enabled=false;
		Credits_Back_Button.GetComponent<Button>().interactable=false;
		Credits_Back_Button.GetComponentInChildren<Text>().enabled=false;
		CanvasHowTo=GameObject.Find("CanvasHowTo");
		BaseCanvas=GameObject.Find("Canvas");
		// A clone kept from an earlier menu visit is reused, so the layout chosen then stays in
		// effect.
		if(GameObject.Find("KeyboardMode(Clone)"))
		{
			KeyboardMode=GameObject.Find("KeyboardMode(Clone)");
			if(!KeyboardMode.GetComponent<KeyboardMode>().isQwerty){
				KeyboardType.text="Keyboard : azerty";
			}
		}
		else{
			prefobj = Instantiate(KeyboardMode.transform, transform.position, transform.rotation);
			KeyboardMode = GameObject.Find("KeyboardMode(Clone)");
			// These defaults hold only until the new object's own Start runs before its first
			// frame and replaces them with any saved layout.
			KeyboardMode.GetComponent<KeyboardMode>().isQwerty=true;
			KeyboardMode.GetComponent<KeyboardMode>().axisNameH="Horizontal";
			KeyboardMode.GetComponent<KeyboardMode>().axisNameV="Vertical";
			DontDestroyOnLoad(KeyboardMode);
		}
		// Difficulty true means Normal and false means Hard; on first run it is stored as true,
		// and GameManager reads the same flag.
		if(ES2.Exists("Difficulty")){
			if(ES2.Load<bool>("Difficulty")){
				difficultyText.text="Difficulty : Normal";			
			}else{
				difficultyText.text="Difficulty : Hard";
			}
		}
		else{
			ES2.Save(true,"Difficulty");
		}
		if(ES2.Exists("highscore"))
			highScore.text="Highscore : "+ES2.Load<int>("highscore");
		else
			highScore.text="Highscore : none";
		if(ES2.Exists("hardhighscore"))
			highScoreHard.text="Highscore (Hard) : "+ES2.Load<int>("hardhighscore");
		else
			highScoreHard.text="Highscore (Hard) : none";
	}
	void Update(){
		if(Input.GetKey("escape"))Application.Quit();
	}
	public void SwitchKey(){
		KeyboardMode.GetComponent<KeyboardMode>().SwitchKey();
	}
	
	public void Play(){
		fade.enabled=true;
		baseColor = fade.color;
		// About 100 ticks of 0.01 at 0.01-second intervals take i past 0.99, roughly one second,
		// blending from the image's starting colour to black.
		InvokeRepeating("Fade_Process",0f,0.01f);
	}
	void Fade_Process(){
		i += 0.01f; 
		fade.color = Color.Lerp(baseColor,Color.black,i);
		if (i>0.99f) {
			Application.LoadLevel("Game");
		}
	}
	
	public void Credits_aff(){
		// creditsIn selects the direction: one call hides the menu buttons and title and shows the
		// credits with their back button, the next restores them.
		if(!creditsIn){
			Image.GetComponent<Image>().enabled=true;
			Play_Button.GetComponent<Button>().interactable=false;
			Play_Button.GetComponentInChildren<Text>().enabled=false;
			Exit_Button.GetComponent<Button>().interactable=false;
			Exit_Button.GetComponentInChildren<Text>().enabled=false;
			Credits_Button.GetComponent<Button>().interactable=false;
			Credits_Button.GetComponentInChildren<Text>().enabled=false;
			HowtoButton.GetComponentInChildren<Text>().enabled=false;
			Credits.GetComponent<Text>().enabled=true;
			Credits_Back_Button.GetComponent<Button>().interactable=true;
			Credits_Back_Button.GetComponentInChildren<Text>().enabled=true;
			ImageTitle.GetComponent<Image>().enabled=false;
			creditsIn=true;
		}else if(creditsIn){
			Image.GetComponent<Image>().enabled=false;
			Play_Button.GetComponent<Button>().interactable=true;
			Play_Button.GetComponentInChildren<Text>().enabled=true;
			Exit_Button.GetComponent<Button>().interactable=true;
			Exit_Button.GetComponentInChildren<Text>().enabled=true;
			Credits_Button.GetComponent<Button>().interactable=true;
			Credits_Button.GetComponentInChildren<Text>().enabled=true;
			HowtoButton.GetComponentInChildren<Text>().enabled=true;
			Credits.GetComponent<Text>().enabled=false;
			Credits_Back_Button.GetComponent<Button>().interactable=false;
			Credits_Back_Button.GetComponentInChildren<Text>().enabled=false;
			ImageTitle.GetComponent<Image>().enabled=true;
			creditsIn=false;
		}
	}

	public void DisplayHowTo(){
		// Starting with howToIn false, the first call hides the base canvas and shows the how-to
		// one; the next swaps them back.
		BaseCanvas.GetComponent<Canvas>().enabled = howToIn;
		CanvasHowTo.GetComponent<Canvas>().enabled =!howToIn;
		howToIn=	!howToIn;
	}
	
	public void Quit(){
		Application.Quit();
	}

	public void ChangeDifficulty(){
		// Flips the stored flag and relabels; GameManager reads the new value when the game scene
		// next starts.
		if(ES2.Load<bool>("Difficulty")){
			ES2.Save(false,"Difficulty");
			difficultyText.text="Difficulty : Hard";			
		}else{
			ES2.Save(true,"Difficulty");
			difficultyText.text="Difficulty : Normal";			
		}
	}
}
