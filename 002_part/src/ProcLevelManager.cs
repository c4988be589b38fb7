/*
 * Keeps a fixed-length window of level pieces laid end to start. loadStartPart allocates partList
 * and places the start piece, loadInitialParts fills the remaining slots, and loadNextPart shifts
 * the window by dropping the oldest piece and appending a new one. New pieces come from the
 * current section's current difficulty bundle, picked at random or in sequence; loadPartType
 * switches a single load to the end piece or a section special piece. After each fill or shift,
 * setFollowers rebuilds the neighbour map. Init must set a section before any part is loaded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using static CustomDataType;

public class ProcLevelManager : Singleton<ProcLevelManager> {
	public SelectMode specialObjectSelectMode;
	[HideInInspector]
	public int specialObjectIndex;
	
	[HideInInspector]
	public bool createSpecialObject = false;
	
	public GameObject[] specialObjects;
	
	public GameObject startPart;
	public GameObject endPart;
	
	public ProcSection[] pSectionTypes;
	private int sectionIndex;
	
	private ProcSection currentSection;
	
	public int maxPartCount;
	
	private GameObject[] partList;
	private int currentProcPartIndex;
	
	public Vector3 instanceOffset;
	
	public enum LoadPartType {
		Normal,
		End,
		Special,
		SectionSpecial
	};
	
	private LoadPartType loadPartType;
	
	private int specialPartIndex;
	
	/// <summary>
	/// Maps each piece in partList to its neighbours. It is rebuilt from scratch after every
	/// change.
	/// </summary>
	private Dictionary<GameObject, Followers> followers = new Dictionary<GameObject, Followers>();
	
	public class Followers {
		public GameObject nextPart;
		public GameObject prevPart;
	}

	public override void Init() {
		DiagnosticManager.StartBegin(this);
			if(initialized)
				return;
			
			// Init sets a window of three pieces: the start piece and two more.
			maxPartCount = 3;
			currentProcPartIndex = 0;
			
			setSection(0);
			
			initialized = true;
		DiagnosticManager.StartEnd(this);
	}
	
	public void resetObject() {
		destroyAllParts();
		
		foreach(ProcSection section in pSectionTypes)
			section.resetObject();
		
		currentProcPartIndex = 0;
		maxPartCount         = 3;
	}
	
	/// <summary>
	/// Returns null past the end of the window.
	/// </summary>
	public GameObject getPart(int index) {
		if(index >= partList.Length)
			return null;
		
		return partList[index];
	}
	
	/// <summary>
	/// The newest piece, the one placed last.
	/// </summary>
	public GameObject getLastPart() {
		return partList[partList.Length -1];
	}
	
	public GameObject getPrevPart(GameObject key) {
		if(key != null) {
			if(followers.ContainsKey(key)) {
				return followers[key].prevPart;
			}
		}
		
		return null;
	}
	
	public GameObject getNextPart(GameObject key) {
		if(key != null) {
			if(followers.ContainsKey(key)) {
				return followers[key].nextPart;
			}
		}
		
		return null;
	}
	
	public void destroyAllParts() {
		if(partList != null) {
			foreach(GameObject part in partList) {
				if(part) Destroy(part);
			}
		}
	}
	
	private SelectMode selectMode = SelectMode.RANDOM;
	
	public void setSelectMode(SelectMode sMode) {
		selectMode = sMode;
	}
	
	public SelectMode getSelectMode() {
		return selectMode;
	}
	
	/// <summary>
	/// Changing difficulty restarts the sequence counter so SEQUENCE mode begins at the first part
	/// of the new bundle. The section's setter loops or clamps the value.
	/// </summary>
	public void setDiffLevel(int sectionIndex, int value) {
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel = value;
	}
	
	public int getDiffLevel(int sectionIndex) {
		return pSectionTypes[sectionIndex].diffLevel;
	}
	
	public void addDiffLevel(int sectionIndex) {
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel++;
	}
	
	public void subDiffLevel(int sectionIndex) {
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel--;
	}
	
	
	/// <summary>
	/// These overloads act on the section chosen by setSection.
	/// </summary>
	public void setDiffLevel(int value) {
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel = value;
	}
	
	public int getDiffLevel() {
		return pSectionTypes[sectionIndex].diffLevel;
	}
	
	public void addDiffLevel() {
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel++;
	}
	
	public void subDiffLevel() {
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel--;
	}
	
	public void setSection(int index) {
		sectionIndex = index;
		
		currentProcPartIndex = 0;
		currentSection       = pSectionTypes[sectionIndex];
	}
	
	public int getSection() {
		return sectionIndex;
	}
	
	void setFollowers() {
		followers.Clear();
		
		// The first piece has no previous and the last has no next: [A, B, C] gives A {null, B}, B
		// {A, C}, C {B, null}.
		for(int i=0; i<partList.Length; i++) {
			if(i == 0) {
				Followers followPath = new Followers();
				followPath.prevPart = null;
				followPath.nextPart = partList[i+1];
				followers.Add(partList[i], followPath);
			}
			else if(i == partList.Length-1) {
				Followers followPath = new Followers();
				followPath.prevPart = partList[i-1];
				followPath.nextPart = null;
				followers.Add(partList[i], followPath);
			}
			else {
				Followers followPath = new Followers();
				followPath.prevPart = partList[i-1];
				followPath.nextPart = partList[i+1];
				followers.Add(partList[i], followPath);
			}
		}
	}
	
	int selectProcPart() {
		if(selectMode == SelectMode.RANDOM) {
			// The integer overload of Range excludes its upper bound, so the result is 0 to
			// Length-1.
			return UnityEngine.Random.Range(0, currentSection.currentProcPartDiffBundle.procParts.Length);
		}
		else if(selectMode == SelectMode.SEQUENCE) {
			int currentIndex = currentProcPartIndex;
			currentProcPartIndex++;
			// Wraps to 0 once the index reaches the bundle length, e.g. with 3 parts the sequence
			// is 0,1,2,0,1,2.
			if(currentIndex >= currentSection.currentProcPartDiffBundle.procParts.Length) {
				currentIndex = 0;
				currentProcPartIndex = 1;
			}
			
			return currentIndex;
		}
		else {
			// Any other mode picks the first part.
			return 0;
		}
	}
	
	public void loadStartPart() {
		partList    = new GameObject[maxPartCount];
		// Slot 0 holds the start piece at the manager's origin. The other slots stay empty until
		// loadInitialParts.
		partList[0] = Instantiate(startPart) as GameObject;
		partList[0].transform.parent = transform;
		partList[0].transform.localPosition = Vector3.zero;
	}
	
	public void loadNextPart_EndPart() {
		loadPartType = LoadPartType.End;
		loadNextPart();
	}
	
	public void loadNextPart_SectionSpecial(int partIndex) {
		loadPartType       = LoadPartType.SectionSpecial;
		specialPartIndex = partIndex;
		loadNextPart();
	}
	
	public void loadInitialParts() {
		// Starts at 1 because slot 0 is the start piece. Each piece takes the position and
		// rotation of its predecessor's child named endPoint, so pieces join end to start.
		for(int i=1; i<partList.Length; i++) {
			int procIndex = selectProcPart();
			GameObject newPart = Instantiate(currentSection.currentProcPartDiffBundle.procParts[procIndex]) as GameObject;
			
			Transform endTrans = partList[i-1].transform.FindChild("endPoint");
			
			newPart.transform.rotation = endTrans.rotation;
			newPart.transform.position = endTrans.position;
			
			newPart.transform.parent = transform;
			
			partList[i] = newPart;
			// Remembered so that loadNextPart's random pick avoids repeating the same part.
			lastPartIndex = procIndex;
		}
		
		setFollowers();
	}
	
	int lastPartIndex;
	
	public void loadNextPart() {
		// The oldest piece is destroyed after 6 seconds and the rest shift down: [A, B, C] becomes
		// [B, C, C] before the last slot gets the new piece.
		Destroy(partList[0], 6f);
		
		for(int i=0; i<partList.Length-1; i++)
			partList[i] = partList[i+1];
		
		int li = partList.Length-1;
		
		int procIndex = 0;
		// With a single part the random re-roll could never find a different index, so it is
		// skipped and index 0 is used.
		if(currentSection.currentProcPartDiffBundle.procParts.Length > 1) {
			if(selectMode == SelectMode.RANDOM) {
				do {
					procIndex = selectProcPart();
				} while(procIndex == lastPartIndex);
			}
			else if(selectMode == SelectMode.SEQUENCE) {
				procIndex = selectProcPart();
			}
		}
		// Recorded even when an end or special piece is loaded instead of the chosen part.
		lastPartIndex = procIndex;
		
		GameObject newPart;
		
		switch(loadPartType) {
			case LoadPartType.Normal :
				newPart = Instantiate(currentSection.currentProcPartDiffBundle.procParts[procIndex]) as GameObject;
				break;
			case LoadPartType.SectionSpecial :
				newPart = Instantiate(currentSection.specialParts[specialPartIndex]) as GameObject;
				break;
			case LoadPartType.End :
				newPart = Instantiate(endPart) as GameObject;
				break;
			// Special has no case of its own and loads a normal part.
			default :
				newPart = Instantiate(currentSection.currentProcPartDiffBundle.procParts[procIndex]) as GameObject;
				break;
		}
		
		
		Transform trans = partList[li-1].transform.FindChild("endPoint");
		
		newPart.transform.rotation = trans.rotation;
		newPart.transform.position = trans.position;
		
		newPart.transform.parent = transform;
		
		partList[li] = newPart;
		
		setFollowers();
		
		// An end or special choice applies to one call only.
		loadPartType = LoadPartType.Normal;
	}
}
