/*
 * Plays named sound entries on one audio source or by rotating through a buffer of sources. Clips
 * are picked at random, or in sequence for periodic entries. Start must run before any play or
 * delete call, since it builds the name lookup that they read. soundLocked silences play requests
 * without unregistering anything.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class SoundManager : MonoBehaviour
{	
	public int soundManagerId;
	public AudioSource audioSource;
	public AudioSource[] audioSourceBuffer;
	private int audioBufferIndex;

	[Serializable]
	public class soundClass
	{
		/// <summary> Queue identifier </summary>
		public string soundName;
		public AudioClip[] sounds;
		
		public bool periodic;
		public float breakPeriodAfter;
		[HideInInspector] 	public	float		lastPeriodTime;
		[HideInInspector] 	public 	int			soundIndex;
	}
	
	public soundClass[] enterSound;
	
	private Hashtable htSounds;
	
	public bool soundLocked;

	
	private void Start()
	{
		htSounds = new Hashtable();
		foreach(soundClass sound in enterSound)
		{
			// Entries with an empty name are skipped; a repeated name makes Hashtable.Add throw.
			if(sound.soundName != string.Empty)htSounds.Add(sound.soundName, sound);	
		}
		enterSound = null;

		if(audioSource == null)
		{
			// Falls back to the AudioSource component on this GameObject.
			audioSource = audio;
		}

		audioBufferIndex = 0;
		if(audioSourceBuffer != null && audioSourceBuffer.Length > 0 )
		{
			// This already takes buffer[0], so with three sources the first sound plays on source
			// 1, then 2, then 0.
			setNextAudioSource();
		}
	}
	/// <summary> 
	/// Round Robin
	/// </summary>
	private void setNextAudioSource()
	{
		audioSource = audioSourceBuffer[audioBufferIndex];
		audioBufferIndex++;
		if(audioBufferIndex >= audioSourceBuffer.Length)
		{
			audioBufferIndex = 0;
		}
	}

	
	public void deleteSound(string sName)
	{
		if(htSounds.ContainsKey(sName))
		{
			htSounds.Remove(sName);
		}
	}
	
	public void playSoundIfAllowed(string sName)
	{
		// With a buffer, this checks the source used for the last sound, not the one the next
		// sound will get.
		if(!audioSource.isPlaying)
		{
			playSound(sName);
		}
	}
	
	public bool playSound(string sName)
	{
		if(htSounds.ContainsKey(sName))
		{
			if(audioSource && !soundLocked)
			{
				//Cast data
				soundClass data = htSounds[sName] as soundClass;
				
				//Randomize if there are more than one
				int randomSelect = UnityEngine.Random.Range(0,data.sounds.Length);
				
					if(!data.periodic)
					{
						if(data.sounds.Length>1)
						{
							// The random pick is shifted by one and wraps to the first; e.g. with 3
							// clips, 0→1, 1→2, 2→0, so each clip stays equally likely.
							randomSelect+=1;
							if(randomSelect>=data.sounds.Length)
							{
								randomSelect=0;
							}
						}

						if(audioSourceBuffer != null && audioSourceBuffer.Length > 0 )
						{
							setNextAudioSource();
						}
						audioSource.clip = data.sounds[randomSelect];
						audioSource.Play();
					}
					else
					{
						// A gap longer than breakPeriodAfter restarts the sequence; e.g. with
						// breakPeriodAfter 2, plays at 0s, 1s and 5s give clips 0, 1, then 0
						// again.
						if(Time.time>data.lastPeriodTime+data.breakPeriodAfter)
						{
							data.soundIndex = 0;
						}
						
						if(audioSourceBuffer != null && audioSourceBuffer.Length > 0 )
						{
							setNextAudioSource();
						}
						audioSource.clip = data.sounds[data.soundIndex];
						audioSource.Play();
						data.lastPeriodTime = Time.time;
						data.soundIndex++;
						if(data.soundIndex>=data.sounds.Length)
						{
							data.soundIndex = 0;
						}
					}
				
				
			}
			// True only means the name is registered; it is returned even when locked or when
			// there is no source.
			return true;
		}
		return false;
	}
	
	public void playSound()
	{
		if(audioSource)
		{
			audioSource.Play();
		}
	}
	
	public void stopSound()
	{
		if(audioSource)
		{
			audioSource.Stop();
		}
	}
}
