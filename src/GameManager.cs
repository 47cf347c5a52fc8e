/*
 * Runs one game round: it adds a point per scaled second, pauses by switching the time scale
 * between 0 and 1 along with the player scripts and buttons, and on GameOver slows time, then
 * saves and shows the score before fading back to the menu. One music object is kept across scenes
 * and destroyed only when that fade ends. The saved Difficulty flag picks both whether the
 * hard-mode spawner runs and which high-score key is used: true means normal ("highscore"), false
 * means hard ("hardhighscore").
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public enum DeadPlayer {warrior,angel}
	WarriorScript warriorScript;
	AngelScript angelScript;
	public GameObject Resume;
	public GameObject BackTo;
	public GameObject Retry;
	Text ScoreT;
	int highScore;
	public Text ScoreEnd;
	public int ScoreF = 0;
	public bool isGameOver =false;
	public bool quitting=false;
	public Transform Music;
	Transform prefobj;
	public Image fade;
	Color baseColor;

	float i =0f;

	public GameObject EnemySpawnerHardMode;
	public float kills = 0;

	void Start () {
		quitting=false;
		warriorScript = GameObject.Find ("Guerrier").GetComponent<WarriorScript>();
		angelScript = GameObject.Find ("Ange Gardien").GetComponent<AngelScript>();
		BackTo.GetComponent<Button>().interactable=false;
		Resume.GetComponent<Button>().interactable=false;
		Retry.GetComponent<Button>().interactable=false;
		ScoreT= GameObject.Find("Score").GetComponent<Text>();
		// Invoke runs in scaled time, so no points are added while paused at time scale 0.
		InvokeRepeating("ScoreInc",1f,1f);
		// A music clone carried over from an earlier scene is reused; otherwise the prefab held in
		// Music is instantiated and Music is repointed at the live clone, which the menu fade
		// later destroys.
		if(GameObject.Find("Music(Clone)"))Music=GameObject.Find("Music(Clone)").transform;
		else{
			prefobj = Instantiate(Music, transform.position, transform.rotation);
			Music=GameObject.Find("Music(Clone)").transform;
			DontDestroyOnLoad(Music.gameObject);
		}
		if (!ES2.Load<bool> ("Difficulty")) {
			//hard
			EnemySpawnerHardMode.GetComponent<EnemySpawn>().enabled=true;

		}else{
			//normal
			EnemySpawnerHardMode.GetComponent<EnemySpawn>().enabled=false;
		}
	}
	void Update(){
		if(Input.GetButtonDown("Start"))pause();
	}

	void ScoreInc(){
		if(isGameOver)CancelInvoke("ScoreInc");
		else{
			ScoreF+=1;
			ScoreT.text=ScoreF.ToString();
		}
	}

	public void pause(){
		// Only the exact scales 0 and 1 match, so during the 0.3 game-over slow motion a pause
		// press changes nothing.
		if(Time.timeScale==0){
			Resume.GetComponent<Button>().interactable=false;
			Resume.GetComponentInChildren<Text>().enabled=false;
			BackTo.GetComponent<Button>().interactable=false;
			BackTo.GetComponentInChildren<Text>().enabled=false;
			warriorScript.enabled = true;
			angelScript.enabled = true;
			Time.timeScale=1;
		}
		else if(Time.timeScale==1){
			Resume.GetComponent<Button>().interactable=true;
			Resume.GetComponentInChildren<Text>().enabled=true;
			BackTo.GetComponent<Button>().interactable=true;
			BackTo.GetComponentInChildren<Text>().enabled=true;
			warriorScript.enabled = false;
			angelScript.enabled = false;
			Time.timeScale=0;
		}
	}

	public void GameOver(DeadPlayer deadPlayer){
		// The flag turns every later call into a no-op, so the slow-down and saving run once per
		// round.
		if(!isGameOver){
			Time.timeScale=0.3f;
			isGameOver=true;
			StartCoroutine("Ralentit");
		}
	}
	
	IEnumerator Ralentit(){
		// WaitForSeconds counts scaled time, so at 0.3 scale this takes about one real second, and
		// the 20-second wait below about 67.
		yield return new WaitForSeconds(0.3F);
		Retry.GetComponent<Button>().interactable=true;
		Retry.GetComponentInChildren<Text>().enabled=true;
		BackTo.GetComponent<Button>().interactable=true;
		BackTo.GetComponentInChildren<Text>().enabled=true;

		if(ES2.Load <bool> ("Difficulty")){
			// With no saved key, highScore stays 0, so a first score of 42 is saved as the new
			// high score.
			if(ES2.Exists("highscore"))highScore = ES2.Load<int>("highscore");
		}else{
			if(ES2.Exists("hardhighscore"))highScore = ES2.Load<int>("hardhighscore");
		}
		if(ScoreF>highScore){
			bool currentDifficulty =ES2.Load <bool> ("Difficulty");
			if(currentDifficulty)ES2.Save(ScoreF,"highscore");
			else ES2.Save(ScoreF,"hardhighscore");
			highScore=ScoreF;
			if(currentDifficulty)
				ScoreEnd.text="Score : "+ScoreF.ToString()+"\nNew High Score : "+highScore+"\nKills : "+kills;
			else
				ScoreEnd.text="Score : "+ScoreF.ToString()+"\nNew High Score (Hard) : "+highScore+"\nKills : "+kills;
		}
		else if(ES2.Load<bool>("Difficulty"))
			ScoreEnd.text="Score : "+ScoreF.ToString()+"\nHigh Score : "+highScore+"\nKills : "+kills;
		else
			ScoreEnd.text="Score : "+ScoreF.ToString()+"\nHigh Score (Hard) : "+highScore+"\nKills : "+kills;
		ScoreEnd.enabled=true;
		yield return new WaitForSeconds(20F);
		BackToMenu ();
	}
	
	public void BackToMenu(){
		// A paused game is resumed first, since the fade ticks in scaled time.
		if(Time.timeScale==0)pause();
		fade.enabled=true;
		baseColor = fade.color;
		InvokeRepeating("Fade_Process",0f,0.01f);
	}
	void Fade_Process(){
		i += 0.01f; 
		fade.color = Color.Lerp(baseColor,Color.black,i);
		// About 100 ticks of 0.01 take i past 0.99, roughly one second at scale 1.
		if (i>0.99f && GameObject.Find("Music(Clone)")) {
			Destroy(Music.gameObject);
			Time.timeScale = 1;
			quitting=true;
			Application.LoadLevel("Menu");
		}
	}
	
		public void RetryF(){
			// The music object is left alive, so the reloaded game scene finds it and starts no
			// second copy.
			Time.timeScale = 1;
			quitting=true;
			Application.LoadLevel("Game");
		}

	void OnApplicationQuit(){
		quitting = true;
	}
}
