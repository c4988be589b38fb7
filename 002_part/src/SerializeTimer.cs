/*
 * Each frame, recalculates the named timer's formatted time and copies its fields onto the target
 * label, matched by the label's GameObject name.
 */
using UnityEngine;

public class SerializeTimer : MonoBehaviour {
	public string timerName;
	public UILabel targetObject;

	private void Update()
	{
		if (targetObject != null)
		{
			TimerManager.calculateFormattedTime(timerName);
			TimerManager.TimeData cache = TimerManager.getTimer(timerName);
			if (cache != null)
			{
				SerializeManager.serializeObject(targetObject, cache);
			}
		}
	}
}
