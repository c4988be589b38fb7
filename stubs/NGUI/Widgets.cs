// Stand-in for the NGUI UI toolkit: widgets (UIWidget, UILabel, UISprite and its sliced/filled
// kinds, UITexture) that hold the values the scripts give them; nothing is drawn.
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Material mMat;
	protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; mChanged = true; } }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; mChanged = true; } }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { if (mPivot != value) { mPivot = value; mChanged = true; } }
	}

	// True after a change until something clears it (the toolkit redraws such widgets).
	public bool hasChanged
	{
		get { return mChanged; }
		set { mChanged = value; }
	}

	public void MarkAsChanged() { mChanged = true; }

	public virtual Material material
	{
		get { return mMat; }
		set { if (mMat != value) { mMat = value; mChanged = true; } }
	}

	public virtual Texture mainTexture
	{
		get { Material m = material; return m != null ? m.mainTexture : null; }
		set { Material m = material; if (m != null) { m.mainTexture = value; mChanged = true; } }
	}

	/// <summary>
	/// Start only forwards to OnStart here. NGUI's widget also finds its panel at this point, ready
	/// to draw, and this stub leaves that out.
	/// </summary>
	void Start() { OnStart(); }

	protected virtual void OnStart() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] protected string mText = "";
	[SerializeField] protected UIFont mFont;
	[SerializeField] protected Effect mEffectStyle = Effect.None;
	[SerializeField] protected Color mEffectColor = Color.black;
	[SerializeField] protected Vector2 mEffectDistance = Vector2.one;
	public bool supportEncoding = true;

	public virtual string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText != value) { mText = value; hasChanged = true; }
		}
	}

	public UIFont font
	{
		get { return mFont; }
		set { if (mFont != value) { mFont = value; hasChanged = true; } }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; hasChanged = true; } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { if (mEffectColor != value) { mEffectColor = value; hasChanged = true; } }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { if (mEffectDistance != value) { mEffectDistance = value; hasChanged = true; } }
	}

	public override Material material
	{
		get { return mFont != null ? mFont.material : mMat; }
		set { base.material = value; }
	}

	// Size of the printed text in font-size units: each character counts half a unit wide,
	// each line one unit high. Colour codes such as [ff0000] and [-] take no room.
	public Vector2 relativeSize
	{
		get
		{
			string s = text ?? "";
			if (supportEncoding) s = stripCodes(s);
			int lines = 0, widest = 0;
			foreach (string line in s.Split('\n'))
			{
				lines++;
				widest = Mathf.Max(widest, line.Length);
			}
			// NGUI measures the text with the font; this stub counts characters only. For example,
			// "[ff0000]Hi[-]\nabc" gives (1.5, 2) and an empty text gives (0, 1).
			return new Vector2(widest * 0.5f, Mathf.Max(1, lines));
		}
	}

	static string stripCodes(string s)
	{
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '[')
			{
				if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < s.Length && s[i + 7] == ']' && isHex(s, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool isHex(string s, int from, int count)
	{
		for (int i = from; i < from + count; i++)
			if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}

public class UISprite : UIWidget
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; hasChanged = true; } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; hasChanged = true; } }
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; }
		set { base.material = value; }
	}
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	[SerializeField] protected float mFillAmount = 1f;

	// Shown part of the sprite, 0..1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; hasChanged = true; } }
	}
}

public class UITexture : UIWidget
{
	// Made on first use when the widget was given none, so mainTexture can always be set.
	public override Material material
	{
		get
		{
			if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
			return mMat;
		}
		set { base.material = value; }
	}

	protected override void OnStart() { }
}
