/*
 * Wraps a ParticleSystem, taken from the inspector or else from the same object, and switches its
 * emission on and off. startOn decides whether it emits right after Awake.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{

	//Object
	public ParticleSystem particleSystem;
	
	//vars
	private bool isError = false;
	private bool activated = false;
	private float baseRate;
	public bool startOn = true;			
	
	// Use this for initialization
	void Awake ()
	{
	
		if(particleSystem == null)
		{
			if(gameObject.GetComponent<ParticleSystem>())
			particleSystem = gameObject.GetComponent<ParticleSystem>();
			else
			{
				isError = true;
				Debug.LogError("ParticleController: 'Cant find ParticleSystem'");	
			}
		}
		
		if(isError == false)
		{
			baseRate = particleSystem.emissionRate;
			
			// Play on awake is cleared so that emission starts only through this script.
			particleSystem.playOnAwake = false;
			
			if(startOn)
			{
				activated = true;
				particleSystem.Play();
			}
			else 
			{
				activated = false;
				particleSystem.Stop();
			}			
		}
	}	

    void OnDisable()
    {
        // Emission stops whenever the object is disabled.
        emitOff();
    }

	
	public void emitOn()
	{
		particleSystem.Play();
		activated = true;
	}
		
	public void emitOff()
	{
		particleSystem.Stop();
		activated = false;
	}

    public void oneShot(int count)
    {
        // Emits count particles at once and stops further emission right after.
        particleSystem.Play();    
        particleSystem.Emit(count);
        particleSystem.Stop();
		Debug.Log("oneShot: "+count);
    }	
	
}
