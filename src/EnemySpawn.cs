/*
 * Spawns enemies through a self-rescheduling Invoke chain that starts 0.1 s after Start. Each call
 * places numberOfEnnemies enemies one unit past a random screen edge. The loop compares an int to
 * the float count, so 1.5 gives two. A countdown swaps every few standard enemies (enemy[0]) for a
 * special one from enemy[1] or enemy[2]. The base delay shrinks by spawnAcceleration per call
 * until it is no longer above the minimum.
 */
using UnityEngine;

//Spawn des ennemies de façon randomisée sur les bords de l'écran
public class EnemySpawn : MonoBehaviour
{
    public Transform[] enemy;
    public float differenceBetweenSpawn = 2.0f;
    public float minimumDifferenceBetweenSpawn = 0.5f;
    public float spawnAcceleration = 0.05f;
    public float spawnTimeZone = 1.0f;
    public float numberOfEnnemies = 1.0f;
    public int superEnemyFrequency = 5;

    private Transform spawnPoint;
    private float randomNumber;
    private Transform prefobj;
    private float remainOfLastSpawnTimeZone = 0;
    private int remainOfLastSuperEnemy = 0;
    private int intRandomNumber;
    /// <summary>
    /// Number of standard enemies left before the next special one.
    /// </summary>
    private int nextSuperEnemy = 5;

    // Start is called before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        Invoke("SpawnEnemy", 0.1f);
        nextSuperEnemy = superEnemyFrequency;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //fonction de spawn d'ennemies
    private void SpawnEnemy(){
        for(int i = 0; i < numberOfEnnemies; i+=1){
            // The integer Random.Range excludes the maximum, so the index is 1 or 2, and the roll
            // is 1 to superEnemyFrequency. The unused part of the last roll is carried over: with
            // a frequency of 5, rolling 2 then 4 gives gaps of 2+r and 4+3 = 7, which keeps the
            // average gap near the frequency.
            if(nextSuperEnemy==0){  //spawn du prof en fonction de sa fréquence
                prefobj = Instantiate(enemy[Random.Range(1,3)], transform.position, transform.rotation);
                intRandomNumber = Random.Range(1,superEnemyFrequency+1);
                nextSuperEnemy = intRandomNumber + remainOfLastSuperEnemy;
                remainOfLastSuperEnemy = superEnemyFrequency - intRandomNumber;
            }
            else{   //spawn d'un prof standard
                prefobj = Instantiate(enemy[0], transform.position, transform.rotation);
                nextSuperEnemy -= 1;
            }
            //spawner en fonction de la position de la caméra
            randomNumber = Random.Range(1,5);
            // The integer range gives 1 to 4: right, left, top or bottom. Each position is one
            // unit past the half-width (aspect × orthographicSize) or half-height, measured from
            // the world origin.
            if(randomNumber==1){
                prefobj.position = new Vector3(Camera.main.aspect * Camera.main.orthographicSize + 1, Random.Range(-Camera.main.orthographicSize,Camera.main.orthographicSize),0);
            }
            else if(randomNumber==2){
                prefobj.position = new Vector3(-Camera.main.aspect * Camera.main.orthographicSize - 1, Random.Range(-Camera.main.orthographicSize,Camera.main.orthographicSize),0);
            }
            else if(randomNumber==3){
                prefobj.position = new Vector3(Random.Range(-Camera.main.orthographicSize*Camera.main.aspect, Camera.main.orthographicSize*Camera.main.aspect), Camera.main.orthographicSize + 1,0);
            }
            else if(randomNumber==4){
                prefobj.position = new Vector3(Random.Range(-Camera.main.orthographicSize*Camera.main.aspect, Camera.main.orthographicSize*Camera.main.aspect), -Camera.main.orthographicSize - 1, 0);
            }
        }
        // The float range gives a jitter between 0 and spawnTimeZone, and the part not used is
        // added to the next delay. With a zone of 1 and a roll of 0.3, this delay gets 0.3 and the
        // next one gets 0.7 extra.
        float randomTime = Random.Range(0, spawnTimeZone);
        Invoke("SpawnEnemy", differenceBetweenSpawn + randomTime + remainOfLastSpawnTimeZone);
        // The reduction comes after the Invoke call, so it applies from the next call onward; from
        // 2.0 with steps of 0.05, the delay reaches 0.5 after 30 calls.
        if(differenceBetweenSpawn > minimumDifferenceBetweenSpawn){
            differenceBetweenSpawn -= spawnAcceleration;
        }
        remainOfLastSpawnTimeZone = spawnTimeZone - randomTime;
    }
}
