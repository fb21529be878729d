/*
 * Tracks a vehicle's health and checkpoints and decides when it crashes. Touching an object tagged
 * WATER crashes at once. Touching an object tagged OBSTACLE crashes at speed 1 or above, or when
 * health is below one hit's damage; otherwise it costs one health point. A crash plays a sound and
 * an effect, then pushes the defeat state after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Vehicle : MonoBehaviour 
{
	public GameObject cameraTarget;
	public Transform cameraTransform1, cameraTransform2;
	
	private const float INSTANT_LOSE_SPEED_THREASHOLD = 1;
	
	private const float MAX_HEALTH = 3f;
	private const float DAMAGE_PER_HIT = 1f;
	
	private float speed;
	private int checkPointCount;

	private float currentHealth = MAX_HEALTH;

	// Use this for initialization
	void Start () 
	{
		currentHealth = MAX_HEALTH;
		checkPointCount = 0;
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.gameObject.tag == "WATER")
		{
			SoundManager.Instance.PlaySound("sfx_crash", gameObject);
    		EffectManager.PlayUnparentedEffect(Singleton<GameManager>.Instance.prefabs.fxSplash, transform.position);
			StartCoroutine(CrashCoroutine());
		}
		else if(collision.gameObject.tag == "OBSTACLE") 
		{
			// The hit is ignored when every contact point is on one of this vehicle's box
			// colliders; any other collider type makes it count.
			bool transparentContact = true;
			foreach(ContactPoint col in collision.contacts)
			{
				if(col.thisCollider.GetType()  != typeof(BoxCollider))
				{
					transparentContact = false;
				}
			}
			
			if(!transparentContact)
			{
				// Example: starting from 3 health, three slow hits leave 0, and a fourth slow hit
				// crashes because 0 is below the damage of 1.
				if(gameObject.rigidbody.velocity.magnitude >= INSTANT_LOSE_SPEED_THREASHOLD || currentHealth < DAMAGE_PER_HIT)
				{
					SoundManager.Instance.PlaySound("sfx_crash", gameObject);
	    			EffectManager.PlayUnparentedEffect(Singleton<GameManager>.Instance.prefabs.fxCrash, transform.position);
					StartCoroutine(CrashCoroutine());
				}
				else
				{
					currentHealth -= DAMAGE_PER_HIT;
				}
			}
		}
	}
	
	IEnumerator CrashCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		
		Singleton<GameManager>.Instance.stateManager.PushState( Singleton<GameManager>.Instance.gameStates.defeat );
	}

	public void PassCheckPoint()
	{
		checkPointCount ++;
	}
	
	public int GetCheckPointCount()
	{
		return checkPointCount;
	}
}
