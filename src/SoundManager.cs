/*
 * Plays one-shot sounds, looped sounds and a music track, loading clips by name from the Sounds
 * folder under Resources. A one-shot plays on a shared AudioSource, or on a temporary one added to
 * a target. At most MAX_CONCURRENT_SOUNDS copies of a name count as playing at once, and a
 * coroutine lowers the count after each clip's length. Each looped sound gets its own AudioSource
 * on the main camera, kept by name until stopped. Music uses a second shared source and a stack of
 * clips, so ResumeMusic can restore the last pushed track.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	#region PRIVATE_MEMBERS
	private const string FILE_FORMAT = "Sounds/{0}";
	private const int MAX_CONCURRENT_SOUNDS = 4;

	private string currentMusicName = string.Empty;
	/// <summary>
	/// Clips pushed by PlayMusic, newest on top; StopMusic pops one.
	/// </summary>
	private Stack<AudioClip> musicNameStack;

	private AudioSource soundInstance;
	private AudioSource musicInstance;

	/// <summary>
	/// For each sound name, how many one-shots are counted as still playing.
	/// </summary>
	private Dictionary<string, int> currentSoundsCount;

	private Dictionary<string, AudioSource> loopedSoundNameDictionary;

	private GameObject soundInstanceGO;
	
	#endregion
	
	#region UNITY_METHODS
	public static SoundManager Instance {get; private set;}

	public bool isActive {get; private set;}

	private void Awake()
	{
		isActive = true;
		soundInstanceGO = gameObject;

		// Instance points to the most recent SoundManager to run Awake.
		SoundManager.Instance = this;		

		// Two sources on this object: the first plays untargeted one-shots, the second plays
		// music.
		soundInstance = (AudioSource)soundInstanceGO.AddComponent(typeof(AudioSource));
		musicInstance = (AudioSource)soundInstanceGO.AddComponent(typeof(AudioSource));

		currentSoundsCount = new Dictionary<string, int>();
		loopedSoundNameDictionary = new Dictionary<string, AudioSource>();
		musicNameStack = new Stack<AudioClip>();
	}
	#endregion
	
	#region PUBLIC_METHODS
	public void PlaySound(string soundName)
	{
		PlaySound(soundName, null, Singleton<GameManager>.Instance.soundVolume);
	}
	
	public void PlaySound(string soundName, GameObject target)
	{
		PlaySound(soundName, target, Singleton<GameManager>.Instance.soundVolume);
	}
	public void PlaySound(string soundName, GameObject target, float volume)
	{
		if(this.isActive)
		{
			// The first use of a name starts its count at zero.
			if(!currentSoundsCount.ContainsKey(soundName))
			{
				currentSoundsCount.Add(soundName, 0);
			}

			// Requests beyond four concurrent copies of one name are dropped without notice.
			if(currentSoundsCount[soundName] < MAX_CONCURRENT_SOUNDS)
			{
				// A name such as sfx_cheering loads the clip at Sounds/sfx_cheering.
				AudioClip audioClip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, soundName), typeof(AudioClip));

				if(target != null)
				{					
					// A new source on the target, destroyed after the clip's length, makes the
					// sound play from that object.
					AudioSource audioSource = (AudioSource)target.AddComponent(typeof(AudioSource));
					audioSource.loop = false;
					audioSource.PlayOneShot(audioClip, volume);
					audioSource.dopplerLevel = 0f;
					Destroy(audioSource, audioClip.length);
				}
				else
				{
					soundInstance.loop = false;
					soundInstance.PlayOneShot(audioClip, volume);
				}
				
				currentSoundsCount[soundName]++;
				// WaitForSeconds uses scaled time, so while timeScale is 0 the count stays raised.
				StartCoroutine(WaitAndDecreaseSoundCount(soundName, audioClip.length));
			}
		}
	}

	public void PlayLoopedSound(string soundName)
	{
		PlayLoopedSound(soundName, Singleton<GameManager>.Instance.soundVolume);
	}
	/// <summary>
	/// A name that is already looping is ignored. Its source on the main camera keeps playing until
	/// StopLoopedSound.
	/// </summary>
	public void PlayLoopedSound(string soundName, float volume)
	{
		if(this.isActive && !loopedSoundNameDictionary.ContainsKey(soundName))
		{
			loopedSoundNameDictionary.Add(soundName, Camera.main.gameObject.AddComponent(typeof(AudioSource)) as AudioSource);
			loopedSoundNameDictionary[soundName].loop = true;
			loopedSoundNameDictionary[soundName].volume = volume;
			loopedSoundNameDictionary[soundName].clip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, soundName), typeof(AudioClip));
			loopedSoundNameDictionary[soundName].Play();
		}
	}

	public void StopLoopedSound(string soundName)
	{
		// An unknown name does nothing.
		if(loopedSoundNameDictionary.ContainsKey(soundName))
		{
			if(loopedSoundNameDictionary[soundName] != null)
			{
				loopedSoundNameDictionary[soundName].Stop();
				Destroy(loopedSoundNameDictionary[soundName]);
				loopedSoundNameDictionary.Remove(soundName);
			}
		}
	}

	public void PlayMusic(string musicName)
	{
		PlayMusic(musicName, Singleton<GameManager>.Instance.musicVolume);
	}
	
	public void PlayMusic(string musicName, float volume)
	{
		if(this.isActive)
		{

			// Loads and pushes a clip only when the name differs from the top of the stack. Asking
			// for the same track again keeps its volume and just calls Play again.
			if(musicNameStack.Count == 0 || musicNameStack.Peek().name != musicName)
			{
				musicInstance.clip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, musicName), typeof(AudioClip));
				musicInstance.loop = true;	
				musicInstance.volume = volume;
				musicNameStack.Push(musicInstance.clip);
			}
			currentMusicName = musicName;
			musicInstance.Play();
		}
	}

	public void PauseMusic()
	{
		if(musicInstance != null)
		{
			musicInstance.Pause();
		}
	}
	/// <summary>
	/// If StopMusic cleared the clip, the track on top of the stack is restored at GameManager's
	/// music volume. Otherwise the paused clip continues.
	/// </summary>
	public void ResumeMusic()
	{
		if(musicInstance != null)
		{
			if(musicInstance.clip != null)
			{
				musicInstance.Play();
			}
			else if(musicNameStack.Count > 0 && musicNameStack.Peek() != null)
			{
				musicInstance.clip = musicNameStack.Peek();
				musicInstance.volume = Singleton<GameManager>.Instance.musicVolume;
				musicInstance.Play();
			}
		}
	}
	
	public void StopMusic()
	{
		if(musicInstance != null)
		{
			if(musicInstance.clip != null)
			{
				// Clearing the clip and popping the stack lets ResumeMusic fall back to the
				// previous track.
				musicInstance.Stop();
				musicInstance.clip = null;
				musicNameStack.Pop();
			}
		}
	}

	public float GetMusicTime()
	{
		if((musicInstance != null) && 
			(musicInstance.clip != null))
		{
			// Gives the playback position in seconds: 88200 samples at 44100 Hz gives 2.0.
			return (float)musicInstance.timeSamples / musicInstance.clip.frequency;
		}

		return 0f;
	}

	public void StopSound()
	{
		// Blocks only new playback; sounds and music already playing go on.
		this.isActive = false;
	}

	public void UpdateMusicPitch(float newPitch)
	{
		if(musicInstance != null)
		{
			musicInstance.pitch = newPitch;
		}
	}
	
	public float GetMusicPitch()
	{
		if(musicInstance != null)
		{
			return musicInstance.pitch;
		}
	
		// -1 means there is no music source.
		return -1.0f;
	}
	
	private IEnumerator WaitAndDecreaseSoundCount(string soundName, float time)
	{
		yield return new WaitForSeconds(time);
		currentSoundsCount[soundName]--;
	}

	public void FadeOutMusic()
	{
		if(this.isActive)
		{
			if(musicInstance != null)
			{
				if(musicInstance.isPlaying)
				{
					StartCoroutine(FadeOutMusicRoutine());
				}
			}
		}
	}
	
	private IEnumerator FadeOutMusicRoutine()
	{
		// The fade stops if another track starts, because PlayMusic changes currentMusicName.
		string fadingMusicName = currentMusicName;
		
		float startVolume = musicInstance.volume;
		
		while(musicInstance != null && musicInstance.isPlaying && fadingMusicName == currentMusicName)
		{
			// Drops 0.01 per frame, so from volume 1.0 the fade takes about 100 frames. It then
			// stops the music and puts the start volume back for the next track.
			if(musicInstance.volume > 0.01f)
			{
				musicInstance.volume -= 0.01f;
			}
			else
			{
				StopMusic();
				musicInstance.volume = startVolume;
			}
			yield return null;
		}
	}
	#endregion
}
