using UnityEngine;
using System.Collections;

public class PhyshicsMovement : MonoBehaviour 
{
	public float speed = 1000;
	public float steeringSpeed = .0001f;
	public AudioClip runningSound;
	
	private bool playingSound;

	private const float LOOP_SOUND_TIME = 2.7f;
	private float soundTimer;

	private const float MAX_STEER_ANG = 200;
	private const float SOUND_FADE_STEP = 0.05f;
	private const float DEFAULT_BRAKE_TORQUE = 10f;

	private AudioSource audioSource;

	private Rigidbody myRigidBody;
	
	void Start () 
	{
		// Starting the timer at the loop length makes the first accelerating frame play the sound
		// at once.
		soundTimer = LOOP_SOUND_TIME;
		myRigidBody = GetComponent<Rigidbody>();
	}
	
	void Update () 
	{
		
        soundTimer += Time.deltaTime;

        if(Singleton<GameManager>.Instance.accelerating )
        {
            // The clip is replayed every 2.7 s, which gives a loop.
            if(soundTimer >= LOOP_SOUND_TIME)
            {
                audioSource = NGUITools.PlaySound(runningSound);
                soundTimer = 0;
                playingSound = true;
            }

            // The turn and the force below are for one physics step, so they are scaled by the
            // steps that this frame's length holds, the same at any frame rate.
            float steps = Time.deltaTime / Time.fixedDeltaTime;

            // MAX_STEER_ANG caps the wheel rotation that sets the turn.
            float sign = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation);

            float magnitude = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);

            // Turning scales with speed, so a stationary body does not turn. For example, a
            // rotation of 300 clamps to 200, and 200 × 0.0001 × speed 10 gives 0.2 per step.
            float turn = sign * Mathf.Clamp(magnitude, 0, MAX_STEER_ANG) * steeringSpeed * rigidbody.velocity.magnitude;
            
            transform.RotateAround(Vector3.up, turn * steps);

			myRigidBody.AddForce(speed*transform.forward * steps);

        }
        else
        {
            FadeStopSound();
        }
		
	}

	public void PressBrake ()
	{
		myRigidBody.velocity = Vector3.zero;
	}
	
	private void FadeStopSound()
	{
		if(audioSource != null && NGUITools.soundVolume > 0 && playingSound)
		{
			StartCoroutine(StopSoundCoroutine());
			// Clearing the flag means the fade starts only once for each stop.
			playingSound = false;
		}
	}
	
	/// <summary>
	/// Lowers the volume by 0.05 each frame until it is at or below 0.1. It then restores the
	/// starting volume before stopping, so the next play is not quiet.
	/// </summary>
	IEnumerator StopSoundCoroutine()
	{
		float volumeStart = audioSource.volume;
		
		do
		{
			audioSource.volume -= SOUND_FADE_STEP;
			yield return null;
		}while(audioSource.volume > 0.1f);
		
		audioSource.volume = volumeStart;
		
		audioSource.Stop();
	}
	
    public void StopSound()
    {
	    if(audioSource != null && NGUITools.soundVolume > 0)
		{
			audioSource.Stop();
		}
    }
}
