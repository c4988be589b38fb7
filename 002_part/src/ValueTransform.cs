/*
 * Moves a progress value, clamped to 0 to 1, over duration seconds and maps it onto startValue to
 * endValue, either linearly or through an AnimationCurve. startAutoUpdate moves it each frame in
 * the given direction until it reaches 0 or 1. addDeltaTime can also be called by hand.
 */
using UnityEngine;

public class ValueTransform : MonoBehaviour {

	public string name;
	public float duration = 1f;
	public AnimationCurve curve;
	public float startValue;
	public float endValue;
	
	private bool autoUpdate;
	private int addDirection = 1;
	private int addDirectionBase;
	
	private float _progress;
	private float progress{
		get{return _progress;}
		set{
			_progress = value;
			// The clamp keeps progress within 0 to 1, whatever the direction or the size of the
			// step.
			_progress = Mathf.Clamp01(progress);
		}
	}
	
	void Start () {
		// Stores the starting direction of 1 so reset can restore it.
		addDirectionBase = addDirection;
	}
	
	void Update () {
		if (autoUpdate){
			addDeltaTime();
			// Running backward from 0, or forward from 1, stops after a single frame.
			if (progress <= 0f || progress >= 1f) autoUpdate = false;
		}
	}
	
	public void startAutoUpdate(int direction){
		autoUpdate = true;
		addDirection = direction;
	}
	
	public bool isAutoUpdating(){
		return autoUpdate;
	}
	
	public void addDeltaTime(){
		// With duration 2 at 60 fps, each frame adds about 0.0083, so progress reaches 1 after 2
		// seconds.
		progress += Time.deltaTime * (1f/duration) * addDirection;
	}
	
	public void reset(){
		autoUpdate = false;
		addDirection = addDirectionBase;
		progress = 0f;
	}
	
	public float getProgress(){
		return progress;
	}
	
	public float getLinearValue(){
		return hlpManager.valueMapper.rangeMapper(progress, 0f, 1f, startValue, endValue);
	}
	
	public float getValueFromCurve(){
		return curve.Evaluate(progress);
	}
	
	public float getMappedValueFromCurve(){
		// The curve output is passed to the mapper as if it ran from 0 to 1.
		float curveValue = curve.Evaluate(progress);
		return hlpManager.valueMapper.rangeMapper(curveValue, 0f, 1f, startValue, endValue);
	}
}
