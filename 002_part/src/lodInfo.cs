/// <summary>
/// Keeps process-wide rendering-quality settings in static fields. initSettings runs once, on the
/// first Awake of any instance or on init, and records the screen aspect ratio and web-view
/// rectangle before applying platform presets. Afterwards the getters read those values and the
/// setters override them. Until then the flags are false, renderDetail is 3, and the ratio and
/// rectangle are zero.
/// </summary>
public class lodInfo : UnityEngine.MonoBehaviour {

	static bool		glow;
	static bool		grass;
	static bool		iPad;
	static bool		fillRateBound;
	static bool		ramBound;
	
	static float	screenRatio;
	
	static bool		initiated;
	
	static int		renderDetail = 3;
    static private UnityEngine.Rect	webViewSize;
    static float	webViewSizeMult = 1.0f;

    public lodInfo()
    {
    }

    public static void setRenderDetail(int val)
    {
        renderDetail = val;
    }
    public static void setGlow(bool val)
    {
        glow = val;
    }
    public static void setGrass(bool val)
    {
        grass = val;
    }
    public static UnityEngine.Rect getWebViewSize()
    {
        return webViewSize;
    }
    public static int getRenderDetail()
    {
        return renderDetail;
    }
    /// <summary>
    /// Clamps the detail level so it can index an array of the given length: detail 4 with length 3
    /// gives 2, and length 0 gives -1.
    /// </summary>
    public static int getRenderDetail(int length)
    {
        int newRenderDetail = renderDetail;
        if (newRenderDetail >= length)
        {
            newRenderDetail = length - 1;
        }

        return newRenderDetail;
    }
    public static bool isiPad()
    {
        return iPad;
    }
    public static bool isGlow()
    {
        return glow;
    }
    public static bool isGrass()
    {
        return grass;
    }
    public static bool isFillRateBound()
    {
        return fillRateBound;
    }
    public static bool isRamBound()
    {
        return ramBound;
    }
    public static float getScreenRatio()
    {
        return screenRatio;
    }
    private void Awake()
    {
        if (!initiated)
        {
            initSettings();
        }
    }
    public static void init()
    {
        if (!initiated)
        {
            initSettings();
        }
    }
    private static void initSettings()
    {
        UnityEngine.Debug.Log("initSettings Start");
        float width = UnityEngine.Screen.width;
        float height = UnityEngine.Screen.height;
        screenRatio = width / height;
        calculateWebViewSize();
        // Only the OSX editor and Android get presets; other platforms keep the initial values.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
        {
            grass = true;
            glow = true;
            renderDetail = 4;
        }
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            setAndroidSettings();
        }

        initiated = true;
        UnityEngine.Debug.Log("initSettings Start End");

    }
    /// <summary>
    /// Width is the full screen, height is 90% of it and y is offset by 10%. With the multiplier at
    /// 1, a 1280x800 screen gives width 1280, height 720 and y 80.
    /// </summary>
    private static void calculateWebViewSize()
    {
        webViewSize.width = UnityEngine.Mathf.Round((float)UnityEngine.Screen.width / webViewSizeMult);
        webViewSize.height = UnityEngine.Mathf.Round((float)UnityEngine.Screen.height / webViewSizeMult * 0.9f);
        webViewSize.x = 0.0f;
        webViewSize.y = UnityEngine.Mathf.Round((float)UnityEngine.Screen.height / webViewSizeMult * 0.1f);
    }

    private static void setAndroidSettings()
    {
        grass = false;
        glow = false;
        renderDetail = 4;

    }

}
