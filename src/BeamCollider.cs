using UnityEngine;

//Fonction de collision du rayon
public class BeamCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other) {
        // Only objects on layer 8 are removed, whatever their tag.
        if (other.gameObject.layer == 8) {
            Destroy(other.gameObject); //destroy les objets du layer 8 uniquement
        }
      
    }
}
