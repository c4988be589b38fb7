/*
 * Fades a group of NGUI widgets' alpha in or out over duration seconds. Update drives the fade
 * while fadeDirection is nonzero, and BoxColliders on the widgets' parents are enabled or disabled
 * to match visibility. Setup runs in Awake or Start depending on onAwake; it collects the widgets,
 * can hide them at once, and can start a fade-in. Widgets listed in exclude keep their alpha and
 * colliders.
 */
using UnityEngine;

public class widgetFade : MonoBehaviour {
	public bool hidden = false;
	public bool fadeInOnStart = false;
	public float duration;
	public UIWidget[] widgets;
	public UIWidget[] exclude;
	
	private float alphaFade;
	private int fadeDirection = 0;
	private bool destroyAfterFade = false;

    /// <summary>
    /// Chooses whether setup runs in Awake or in Start; it runs in exactly one of them.
    /// </summary>
    public bool onAwake;
	
	void Awake()
	{
        if (this.onAwake)
        {
            alphaFade = 1.0f;
            fadeDirection = 0;
            getWidgets();

            //If not hidden - show the whole stuff
            if (fadeInOnStart)
                fadeDirection = 1;
        }
	}

    void Start()
    {
        if (!this.onAwake)
        {
            alphaFade = 1.0f;
            fadeDirection = 0;
            getWidgets();

            //If not hidden - show the whole stuff
            if (fadeInOnStart)
                fadeDirection = 1;
        }
    }
	
	void hide()
	{
		alphaFade = 0f;
        foreach (UIWidget widget in widgets)
		{
			if(System.Array.IndexOf(exclude,widget)==-1)
			{
				widget.color = new Color(widget.color.r,widget.color.g,widget.color.b,alphaFade);
			}
		}
		
		setCollider(false);
	}
	
	void Update()
	{
		//fade only if called
		if(fadeDirection != 0) fading();
	}

	private void setCollider(bool active)
	{
		
		//Set collider to target's parent
		foreach (UIWidget widget in widgets)
		{
			if(widget != null && System.Array.IndexOf(exclude,widget)==-1)
			{
                if (widget.transform.parent != null)
                {
                    // Colliders are looked up on the widget's parent, not on the widget itself.
                    BoxCollider collider = ((BoxCollider)widget.transform.parent.GetComponent(typeof(BoxCollider)));
					
                    if (collider)
                    {
                        collider.enabled = active;
                    }
                }
			}
		}
	}
	
	private void fading() 
	{
		//calculate fade
		if(duration != 0)
		{
			// With a duration of 2, the alpha changes by half per second; a duration of zero jumps
			// straight to the end of the fade, clamped below.
			alphaFade += (Time.deltaTime * fadeDirection) * (1/duration);
		}
		else
		{
			alphaFade = fadeDirection;
		}
		
		//if exceed one stop
		if(alphaFade >= 1)
		{
			// Reaching full alpha ends the fade, marks the group shown and re-enables colliders.
			fadeDirection = 0;
			alphaFade = 1;
			hidden = false;
			setCollider(true);
		}
		
		//if under zero stop
		if(alphaFade <= 0)
		{
			fadeDirection = 0;
			alphaFade = 0;
			hidden = true;
			setCollider(false);
			// Only a fade that ends at zero after fOutAndDestroy removes the GameObject.
			if(destroyAfterFade)Destroy(gameObject);
		}
		
		//set color value
        foreach (UIWidget widget in widgets)
		{
			if(widget != null && System.Array.IndexOf(exclude,widget)==-1)
			{
            widget.color = new Color(widget.color.r,widget.color.g,widget.color.b,alphaFade);
			}
		}
	}
	
	//Establish
	public void fOut()
	{
		fadeDirection = -1;
	}
	
	public void fOutAndDestroy()
	{
		destroyAfterFade = true;
		fadeDirection = -1;
	}
	
	public void fIn()
	{
		// Only sets the direction; Update then advances the alpha from its current value each
		// frame.
		fadeDirection = 1;
	}
	
	public void setAlpha(float alpha)
	{
		fadeDirection = 0;
		alphaFade = alpha;
		foreach (UIWidget widget in widgets)
		{
			if(System.Array.IndexOf(exclude,widget)==-1)
			{
				widget.color = new Color(widget.color.r,widget.color.g,widget.color.b,alphaFade);
			}
		}
		
		// Any alpha other than exactly 1, such as 0.99, counts as hidden and disables colliders.
		if(alpha == 1)
		{
			setCollider(true);
			hidden = false;
		}
		else
		{
			setCollider(false);
			hidden = true;
		}
	}
	
	public void getWidgets()
	{
		// A widget on this GameObject itself takes priority; only without one are all child
		// widgets collected.
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		if(widget == null)
		{
			widgets = gameObject.GetComponentsInChildren<UIWidget>();
		}
		else
		{
            widgets = new UIWidget[1];
            widgets[0] = widget;
		}
		
		if(hidden) hide();
	}
}
