// Stand-in for the NGUI UI toolkit: UITweener and the tweens the scripts use (TweenScale,
// TweenPosition, TweenRotation, TweenColor). They advance with Time.deltaTime in Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	// When a Once tween ends, callWhenFinished is sent to eventReceiver.
	public GameObject eventReceiver;
	public string callWhenFinished = "";

	float mFactor;
	float mDir = 1f;
	float mWait;

	void OnEnable() { mWait = delay; }

	void Update()
	{
		float dt = Time.deltaTime;
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
			mWait = 0f;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDir;
		bool done = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -mDir; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = -mDir; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mDir > 0f ? mFactor >= 0.9999f : mFactor <= 0.0001f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			done = true;
		}
		Sample(mFactor);
		if (done)
		{
			enabled = false;
			// The receiver may start this tween again (Begin), so nothing is touched after the call.
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Sample(float factor)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f); break;
			case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: f = f * f * (3f - 2f * f); break;
		}
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float f);

	// Runs towards to (forward) or back towards from.
	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction.
	public void Reset()
	{
		mFactor = mDir > 0f ? 0f : 1f;
		mWait = delay;
		Sample(mFactor);
	}

	// Finds or adds the tween on go and restarts it as a fresh Once tween of the given length;
	// callers set from/to, and any receiver, after.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null) t = go.AddComponent<T>();
		t.duration = duration;
		t.style = Style.Once;
		t.mFactor = 0f;
		t.mDir = 1f;
		t.eventReceiver = null;
		t.callWhenFinished = "";
		t.enabled = true;
		t.mWait = t.delay;
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float f) { scale = Vector3.Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = t.scale;
		t.to = scale;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float f) { position = Vector3.Lerp(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = t.position;
		t.to = pos;
		return t;
	}
}

// from and to are Euler angles.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float f) { rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f); }

}

// Colours the widget on the object, or else its renderer's material.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			Renderer r = GetComponent<Renderer>();
			return r != null ? r.material.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.color = value; return; }
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material.color = value;
		}
	}

	protected override void OnUpdate(float f) { color = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor t = Begin<TweenColor>(go, duration);
		t.from = t.color;
		t.to = color;
		return t;
	}
}
