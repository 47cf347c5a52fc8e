/*
 * Each enemy chases whichever of the warrior ("Guerrier") and the angel ("Ange Gardien") is
 * nearer, facing it unless the game is over. Touching the angel always ends the game. Touching the
 * warrior ends the game unless he is dashing, and a blue or red enemy also needs the warrior's
 * matching colour flag, otherwise the warrior dies. In the remaining case the enemy is destroyed.
 * On destruction, unless GameManager reports quitting, it spawns the "Explosion" resource and
 * increases the kill count.
 */
using UnityEngine;

//Fonction de mouvement des ennemies standard / rouge / bleu
public class EnemyMovement : MonoBehaviour
{
    public float ennemySpeed = 1.0f;
    Transform player1;
    Transform player2;
    Transform nearestPlayer;
    float distanceToPlayer1;
    float distanceToPlayer2;
    GameManager gameManager;

    // Start is called before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        player1 = GameObject.Find("Guerrier").transform;
        player2 = GameObject.Find("Ange Gardien").transform;
        gameManager = GameObject.Find("Main Camera").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        //recherche quel est le joueur le plus proche
        distanceToPlayer1 = Vector2.Distance(player1.position, transform.position);
        distanceToPlayer2 = Vector2.Distance(player2.position, transform.position);
        // When the distances are equal, the angel is chased.
        if(distanceToPlayer1<distanceToPlayer2){
            nearestPlayer = player1;
        }
        else{
           nearestPlayer = player2; 
        }

        // déplace en direction du joueur le plus proche
        Vector2 aimingPlayer = new Vector2(nearestPlayer.transform.position.x - transform.position.x, 
                                    nearestPlayer.transform.position.y - transform.position.y).normalized;

        //blocage de la rotation en cas de game over
        if(!gameManager.isGameOver){
            // Only the facing is frozen after game over, and the enemy keeps moving.
            if(aimingPlayer.x < 0){
                transform.rotation = Quaternion.Euler(0,180,0);
            }
            else{
                transform.rotation = Quaternion.Euler(0,0,0);
            }
        }

        // X uses the magnitude because the 180° rotation already turns local x around: a direction
        // of (-0.6,0.8) faces left and moves 0.6 along local x, which is world left.
        transform.Translate(new Vector2(Mathf.Abs(aimingPlayer.x)*Time.deltaTime * ennemySpeed, aimingPlayer.y*Time.deltaTime * ennemySpeed));
        transform.position = new Vector3(transform.position.x, 
                            transform.position.y, transform.position.y);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Warrior"){
            // A warrior who is not dashing always dies; when dashing, a MechantBleu needs isBlue
            // and a MechantRouge needs isRed, and any other enemy dies on contact.
            if(!other.GetComponent<WarriorScript>().isDashing){
                player1.GetComponent<WarriorScript>().isDead();
                player1.GetComponent<WarriorScript>().enabled = false;
                gameManager.GameOver(GameManager.DeadPlayer.warrior);
            }
            else if((tag == "MechantBleu" && !other.GetComponent<WarriorScript>().isBlue)
                    ||(tag == "MechantRouge" && !other.GetComponent<WarriorScript>().isRed)){
                
                player1.GetComponent<WarriorScript>().isDead();
                player1.GetComponent<WarriorScript>().enabled = false;
                gameManager.GameOver(GameManager.DeadPlayer.warrior);
            }
            else{
                Destroy(this.gameObject);
            }
        }

        if(other.tag == "Angel"){
            player2.GetComponent<AngelScript>().isDead();
            player2.GetComponent<AngelScript>().enabled = false;
            gameManager.GameOver(GameManager.DeadPlayer.angel);
        }
    }

    /// <summary>
    /// The quitting check stops an explosion from being created and a kill from being counted when
    /// GameManager reports quitting.
    /// </summary>
    private void OnDestroy() {
        if(!gameManager.quitting){
            Instantiate(Resources.Load("Explosion"), new Vector2(transform.position.x, transform.position.y),Quaternion.identity);
            gameManager.kills+=1;
        }
    }
}
