/*
 * Keeps the most recently awakened instance in a static field for global access.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GlobalSoundManager : SoundManager 
{
	public static GlobalSoundManager instance;
	
	void Awake()
	{
		instance = this;
	}
}
