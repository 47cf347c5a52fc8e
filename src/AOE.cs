using UnityEngine;

//Fonction gérant le pouvoir d'explosion de l'ange (se destroy les ennemies proche)
public class AOE : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only objects tagged "Mechant" are removed; blue and red enemies use other tags and survive
    /// the explosion.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.tag == "Mechant"){
            Destroy(other.gameObject);
        }
    }
}
