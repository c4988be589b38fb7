/*
 * Holds the in-game HUD widgets and gives other code small setters through the static instance set
 * in Awake. Each bar setter passes one value to both the sprite fill and its ColorManager, so fill
 * and colour stay in step. The show and hide methods only toggle the active state of objects. The
 * item end hint is a 3-2-1 countdown on the pause end label, run by a coroutine that a flag keeps
 * from running twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hud.
/// </summary>
public class Hud : MonoBehaviour
{
	public UILabel scoreLabel;
	
	public UIFilledSprite lifeBar;
	public ColorManager lifeBarColor;
	
	public GameObject ccBarGui;
	public GameObject flexBarGui;
	public GameObject precisionControlBarGui;
	
	public UIFilledSprite ccBar;
	public UIFilledSprite flexBar;
	public UIFilledSprite precisionControlBar;
	
	public ColorManager ccBarColor;	
	public ColorManager flexBarColor;
	public ColorManager precisionControlBarColor;
	
	public GameObject extraLifeButton;
	public GameObject headStartButton;
	
	public GameObject gui;

	public static Hud instance;
	
	public UILabel pauseEndLabel;
	public cButton pauseButton;
	
	private bool itemHintShowed = false;
			
	void Awake()
	{
		// A second Hud in the scene would overwrite this reference.
		instance = this;
		// Replaces any inspector value with the child named "Camera".
		gui = transform.FindChild("Camera").gameObject;
		deactivatePauseEndLabel();
	}
	
	public void setScore(int score)
	{
		scoreLabel.text = score.ToString();
	}
	
	/// <summary>
	/// val goes unchanged to fillAmount, where 0 is empty and 1 is full, and to fadeByValue.
	/// </summary>
	public void setLifeBar(float val)
	{
		lifeBar.fillAmount = val;
		lifeBarColor.fadeByValue(val);
	}
		
	public void setClickAndCleanBar(float val)
	{
		ccBar.fillAmount = val;
		ccBarColor.fadeByValue(val);
	}
	
	public void setFlexBar(float val)
	{
		flexBar.fillAmount = val;
		flexBarColor.fadeByValue(val);
	}
	
	public void setPrecisionControlBar(float val)
	{
		precisionControlBar.fillAmount = val;
		precisionControlBarColor.fadeByValue(val);
	}
	
	public void showClickAndCleanBar()
	{
		ccBarGui.SetActive(true);
	}
	
	public void hideClickAndCleanBar()
	{
		ccBarGui.SetActive(false);
	}
	
	public void showFlexBar()
	{
		flexBarGui.SetActive(true);
	}
	
	public void hideFlexBar()
	{
		flexBarGui.SetActive(false);
	}
	
	
	public void showPrecisionControlBar()
	{
		precisionControlBarGui.SetActive(true);
	}
	
	public void hidePrecisionControlBar()
	{
		precisionControlBarGui.SetActive(false);
	}
	
	public void showExtraLifeButton()
	{
		extraLifeButton.SetActive(true);		
	}
	
	public void blinkExtraLifeButton()
	{
		extraLifeButton.getButton().addBlink();				
	}
	
	public void hideExtraLifeButton()
	{
		extraLifeButton.SetActive(false);
	}
	
	public void showHeadStartButton()
	{
		headStartButton.SetActive(true);		
	}
	
	public void blinkHeadStartButton()
	{
		headStartButton.getButton().addBlink();			
	}
	
	public void hideHeadStartButton()
	{
		headStartButton.SetActive(false);
	}
	
	public void setPauseEndLabel(string content)
	{
		pauseEndLabel.gameObject.SetActive(true);
		pauseEndLabel.text = content;
	}
	
	public void deactivatePauseEndLabel()
	{
		pauseEndLabel.gameObject.SetActive(false);
	}
	
	public void activatePauseButton()
	{
		pauseButton.Activate();        
	}	
	
	public void deActivatePauseButton()
	{
		pauseButton.Deactivate();    
	}
	
	public void showItemEndHint()
	{		
		// The coroutine is started by name so that hideItemEndHint can stop it with the same name.
		StartCoroutine("endItemRoutine");
	}	
	
	public void hideItemEndHint()
	{		
		itemHintShowed = false;
		StopCoroutine("endItemRoutine");
		// Clearing the flag lets the next showItemEndHint start a fresh countdown, even if the
		// stopped one never reached its end.
		instance.deactivatePauseEndLabel();
	}
	
	IEnumerator endItemRoutine()
	{
		// A call made while a countdown is running does nothing, so countdowns never stack.
		if(itemHintShowed == false)
		{
			itemHintShowed = true;
			instance.setPauseEndLabel("3");		
			// Three waits of 0.35 s show 3, 2 and 1, so the label disappears about 1.05 s after
			// the start.
			yield return new WaitForSeconds(0.35f);		
			instance.setPauseEndLabel("2");		
			yield return new WaitForSeconds(0.35f);		
			instance.setPauseEndLabel("1");		
			yield return new WaitForSeconds(0.35f);		
			instance.deactivatePauseEndLabel();	
			itemHintShowed = false;
		}
	}
	
}
