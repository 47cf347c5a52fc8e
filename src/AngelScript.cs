/*
 * Moves the angel from a configurable pair of input axes, stops it at a margin near the screen
 * edge, counts four ingredient types picked up by trigger contact, and spends pairs of them on
 * four potions. Start caches the counter labels, the warrior script and the ingredient spawner,
 * greys out potions that can't be made, reads axis names from a KeyboardMode object if one exists,
 * and swaps to keyboard button sprites when no joystick is reported. Update runs movement,
 * animation, potion input, the ingredient-square highlight, the UI toggle and, while the beam
 * coroutine runs, the stretching of the beam between warrior and angel. Each potion takes one of
 * each of its two ingredients, refreshes the icons through CheckPotions, and then either starts a
 * coroutine (beam, explosion) or calls into WarriorScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//fonction gérant les mouvements de l'ange et l'éxécution de ses potions
public class AngelScript : MonoBehaviour
{
    /// <summary>
    /// World units per second at full axis input, applied in the Translate call in Update.
    /// </summary>
    public float angelSpeed = 1.0f;

    /// <summary>
    /// Holds a magnitude only: facing is set by a 180° Y rotation, and Translate moves in local
    /// space, so positive local x already points the way the angel faces.
    /// </summary>
    private float horizontalSpeed;
    private float verticalSpeed;

    //les quatres catégories d'ingrédients
    public float ing1;
    public float ing2;
    public float ing3;
    public float ing4;
    private Text ing1_text;
    private Text ing2_text;
    private Text ing3_text;
    private Text ing4_text;
    /// <summary>
    /// Seconds left of the darkened highlight on each ingredient square; index 0 to 3 matches ing1
    /// to ing4.
    /// </summary>
    private float[] progressionIngBlink = new float[4];
    public float ingBlinkDuration;

    //les images des potions sur l'UI 
    public Image PotionAImg;
    public Image PotionBImg;
    public Image PotionXImg;
    public Image PotionYImg;
    public Image BigPotionAImg;
    public Image BigPotionBImg;
    public Image BigPotionXImg;
    public Image BigPotionYImg;
    public Image HideMenuButton;
    public Image HideMenuButton2;
    /// <summary>
    /// Used in place of the gamepad button sprites when Input.GetJoystickNames() is empty.
    /// </summary>
    public Sprite AlternativePotionA;
    public Sprite AlternativePotionB;
    public Sprite AlternativePotionX;
    public Sprite AlternativePotionY;
    public Sprite AlternativeHideMenu;

    public Image CarreIng1;
    public Image CarreIng2;
    public Image CarreIng3;
    public Image CarreIng4;

    /// <summary>
    /// Flipped independently by DisplayRB, so they alternate only if the scene starts with exactly
    /// one of them active.
    /// </summary>
    public GameObject OnDisplayed;
    public GameObject OnHidden;

    IngSpawn ingSpawn;

    //Variables pour la potion de rayon
    WarriorScript warriorScript;
    public LineRenderer line;
    public Transform beamobject;
    public Transform WarTransform;
    public float beamTime = 5f;
    /// <summary>
    /// True for the whole BeamCount coroutine; it blocks a second PotionA and drives the per-frame
    /// beam layout.
    /// </summary>
    bool beamOn = false;
    public float distance;
    public AudioSource audiobeam;

    //Variables de la potion d'explosion
    public GameObject AOE;
    public CircleCollider2D circle;
    /// <summary>
    /// Final scale of the AOE object; speed_aoe is added to the progress on each coroutine step, so
    /// 0.05 gives about 20 steps.
    /// </summary>
    public float radius_aoe = 3.0f;
    public float speed_aoe = 0.05f;
    /// <summary>
    /// Progress of the current explosion from 0 to 1, reset to 0 when the coroutine ends.
    /// </summary>
    float step_aoe = 0;
    public bool explodeOn = false;
    public SpriteRenderer sphere;
    public AudioSource audioAoe;

    //variable gérant les axes de déplacement de l'ange gardien en fonction du mode d'input (azerty, qwerty, sytroid)
    private string AxisH = "HorizontalAzerty";
    private string AxisV = "VerticalAzerty";

    //Variables de la screen border
    public float borderViewPort = 0.05f;
    /// <summary>
    /// Edge margin in pixels, recomputed every frame as borderViewPort times the screen width (0.05
    /// on a 1920 px screen gives 96 px), and used for the top and bottom edges too.
    /// </summary>
    private float borderDistance;

    private GameObject KeyboardMode;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns null for a missing name, so these labels, "Guerrier" and "Main
        // Camera" must exist or Start throws.
        ing1_text = GameObject.Find("ing1_text").GetComponent<Text>();
        ing2_text = GameObject.Find("ing2_text").GetComponent<Text>();
        ing3_text = GameObject.Find("ing3_text").GetComponent<Text>();
        ing4_text = GameObject.Find("ing4_text").GetComponent<Text>();
        ing1_text.text = ing1.ToString();
        ing2_text.text = ing2.ToString();
        ing3_text.text = ing3.ToString();
        ing4_text.text = ing4.ToString();

        warriorScript = GameObject.Find("Guerrier").GetComponent<WarriorScript>();
        ingSpawn = GameObject.Find("Main Camera").GetComponent<IngSpawn>();

        CheckPotions();

        //Changement d'axes en fonction du mode selectionné par l'utilisateur
        if(GameObject.Find("KeyboardMode(Clone)")){
            // Only when this object exists are the Azerty default axis names replaced.
            KeyboardMode = GameObject.Find("KeyboardMode(Clone)");
            AxisH = KeyboardMode.GetComponent<KeyboardMode>().axisNameH;
            AxisV = KeyboardMode.GetComponent<KeyboardMode>().axisNameV;
        }

        // With no joystick, the keyboard sprites are shown and both hide-menu buttons are squashed
        // to 55% height.
        if(Input.GetJoystickNames().Length==0){
            PotionAImg.sprite = AlternativePotionA;
            PotionBImg.sprite = AlternativePotionB;
            PotionXImg.sprite = AlternativePotionX;
            PotionYImg.sprite = AlternativePotionY;
            BigPotionAImg.sprite = AlternativePotionA;
            BigPotionBImg.sprite = AlternativePotionB;
            BigPotionXImg.sprite = AlternativePotionX;
            BigPotionYImg.sprite = AlternativePotionY;
            HideMenuButton.sprite = AlternativeHideMenu;
            HideMenuButton.transform.localScale = new Vector2(1f, 0.55f);
            HideMenuButton2.sprite = AlternativeHideMenu;
            HideMenuButton2.transform.localScale = new Vector2(1f, 0.55f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //déplacements + screen border
        Vector2 viewPos = Camera.main.WorldToScreenPoint(transform.position);
        borderDistance = Camera.main.ViewportToScreenPoint(new Vector2(borderViewPort, 0f)).x;
        // The angel stops only when it is inside the margin and the input pushes outward, so input
        // toward the centre still moves it back.
        if((viewPos.x<borderDistance && Input.GetAxis(AxisH)<0) || (viewPos.x>Screen.width-borderDistance&& Input.GetAxis(AxisH)>0)){
            horizontalSpeed = 0f;
        }
        else{
            // An axis value of -0.5 turns the angel to 180°, and the stored magnitude 0.5 then
            // moves it left in world space; zero input keeps the last facing.
            horizontalSpeed = Input.GetAxis(AxisH);
            if(horizontalSpeed<0){
                transform.rotation = Quaternion.Euler(0,180,0);
            }
            else if(horizontalSpeed>0){
                transform.rotation = Quaternion.Euler(0,0,0);
            }
            horizontalSpeed = Mathf.Abs(horizontalSpeed);
        }
        if((viewPos.y<borderDistance && Input.GetAxis(AxisV)<0) || (viewPos.y>Screen.height-borderDistance && Input.GetAxis(AxisV)>0)){
            verticalSpeed = 0f;
        }
        else{
            verticalSpeed = Input.GetAxis(AxisV);
        }

        //animation quand il bouge ou non
        if(horizontalSpeed == 0 && verticalSpeed == 0){
            GetComponent<Animator>().Play("DruidStand");
        }
        if(horizontalSpeed != 0 || verticalSpeed != 0){
            GetComponent<Animator>().Play("DruidRun");
        }

        //déplacement de l'ange gardien
        transform.Translate(horizontalSpeed*Time.deltaTime*angelSpeed, verticalSpeed*Time.deltaTime*angelSpeed, 0);
        // Z copies y, as EnemyMovement does for enemies, so depth follows height on screen.
        transform.position = new Vector3(transform.position.x, 
                    transform.position.y, transform.position.y);
        
        //récupération des inputs des potions
        if(Input.GetButtonDown("PotionA") && ing3>0 && ing4>0 && !beamOn){
            // Recipes: A uses ing3 and ing4 with no active beam, B ing2 and ing4 unless the
            // warrior is already red, X ing1 and ing3 unless already blue, Y ing1 and ing2 with no
            // explosion running; the else-if chain makes at most one potion per frame, A checked
            // first.
            PotionA();
        } else if(Input.GetButtonDown("PotionB") && ing2>0 && ing4>0 && !warriorScript.isRed){
            PotionB();
        } else if(Input.GetButtonDown("PotionX") && ing1>0 && ing3>0 && !warriorScript.isBlue){
            PotionX();
        } else if(Input.GetButtonDown("PotionY") && ing1>0 && ing2>0 && !explodeOn){
            PotionY();
        }

        //Outline des potions sur l'UI quand elles sont utilisées
        if(Input.GetButtonDown("PotionY")) {
            // The highlight starts on any press of the button, whether or not the potion was made,
            // and darkens the two squares of that recipe.
            progressionIngBlink[0] = ingBlinkDuration;
            progressionIngBlink[1] = ingBlinkDuration;
            CarreIng1.color = new Color32(30, 30, 30, 139);
            CarreIng2.color = new Color32(30, 30, 30, 139);
        }
        if(Input.GetButtonDown("PotionX")) {
            progressionIngBlink[0] = ingBlinkDuration;
            progressionIngBlink[2] = ingBlinkDuration;
            CarreIng1.color = new Color32(30, 30, 30, 139);
            CarreIng3.color = new Color32(30, 30, 30, 139);
        }
        if(Input.GetButtonDown("PotionA")) {
            progressionIngBlink[2] = ingBlinkDuration;
            progressionIngBlink[3] = ingBlinkDuration;
            CarreIng3.color = new Color32(30, 30, 30, 139);
            CarreIng4.color = new Color32(30, 30, 30, 139);
        }
        if(Input.GetButtonDown("PotionB")) {
            progressionIngBlink[1] = ingBlinkDuration;
            progressionIngBlink[3] = ingBlinkDuration;
            CarreIng2.color = new Color32(30, 30, 30, 139);
            CarreIng4.color = new Color32(30, 30, 30, 139);
        }

        // Each timer counts down in seconds; once it reaches zero or below, its square is set back
        // to white on every frame, so an ingBlinkDuration of 0.5 keeps a square dark for about
        // half a second.
        for(int i=0; i<4; i++){
            if(progressionIngBlink[i]>0){
                progressionIngBlink[i] -= 1*Time.deltaTime;
            }
            else{
                switch(i) {
                    case 0:
                        CarreIng1.color = new Color32(255, 255, 255, 139);
                        break;
                    case 1:
                        CarreIng2.color = new Color32(255, 255, 255, 139);
                        break;
                    case 2:
                        CarreIng3.color = new Color32(255, 255, 255, 139);
                        break;
                    case 3:
                        CarreIng4.color = new Color32(255, 255, 255, 139);
                        break;
                }
            }
        }


        //Montrer ou cacher les potions dans l'UI
        if(Input.GetButtonDown("DisplayRB")){
            OnDisplayed.SetActive(!OnDisplayed.activeSelf);
            OnHidden.SetActive(!OnHidden.activeSelf);
        }

        //Beam depuis le warrior jusqu'à l'ange gardien
        if(beamOn == true){
            // Both line ends take z = 5, independent of the y-based z the characters get.
            line.SetPosition(0, new Vector3(WarTransform.position.x, WarTransform.position.y, 5));
            line.SetPosition(1, new Vector3(transform.position.x, transform.position.y, 5));
            // The beam object sits at the midpoint and is scaled to the distance: warrior at (0,0)
            // and angel at (3,4) give centre (1.5,2) and length 5.
            beamobject.position = new Vector3((WarTransform.position.x+transform.position.x)/2, (WarTransform.position.y+transform.position.y)/2, 0);
            distance = Vector2.Distance(WarTransform.position, transform.position);
            // Length is the distance between the players; for example a distance of 4 gives a scale of 4.
            beamobject.localScale = new Vector3(distance,1,1);
            // Whichever order of the two positions is chosen, the vector passed in never has a
            // negative x, so the rotation stays within ±90° and the object is not turned upside
            // down; the (0,0)/(3,4) case uses (3,4), about 53°.
            if(WarTransform.position.x>transform.position.x){
                beamobject.rotation = Quaternion.FromToRotation(Vector3.right, WarTransform.position - transform.position);
            }
            else{
                beamobject.rotation = Quaternion.FromToRotation(Vector3.right, transform.position - WarTransform.position);
            }
        }
    }

    //ingrédients
    private void OnTriggerEnter2D(Collider2D other) {
        // Each tag raises only its own counter and label.
        if(other.tag == "Ing1"){
            ing1 += 1;
            ing1_text.text = ing1.ToString();
        }

        else if(other.tag == "Ing2"){
            ing2 += 1;
            ing2_text.text = ing2.ToString();
        }

        else if(other.tag == "Ing3"){
            ing3 += 1;
            ing3_text.text = ing3.ToString();
        }

        else if(other.tag == "Ing4"){
            ing4 += 1;
            ing4_text.text = ing4.ToString();
        }

        // An ingredient touched is picked up: it is removed, the icons are refreshed and a new
        // ingredient is spawned.
        if (other.tag == "Ing1" || other.tag == "Ing2" || other.tag == "Ing3" || other.tag == "Ing4") {
            // Every pickup removes the ingredient, updates the potion icons and asks IngSpawn for
            // exactly one replacement.
            Destroy(other.gameObject);
            CheckPotions();
            ingSpawn.Spawn();
        }

    }

    //fonction de la potion de rayon
    private void PotionA(){
        // Update has already checked that both counts are above zero; the counters are lowered
        // before CheckPotions so the icons show the new totals.
        ing3 -= 1;
        ing4 -= 1;
        CheckPotions();
        ing3_text.text = ing3.ToString();
        ing4_text.text = ing4.ToString();
        StartCoroutine("BeamCount");
    }

    /// <summary>
    /// Turns on the line, the beam flag and the beam collider for beamTime seconds of scaled time,
    /// then turns them off again; while it runs, Update keeps the beam laid between the two
    /// players.
    /// </summary>
    IEnumerator BeamCount(){
        line.enabled = true;
        beamOn = true;
        beamobject.GetComponent<BoxCollider2D>().enabled = true;
        audiobeam.Play();
        yield return new WaitForSeconds(beamTime);
        line.enabled = false;
        beamOn = false;
        beamobject.GetComponent<BoxCollider2D>().enabled = false;
    }

    //fonction de la potion de transparence
    private void PotionB(){
        ing2 -= 1;
        ing4 -= 1;
        CheckPotions();
        ing2_text.text = ing2.ToString();
        ing4_text.text = ing4.ToString();
        // The warrior's isRed flag, read in Update, stops this potion from being used again while
        // it is set.
        warriorScript.SetToRed();
    }

    //fonction de la potion de transperce
    private void PotionX(){
        ing1 -= 1;
        ing3 -= 1;
        CheckPotions();
        ing1_text.text = ing1.ToString();
        ing3_text.text = ing3.ToString();
        warriorScript.SetToBlue();
    }

    //fonction de la potion d'explosion
    private void PotionY(){
        ing1 -= 1;
        ing2 -= 1;
        CheckPotions();
        ing1_text.text = ing1.ToString();
        ing2_text.text = ing2.ToString();
        StartCoroutine("Explode");
    }

    /// <summary>
    /// Turns on the AOE collider and sprite, then grows the object from scale 1 to radius_aoe while
    /// fading the sphere to transparent; with radius_aoe 3, a step of 0.5 gives scale 2 and half
    /// alpha.
    /// </summary>
    IEnumerator Explode(){
        explodeOn = true;
        circle = AOE.GetComponent<CircleCollider2D>();
        circle.enabled = true;
        AOE.GetComponent<SpriteRenderer>().enabled = true;
        audioAoe.Play();

        //animation de croissance puis de vers le transparent de l'objet de destruction
        while(step_aoe < 1) {
        step_aoe += speed_aoe;
        AOE.transform.localScale = new Vector2(Mathf.Lerp(1f,radius_aoe,step_aoe),Mathf.Lerp(1f,radius_aoe,step_aoe));
        sphere.color = Color.Lerp(Color.white,new Color(1f,1f,1f,0f),step_aoe);
        // WaitForSeconds resumes no earlier than the next frame, so each step takes at least one
        // frame however short 0.008 is.
        yield return new WaitForSeconds(0.008f);
        }

        // Restoring scale, progress and flag here lets the next PotionY start from the initial
        // state.
        step_aoe = 0;
        AOE.transform.localScale = new Vector2(1f,1f);
        circle.enabled = false;
        AOE.GetComponent<SpriteRenderer>().enabled = false;
        explodeOn = false;
    }

    //Affichage des potions appartenant à l'ange gardien
    void CheckPotions(){
        // A potion shows grey (RGB 80) when either of its ingredient counts is exactly zero; for
        // example ing3 = 2 and ing4 = 0 grey out A and B.
        if(ing3==0 || ing4==0){
            PotionAImg.color = new Color32(80, 80, 80, 255);
        } 
        else{
            PotionAImg.color = new Color32(255, 255, 255, 255);
        }
        if(ing2==0 || ing4==0){
            PotionBImg.color = new Color32(80,80,80,255);
        }
        else{
            PotionBImg.color = new Color32(255, 255, 255, 255);
        }
        if(ing1==0 || ing3==0){
            PotionXImg.color = new Color32(80,80,80,255);
        }
        else{
            PotionXImg.color = new Color32(255, 255, 255, 255);
        }
        if(ing1==0 || ing2==0){
            PotionYImg.color = new Color32(80,80,80,255);
        }
        else{
            PotionYImg.color = new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// Plays the "DeadWar" animator state; EnemyMovement disables this script right after calling
    /// it.
    /// </summary>
    public void isDead() {
        GetComponent<Animator>().Play("DeadWar");
    }
}
