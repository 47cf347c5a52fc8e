/*
 * Walks the warrior toward the mouse each frame and dashes toward it on a left click, both kept
 * inside screen margins. While isDashing is set, Update skips walking, clicks and the colour
 * timer; the flag clears only after the DOTween move ends and a further wait. SetToRed and
 * SetToBlue tint the material and start a countdown that blinks near its end, then restores white.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening; 

public class WarriorScript : MonoBehaviour 
{
	
	public float warriorSpeed = 1f;
	public float dashPower = 1f;
	public float dashDuration = 1f;
	public float waitAfterDashDuration = 1f;
	public float colorDuration = 5f;
	public float borderViewPort = 0.05f;
	
	public bool isDashing = false;
	public bool isBlue = false;
	public bool isRed = false;
	
	float horizontalSpeed;
	float verticalSpeed;
	
	float progressionColorBar;
	float borderDistance;
	Camera camera;
	void Start () 
	{
		DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);
		camera=Camera.main;
	}
	
	
	void Update () 
	{
		Vector2 mousePositionInPixelCoordinates = Input.mousePosition;

		Vector2 mousePosition = Camera.main.ScreenToWorldPoint(mousePositionInPixelCoordinates);
		
		Vector2 dashDirection = new Vector2(mousePosition.x-transform.position.x, mousePosition.y-transform.position.y).normalized;
		
		Vector2 viewportPosition = Camera.main.WorldToScreenPoint(transform.position);
		 
		// The margin is a fraction of screen width, e.g. 0.05 of 1920 is 96 pixels; the bottom
		// edge uses 1.5 times that.
		borderDistance=Camera.main.ViewportToScreenPoint(new Vector2(borderViewPort,0)).x;

		if(!isDashing)
		{	
			
			// Within 0.05 world units of the cursor the warrior stands instead of moving.
			if(Mathf.Abs(mousePosition.x-transform.position.x)>0.05 || Mathf.Abs(mousePosition.y-transform.position.y)>0.05){
				
				//Check Screen border for horizontal movement
				if(viewportPosition.x <borderDistance  && dashDirection.x <0 || viewportPosition.x > Screen.width-borderDistance && dashDirection.x >0)
				{
					horizontalSpeed=0;
				}else
				{
					horizontalSpeed=dashDirection.x;
					GetComponent<Animator>().Play("Warrior");
					// Translate works in local space, so after the 180-degree flip local x points
					// left and the speed must be positive to move left.
					if(horizontalSpeed<0)transform.rotation= Quaternion.Euler(0f, 180f, 0f);
					else transform.rotation= Quaternion.Euler(0f, 0f, 0f);
					horizontalSpeed=Mathf.Abs(horizontalSpeed);

				}
				
				//Check Screen border for vertical movement
				if(viewportPosition.y <borderDistance*1.5f && dashDirection.y <0 || viewportPosition.y > Screen.height-borderDistance && dashDirection.y >0)
				{
					verticalSpeed=0;
				}else
				{
					verticalSpeed=dashDirection.y;
					GetComponent<Animator>().Play("Warrior");
				}
				// The direction is normalized, so speed is warriorSpeed units per second, less
				// when an axis is blocked at an edge.
				transform.Translate(new Vector2(horizontalSpeed*Time.deltaTime*warriorSpeed,verticalSpeed*Time.deltaTime*warriorSpeed));
				transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.y);
			}else GetComponent<Animator>().Play("WarriorStand");
			if (Input.GetMouseButtonDown (0)) 
			{
				Dash(dashDirection);
				
			}
			
			//Decrease Color Duration
			if(progressionColorBar>0)progressionColorBar-=1*Time.deltaTime;
			else SetToNormal();
			// In the last 1.5 seconds the colour alternates every quarter second, white in the
			// upper quarter of each half-second and the tint in the lower; above 1.5 the tint
			// stays.
			if(testRange(progressionColorBar,0.25f,0.5f) || testRange(progressionColorBar,0.75f,1) || testRange(progressionColorBar,1.25f,1.5f))renderer.material.color=Color.white;
			if(testRange(progressionColorBar,0,0.25f) || testRange(progressionColorBar,0.5f,0.75f) || testRange(progressionColorBar,1,1.25f))
			{
				if(isRed)renderer.material.color=new Color32(221,135,135,255);
				if(isBlue)renderer.material.color=new Color32(152,136,255,255);
			}
		}
	}
	


	void Dash(Vector2 dashDirection)
	{
		isDashing=true;
		GetComponent<Animator>().Play("WarriorDash");
		audio.Play();
		float x_end=transform.position.x+dashDirection.x*dashPower;
		float y_end=transform.position.y+dashDirection.y*dashPower;
		// The target is clamped into the same margins converted to world units, so a dash never
		// ends past them.
		transform.DOMove(new Vector3(Mathf.Clamp(x_end,camera.ScreenToWorldPoint(new Vector2(borderDistance,0)).x,camera.ScreenToWorldPoint(new Vector2(Screen.width-borderDistance,0)).x),Mathf.Clamp(y_end,camera.ScreenToWorldPoint(new Vector2(0,borderDistance*1.5f)).y,camera.ScreenToWorldPoint(new Vector2(0,Screen.height-borderDistance)).y),-2),dashDuration).OnComplete(()=>EndDash());
		
	}
	
	void EndDash()
	{
		StartCoroutine("waitAfterDash");
	}
	
	IEnumerator waitAfterDash(){
		// Walking and clicks resume after dashDuration plus this wait, 2 seconds with the default
		// values.
		yield return new WaitForSeconds(waitAfterDashDuration);
		isDashing=false;
	}
	
	public void SetToRed()
	{
		isBlue=false;
		isRed=true;
		renderer.material.color = new Color32(221,135,135,255);
		progressionColorBar=colorDuration;
	}
	
	public void SetToBlue()
	{
		isRed=false;
		isBlue=true;
		renderer.material.color = new Color32(152,136,255,255);
		progressionColorBar=colorDuration;
	}
	
	void SetToNormal()
	{
		isBlue=false;
		isRed=false;
		renderer.material.color = Color.white;
	}
	
	public void isDead(){
		GetComponent<Animator>().Play("DeadWar");
	}
	
	/// <summary>
	/// Both bounds are exclusive, so values exactly on 0.25, 0.5 and so on match neither colour
	/// test and keep the current colour.
	/// </summary>
	bool testRange(float testValue,float bottom,float top){
		if(testValue>bottom && testValue<top)return true;
		return false;
	}
}
