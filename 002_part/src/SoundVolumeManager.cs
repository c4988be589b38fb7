using UnityEngine;



public class SoundVolumeManager 
	: Singleton<SoundVolumeManager>
{
	public UISlider musicSlider;
	public UISlider masterSlider;
	public AudioSource aSource;
	
	//prvatne premenne
	private float musicSoundVolume;
	private float masterSoundVolume;
	private float baseMusicVolume;

	void Awake()
	{
		Init();
	}


	public override void Init()
	{
		// Guarded because a second run would take the already scaled aSource.volume as the base,
		// shrinking it each time, e.g. 0.5 becomes 0.25.
		if(initialized) return;

		Debug.Log("----1---- ");

		// Missing keys give full volume on first run.
		musicSoundVolume = PlayerPrefs.GetFloat("mV", 1.0f);
		masterSoundVolume = PlayerPrefs.GetFloat("sV", 1.0f);

		Debug.Log("musicSoundVolume " + musicSoundVolume);
		Debug.Log("musicSoundVolume " + masterSoundVolume);


		if(aSource)
		{
			// Read before the volume is scaled below, so the base is the unscaled volume.
			baseMusicVolume = aSource.volume;
			Debug.Log("baseMusicVolume " + baseMusicVolume);
		}
		else
		{
			//ak som na lobby najdi objekt s AudioSource
			GameObject mController = GameObject.FindGameObjectWithTag("musicController");
			if(mController)
			{
				aSource = mController.GetComponent<AudioSource>();
				
				//uloz si baseVolume
				baseMusicVolume = PlayerPrefs.GetFloat("bmV", .5f);
			}
		}

		//ak je aktivna hudba nastav vzhlasnost
		if(aSource) 
		{
			Debug.Log("---- ");
			Debug.Log("baseMusicVolume " + baseMusicVolume);
			Debug.Log("musicSoundVolume " + musicSoundVolume);
			// Music plays at the base times the saved fraction, e.g. 0.5 * 0.6 = 0.3.
			aSource.volume = baseMusicVolume * musicSoundVolume;
		}



		//nastav vzhlasnost slidrov
		if(masterSlider)
		{
			masterSlider.sliderValue = masterSoundVolume;
		}

		if(musicSlider)
		{
			musicSlider.sliderValue = musicSoundVolume;
		}
		
		//nastav vzhlasnost zvukov
		AudioListener.volume = masterSoundVolume;
			
		initialized = true;

	}

	
	#region SETTERY
	//nastav volume hudby
	private void setMusicVolume(float val)
	{
		musicSoundVolume = val;
		
		//ak je aktivna hudba nastav volume
		if(aSource) aSource.volume = baseMusicVolume * musicSoundVolume;

		Debug.Log("----2---- ");
	}

	//nastav volume zvukov
	private void setMasterVolume(float val)
	{
		masterSoundVolume = val;
		
		//nastav volume
		AudioListener.volume = masterSoundVolume;


		Debug.Log("----3---- ");

	}

	public void muteOn()
	{
		//nastav vzhlasnost zvukov
		AudioListener.volume = 0;
	}

	/// <summary>
	/// muteOn leaves masterSoundVolume unchanged, so the last master level comes back.
	/// </summary>
	public void muteOff()
	{
		//nastav vzhlasnost zvukov
		AudioListener.volume = masterSoundVolume;
	}


	public void saveValues()
	{
		Debug.Log("SAVE " + musicSoundVolume);

		PlayerPrefs.SetFloat("mV", musicSoundVolume);
		PlayerPrefs.SetFloat("sV"	, masterSoundVolume);

		PlayerPrefs.Save();
	}

	#endregion
}
