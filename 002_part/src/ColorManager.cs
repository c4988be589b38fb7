/*
 * Tints either a renderer's material or an NGUI-style UIWidget by mapping an input from 0 to 1
 * onto a list of colors. init builds evenly spaced thresholds in valueList and picks the target,
 * so it must run, through initOnStart or a direct call, before fadeByValue. fadeByValue finds the
 * color segment the input falls in and lerps inside it. setColor writes only the material and
 * ignores widgets.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour{

	
	public bool initOnStart;
	public GameObject objectToFade;
	public Color [] color;
	public bool useSharedMaterial = false;
	
	private float[] valueList;
	
	private Material materialToFade;
	private UIWidget widgetToFade;
	
	void Start (){	
		if (initOnStart){
			init();
		}
	}
	
	public void init(){
		valueList = new float[color.Length];
		
		if (color.Length < 2){
			Debug.LogError("ColorController needs two colors minimum!!");
		}
		
		// Spacing is 1/(n-1) for n colors, and entry k holds (k+1) times that. With 3 colors this
		// gives 0.5, 1.0, 1.5.
		valueList[0] = 1f/(color.Length-1);
		for (int i=0; i<color.Length-1; i++){
			valueList[i+1] = valueList[i] + valueList[0];	
		}
		
		if (objectToFade == null){
			objectToFade = gameObject;
		}
		// The renderer is checked first, so the widget is used only when the object has no
		// renderer.
		if (objectToFade.renderer != null){
			if (useSharedMaterial){
				materialToFade = objectToFade.renderer.sharedMaterial;
			}else{
				materialToFade = objectToFade.renderer.material;
			}
		}else{
			widgetToFade = objectToFade.GetComponent<UIWidget>();	
		}
	}
	
	public void setColor(Color color){
		if (materialToFade != null){
			materialToFade.color = color;	
		}
	}
	
	public void fadeByValue(float inputValue){
		int x = 0;
		
		inputValue = Mathf.Clamp(inputValue, 0f, 1f);
		
		if (color.Length >= 2){
			if (color.Length == 2){
				lerpColor(color[0], color[1], inputValue);
			}else if (color.Length > 2){
				// x counts the thresholds the input exceeds. With 3 colors and input 0.75, 0.5 is
				// passed and 1.0 is not, so x is 1.
				for(int i=0;i<color.Length; i++){
					if (inputValue > valueList[i]){
						x += 1;
					}else{
						break;	
					}
				}
				x = Mathf.Clamp(x, 0, color.Length);
				float fadeValue;
				if (x == 0){
					fadeValue = inputValue / valueList[x];

				}else{
					// This assumes equal spacing. For input 0.75 it gives 0.75/0.5 - 1 = 0.5,
					// halfway from color[1] to color[2]. For input 0.25, x is 0 and the branch
					// above gives 0.25/0.5 = 0.5 between color[0] and color[1].
					fadeValue = inputValue / (valueList[x] - valueList[x-1]) - x;
				}
				lerpColor(color[x], color[x+1], fadeValue);
			}
		}
	}
	
	private void lerpColor(Color colorA, Color colorB, float fadeValue){
		if (materialToFade != null){
			materialToFade.color = Color.Lerp(colorA, colorB, fadeValue);
		}else if (widgetToFade != null){
			widgetToFade.color = Color.Lerp(colorA, colorB, fadeValue);
		}
	}
	
}
