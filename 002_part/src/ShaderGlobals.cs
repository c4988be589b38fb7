/*
 * Sets light shader globals once, on Awake. It finds objects tagged "mainLight" and writes the
 * first one's direction, its color times intensity and the ambient light, plus numbered
 * _LightVecN/_LightColorN for each tagged light. Later changes to the lights do not reach shaders
 * through this script.
 */
using UnityEngine;

public class ShaderGlobals : MonoBehaviour {
void Awake()
	{
		GameObject lightSource = GameObject.FindGameObjectWithTag("mainLight");
			GameObject[] lightSources = GameObject.FindGameObjectsWithTag("mainLight");
		if (lightSource != null)
		{
			Shader.SetGlobalVector( "_LightVec",lightSource.transform.forward );
			Shader.SetGlobalColor( "_LightColor",lightSource.light.color * lightSource.light.intensity );
			Shader.SetGlobalColor( "_AmbientColor",RenderSettings.ambientLight );
				if (lightSources != null)
				{
					for(int i=0; i<lightSources.Length; i++){
						Shader.SetGlobalVector( "_LightVec"+(i+1),lightSources[i].transform.forward );
						Shader.SetGlobalVector( "_LightColor"+(i+1),lightSources[i].light.color * lightSources[i].light.intensity );
					}
				}

		}
	}
}
