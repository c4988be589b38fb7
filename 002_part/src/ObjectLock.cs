using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registers itself by objectId in a shared static map on Start, then applies the stored lock state
/// through SendMessage to lockTarget.
/// </summary>
public class ObjectLock : MonoBehaviour {
	public string objectId;
	public bool oneTimeUse = false;
	public bool timedUse = false;
	public float lockForSeconds = 0;
	public int lockAfterTimesUsed = 1;
	
	public string lockFunction = "Deactivate";
	public string unlockFunction = "Activate";
	
	public GameObject lockTarget;
	
	/// <summary>
	/// Static, so it outlives scene loads; a later instance with the same objectId replaces the
	/// earlier one.
	/// </summary>
	private static Dictionary<string, ObjectLock> objects = new Dictionary<string, ObjectLock>();

	private string fileNameEntry = "";			//zum speichern in der file
	private int useCount = 0;					//zählt bis wie oft der user das objekt nutzt
	
	void Start() {
		DiagnosticManager.StartBegin(this);
		// The save key is objectId plus a fixed suffix, so two locks with the same objectId share
		// one saved state.
		fileNameEntry = objectId + "ObjectLock";
		
		//prüfen ob objectId nicht leer ist
		if(!objectId.notNullOrEmpty()){
			Debug.LogError("objectId can not be empty!");
			return;
		}
		
		//lockTarget muss gefüllt werden..
		if(lockTarget == null){
			// With no target set, the lock and unlock messages go to this object itself.
			lockTarget = gameObject;
		}
			
		addObject();
		checkObjectLock();
		DiagnosticManager.StartEnd(this);
	}
	
	//get object
	public static ObjectLock getObject(string objId){
		if(objects.ContainsKey(objId)){
			return objects[objId];
		}
		return null;
	}
	
	//locks object
	public static void lockObject(string objId){
		if(objects.ContainsKey(objId)){
			objects[objId].setObjectLock();
		}
	}
	
	//adds the object to the dictionary
	private void addObject(){
		if(!objects.ContainsKey(objectId)){
			objects.Add(objectId, this);
		}
		//Werte überschreiben, wenn der Key schon da ist.
		else{
			objects[objectId] = this;
		}
	}
	
	//prüft ob das objekt im file gelockt ist
	private bool isLocked(){
		// Only a stored value of exactly 1 counts as locked; a missing table or key reads as
		// unlocked.
		Hashtable table = gCodec.load("sval");
		if(table!=null){
			if(table.ContainsKey(fileNameEntry)){
				if( (int)table[fileNameEntry] == 1){
					return true;
				}
			}
		}
		return false;
	}
	
	//lockt das objekt node
	private void lockObject(){
		lockTarget.SendMessage(lockFunction, SendMessageOptions.DontRequireReceiver);
	}
	
	//aktiviert das objekt
	private void unlockObject(){
		lockTarget.SendMessage(unlockFunction, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// oneTimeUse is checked first, so when both flags are set the timed path is never taken here.
	/// </summary>
	public void checkObjectLock(){
		if(oneTimeUse){
			if(isLocked()){
				lockObject();
			}
			else{
				unlockObject();
			}
		}
		else if(timedUse){
			Debug.Log("checkObjectLock: " + gameObject.name);
			if(isLocked()){
				Debug.Log("checkObjectLock-locked: " + gameObject.name);
				// A finished timer clears the stored lock instead of locking, so the object opens
				// again on the next check.
				if(TimerManager.hasTimerFinished(fileNameEntry)){
					resetTimedLock();
				}
				else{
					lockObject();
				}
			}
			else{
				unlockObject();
			}
		}
		else{
			Debug.LogError("Parameter oneTimeUse or timedUse must be true!");
		}
	}
	
	public void showUserHint(){
		if(timedUse && isLocked()){
			NotificationManager.showNotification("lockIcon","timedUse",3.5f);
		}
	}
	
	//immer wenn der timer abgelaufen ist, dann kann das objekt, wenn es dann benutzt wird, wieder gelockt werden
	private void resetTimedLock(){
		if(timedUse){
			// Writes 0 under the key and restarts the timer without adding time, so the next use
			// can lock again.
			gCodec.createNewTable();
			gCodec.addValue(fileNameEntry, 0);
			gCodec.save("sval");
			TimerManager.resetTimer(fileNameEntry);
			TimerManager.addTimeOnUpdate(fileNameEntry,false);
			unlockObject();
		}
	}
	
	//lockt die objekte für Zeit oder one time use
	public void setObjectLock(){
		// Both branches can run when both flags are set; the timed branch then writes the same
		// value again and starts the timer.
		if(oneTimeUse){
			gCodec.createNewTable();
			gCodec.addValue(fileNameEntry, 1);
			gCodec.save("sval");
			lockObject();
		}
		if(timedUse){
			Debug.Log(1);
			gCodec.createNewTable();
			gCodec.addValue(fileNameEntry, 1);
			gCodec.save("sval");
			// The timer runs for lockForSeconds under the same name as the saved flag, which is how
			// checkObjectLock finds it (TimerManager saves it under another key).
			TimerManager.TimeData myTimer = TimerManager.createTimer(fileNameEntry, 0f, lockForSeconds, true);
			myTimer.addOnUpdate = true;
			TimerManager.resetTimer(fileNameEntry);
			lockObject();
		}
	}
}
