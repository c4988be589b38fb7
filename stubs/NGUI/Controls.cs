// Stand-in for the NGUI UI toolkit: UICheckbox, UISlider, UIForwardEvents, UIDraggablePanel and
// UIDragPanelContents, driven by the messages UICamera sends (OnClick, OnPress, OnDrag ...).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	// Checkboxes under the same root act as radio buttons: checking one unchecks the others.
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] bool mChecked;
	[SerializeField] bool mInit;

	public virtual void Awake() { init(); }

	public virtual void Start() { init(); }

	void init()
	{
		if (mInit) return;
		mInit = true;
		mChecked = startsChecked;
		show();
	}

	// Setting a new state tells eventReceiver through functionName(bool).
	public bool isChecked
	{
		get { return mInit ? mChecked : startsChecked; }
		set { set(value); }
	}

	void OnClick()
	{
		if (!enabled) return;
		if (radioButtonRoot != null && isChecked && !optionCanBeNone) return;
		isChecked = !isChecked;
	}

	void set(bool state)
	{
		init();
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
				if (cb != this && cb.radioButtonRoot == radioButtonRoot && cb.isChecked) cb.set(false);
		}
		mChecked = state;
		show();
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}

	void show()
	{
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}
}

public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	public Direction direction = Direction.Horizontal;
	// Length of the bar in pixels: a drag along it by this much moves the value from 0 to 1.
	public Vector2 fullSize = new Vector2(200f, 20f);
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	// 0..1; a change is sent to eventReceiver as functionName(float).
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == rawValue) return;
			rawValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		float d = direction == Direction.Horizontal ? delta.x / Mathf.Max(1f, fullSize.x) : delta.y / Mathf.Max(1f, fullSize.y);
		sliderValue = rawValue + d;
	}
}

// Passes the chosen UICamera messages on to target.
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onHover;
	public bool onPress;
	public bool onClick;
	public bool onSelect;
	public bool onDrag;
	public bool onDrop;

	void forward(string msg, object arg)
	{
		if (!enabled || target == null) return;
		if (arg == null) target.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
	}

	void OnHover(bool isOver) { if (onHover) forward("OnHover", isOver); }
	void OnPress(bool pressed) { if (onPress) forward("OnPress", pressed); }
	void OnClick() { if (onClick) forward("OnClick", null); }
	void OnSelect(bool selected) { if (onSelect) forward("OnSelect", selected); }
	void OnDrag(Vector2 delta) { if (onDrag) forward("OnDrag", delta); }
	void OnDrop(GameObject go) { if (onDrop) forward("OnDrop", go); }
}

// Scrolls the contents of a panel: moves the panel's transform and shifts its clip range back by
// the same amount, so the visible window stays where it was while the contents move.
public class UIDraggablePanel : MonoBehaviour
{
	// Drag delta multiplier per axis (0 locks an axis).
	public Vector3 scale = new Vector3(1f, 1f, 0f);

	[SerializeField] bool mHasStart;
	[SerializeField] Vector3 mStartPos;
	[SerializeField] Vector4 mStartClip;
	bool mPressed;

	UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// The rest position is taken just before the first move.
	void remember()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
		UIPanel p = panel;
		if (p != null) mStartClip = p.clipRange;
	}

	public void MoveRelative(Vector3 relative)
	{
		remember();
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 c = p.clipRange;
			c.x -= relative.x;
			c.y -= relative.y;
			p.clipRange = c;
		}
	}

	// Moves by an offset given in world space.
	public void MoveAbsolute(Vector3 absolute)
	{
		Transform p = transform.parent;
		MoveRelative(p != null ? p.InverseTransformPoint(absolute) - p.InverseTransformPoint(Vector3.zero) : absolute);
	}

	public void Press(bool pressed) { mPressed = pressed; }

	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
	}

	public void ResetPosition()
	{
		remember();
		transform.localPosition = mStartPos;
		UIPanel p = panel;
		if (p != null) p.clipRange = mStartClip;
	}
}

// Put on the contents' colliders: a press or drag on them drives the draggable panel.
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start() { find(); }

	void find()
	{
		if (draggablePanel != null) return;
		for (Transform t = transform; t != null && draggablePanel == null; t = t.parent)
			draggablePanel = t.GetComponent<UIDraggablePanel>();
	}

	void OnPress(bool pressed)
	{
		find();
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		find();
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}
