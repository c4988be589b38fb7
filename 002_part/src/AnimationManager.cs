using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Plays named groups of clips, picking one of each group at random, and can attach a single
/// forwarded event per group.
/// </summary>
public class AnimationManager : MonoBehaviour {
	
	public Animation animObject;
	public bool hideRenderObjectOnStart;
	public GameObject renderObject;
	
	//do not touch!
	[HideInInspector]	public	bool				lockAnimation = false;	
	[HideInInspector]	public	string				lastAnimation;	
	
	/// <summary> The anims. </summary>
	public animData[] enterAnims;
	
	private Hashtable htAnims;
	
	[Serializable]
	public class animEvent
	{
		/// <summary> The time to execute the animEvent </summary>
		public float time;
		/// <summary> Function to execute </summary>
		public string functionName;
		/// <summary> Use as a sub animation </summary>
		public int animVariation;
	}
	
	[Serializable]
	public class animData
	{
		/// <summary> Queue identifier </summary>
		public string animName;
		public float blendSpeed;
		public float animSpeed=1f;
		/// <summary> Assigned animation clips </summary>
		public string[] anims;
		/// <summary> A special animation event, which can be handled by this animationManager's parent (DOESN'T WORK WITH AS3TO UNITY JS ANIMS) </summary>
		public animEvent aEvent;
	}
	

	void Awake()
	{
		if(hideRenderObjectOnStart) renderObject.SetActive(false);
		htAnims = new Hashtable();
		
		foreach(animData animEntry in enterAnims)
		{
			//Add Queues by animName as key
			htAnims.Add(animEntry.animName, animEntry);
			
			//Register Animationevents if given to handle them in the parent-object of AnimationManager
			foreach(string anim in animEntry.anims)
			{
								
				//Set global animation speed
				if(animEntry.animSpeed==0) animEntry.animSpeed=1;
				if(animObject[anim] != null)
				{
				animObject[anim].speed = animEntry.animSpeed;
				}
				
				//Create the event once, when the loop reaches the clip it goes to
				if(animEntry.aEvent.functionName.notNullOrEmpty() && anim == animEntry.anims[animEntry.aEvent.animVariation])
				{
					createEvent(animEntry);
				}
				
			}
		}
		
		// The inspector array is cleared after loading; later lookups go only through htAnims.
		enterAnims = null;
	}
	
	private void showRenderObject()
	{
		if(renderObject && !renderObject.activeSelf)
		{
			renderObject.SetActive(true);
		}
	}
	
	private void createEvent(animData anim)
	{
		AnimationEvent	evt = new AnimationEvent();
		// The clip event calls forwardEvent, passing the configured function name as its string
		// parameter.
		evt.functionName	= "forwardEvent";
		evt.stringParameter = anim.aEvent.functionName;
		// aEvent.time is a fraction of the clip length, e.g. 0.5 on a 2 s clip fires at 1 s.
		evt.time			= animObject[anim.anims[anim.aEvent.animVariation]].clip.length * anim.aEvent.time;
		animObject[anim.anims[anim.aEvent.animVariation]].clip.AddEvent(evt);	
	}
	
	public void setDefaultAnimationSpeed(float animSpeed)
	{
		foreach(AnimationState state in animObject)
		{
			if(state != null)state.speed = animSpeed;
		}
	}
	
	public void setAnimationSpeed(string animName, float animSpeed)
	{
		if(animObject[animName]!= null) animObject[animName].speed = animSpeed;
	}
	
	public void stopCurrentAnimation()
	{
		animObject.Stop();
	}
	
	public void playAnimation(string aName)
	{
		// While lockAnimation is set, and for unknown names, these calls do nothing and
		// lastAnimation is left as it was.
		if(!lockAnimation && htAnims.ContainsKey(aName))
		{
			//Show RenderObject
			showRenderObject();
			
			//Cast data
			animData data = htAnims[aName] as animData;
			
			//Randomize if there are more than one
			int randomSelect = UnityEngine.Random.Range(0,data.anims.Length);
			animObject.CrossFade(data.anims[randomSelect],data.blendSpeed);
			
			//update
			lastAnimation = aName;
		}
	}
	
	public void blendAnimation(string aName)
	{
		if(!lockAnimation && htAnims.ContainsKey(aName))
		{
			//Show RenderObject
			showRenderObject();
			
			//Cast data
			animData data = htAnims[aName] as animData;
			
			//Randomize if there are more than one
			int randomSelect = UnityEngine.Random.Range(0,data.anims.Length);
			// Blends toward full weight over 0.05 s, ignoring blendSpeed.
			animObject.Blend(data.anims[randomSelect],1,0.05f);
			
			//update
			lastAnimation = aName;
		}
	}
	
	public void queueAnimation(string aName)
	{
		if(!lockAnimation && htAnims.ContainsKey(aName))
		{
			//Show RenderObject
			showRenderObject();
			
			//Cast data
			animData data = htAnims[aName] as animData;
			
			//Randomize if there are more than one
			int randomSelect = UnityEngine.Random.Range(0,data.anims.Length);
			animObject.CrossFadeQueued(data.anims[randomSelect],data.blendSpeed);
			
			//update
			lastAnimation = aName;
		}
	}
}
