/*
 * A UILabel whose text setter, while the application is playing, shortens the assigned string and
 * wraps it in fixed and looked-up prefixes and suffixes before storing it; outside play mode the
 * value is stored as given.
 */
using System;
using UnityEngine;

/// <summary>
/// Extended Version of a standart UILabel, but with a few additional options (prefix, sufix...)
/// </summary>

public class cUILabel : UILabel {
	
	public string prefix;
	public string sufix;
	public string prefixFromGlobalValues;
	public string sufixFromGlobalValues;
	public string locPrefixFromGlobalValues;
	public string locSufixFromGlobalValues;
	public bool addDelimiter;
	public int maxCharactersAllowed = 0;
	
	// Text the label is displaying.
	
	public override string text {
		get
		{
			return mText;
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				if (!string.IsNullOrEmpty(mText))
				{
					mText = "";
				}
				hasChanged = true;
			}
			else if (mText != value)
			{
				mText = value;
				
				if(Application.isPlaying){
					
					// The cut happens only when the text is longer, so len equals
					// maxCharactersAllowed; e.g. 3 turns "12345" into "123.." before any affix is
					// added.
					if(maxCharactersAllowed > 0){
						int len = Mathf.Clamp(maxCharactersAllowed, 0, mText.Length);
						
						if(mText.Length > maxCharactersAllowed){
							mText = mText.Substring(0, len) + "..";
						}
					}
					
					if(StringExtension.notNullOrEmpty(prefix)){
						mText = prefix + mText;
					}
					if(StringExtension.notNullOrEmpty(sufix)){
						mText = mText + sufix;
					}
					
					// Plain affixes are added first, then global values, then langManager texts
					// keyed by global values, so each later prefix lands further left; the
					// delimiter runs on the whole result.
					if(StringExtension.notNullOrEmpty(sufixFromGlobalValues)){
						mText = mText + GlobalValueManager.getStringValue(sufixFromGlobalValues);
					}
					if(StringExtension.notNullOrEmpty(prefixFromGlobalValues)){
						mText = GlobalValueManager.getStringValue(prefixFromGlobalValues) + mText;
					}
					
					if(StringExtension.notNullOrEmpty(locSufixFromGlobalValues)){
						mText = mText + Singleton<langManager>.instance.getText("global",GlobalValueManager.getStringValue(locSufixFromGlobalValues));
					}
					if(StringExtension.notNullOrEmpty(locPrefixFromGlobalValues)){
						mText = Singleton<langManager>.instance.getText("global",GlobalValueManager.getStringValue(locPrefixFromGlobalValues)) + mText;
					}
					
					if(addDelimiter){
						mText = hlpManager.nummeric.delimiter(mText);
		            }
			        
				}
				
				hasChanged = true;
			}
		}
	}
	
}
