/*
 * Writes light direction, light color times intensity and the ambient color into global shader
 * properties every frame, in edit mode as well as play mode. Until an object tagged "mainLight" is
 * found it only searches. After that it writes the first light as _LightVec/_LightColor and each
 * tagged light under numbered names.
 */
using UnityEngine;
[ExecuteInEditMode]
public class EditorShaderGlobals : MonoBehaviour {
	private GameObject lightSource;
	private GameObject[] lightSources;
	void Update () {
		if (lightSource != null) {
			Shader.SetGlobalVector ("_LightVec", lightSource.transform.forward);
			Shader.SetGlobalColor ("_LightColor", lightSource.light.color * lightSource.light.intensity);
			Shader.SetGlobalColor ("_AmbientColor", RenderSettings.ambientLight);

			for (int i = 0; i < lightSources.Length; i++) {
					// Numbering starts at 1. The light behind the unnumbered pair also carries the
					// tag, so it appears among the numbered entries too.
					Shader.SetGlobalVector ("_LightVec" + (i + 1).ToString (), lightSources [i].transform.forward);
					Shader.SetGlobalVector ("_LightColor" + (i + 1).ToString (), lightSources [i].light.color * lightSources [i].light.intensity);
			}
		} else {
			lightSource = GameObject.FindGameObjectWithTag ("mainLight");
			lightSources = GameObject.FindGameObjectsWithTag ("mainLight");
		}
	}
}
