using UnityEngine;

//fonction de destroy pour le sprite de mort des ennemies
public class ExplosionScript : MonoBehaviour
{
    /// <summary>
    /// Public so the explosion can remove itself, for example from an animation event at the end of
    /// the effect.
    /// </summary>
    public void Destroy(){
        Destroy(this.gameObject);
    }
}
