/*
 * Places a random ingredient prefab near one of four screen corners, never the same corner twice
 * running.
 */
using UnityEngine;

public class IngSpawn : MonoBehaviour {

	public Transform[] ingredients;
	public Transform prefobj; 
	Vector3 newPosition;
	int lastSpawnPosition=1;
	void Start () {
		Spawn();
	}
	
	void Update () {
	}

	public void Spawn(){
		// Both margins scale with screen width: on a 1920-wide screen length is 192 and length2 is
		// 576 pixels, used for x and y alike.
		float length=Camera.main.ViewportToScreenPoint(new Vector2(0.1f,0)).x;
		float length2=Camera.main.ViewportToScreenPoint(new Vector2(0.3f,0)).x;

		int randPos=Random.Range(1,4);

		// Range(1,4) yields 1 to 3; values at or above the last corner shift up, so after corner 2
		// the results 1, 2, 3 become 1, 3, 4.
		if(lastSpawnPosition<=randPos)randPos++;
		switch(randPos){
			case 1:
				newPosition=Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(length,1.3f*length2),Random.Range(Screen.height - length2,Screen.height - length)));
				break;
			case 2:
				newPosition=Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(Screen.width - 1.3f*length2,Screen.width - length),Random.Range(Screen.height - length2,Screen.height - length)));
				break;
			case 3:
				newPosition=Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(length,1.3f*length2),Random.Range(length,length2)));
				break;
			case 4:
				newPosition=Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(Screen.width - 1.3f*length2,Screen.width - length),Random.Range(length,length2)));
				break;
		}	
		prefobj = Instantiate(ingredients[Random.Range(0,ingredients.Length)], newPosition, transform.rotation);
		prefobj.position=new Vector3(prefobj.position.x,prefobj.position.y,prefobj.position.y);
		lastSpawnPosition=randPos;
	}
}
