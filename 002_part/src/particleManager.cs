/*
 * Scales particle emission to the device's detail level on Start. lodInfo picks an index into
 * multParticleCountByDevice, and that multiplier is applied, rounded, to the legacy emitter's min
 * and max emission and to the ParticleSystem's emission rate. An empty array leaves emission
 * unchanged.
 */
using UnityEngine;

public class particleManager : MonoBehaviour{
	
	public ParticleEmitter pEmitter;
	public ParticleSystem pSystemEmitter;
	public float [] multParticleCountByDevice;
	
	// Use this for initialization
	void Start (){

		lodInfo.init();
		
		// When not assigned in the inspector, both emitters fall back to components on this
		// object.
		if (pEmitter == null){
			pEmitter = particleEmitter;
		}
		if (pSystemEmitter == null){
			pSystemEmitter = GetComponent<ParticleSystem>();
		}
		
		if (multParticleCountByDevice.Length > 0){
			if (pEmitter){
				int lodLevel = lodInfo.getRenderDetail(multParticleCountByDevice.Length);
				// With a multiplier of 0.5, a maxEmission of 30 becomes 15.
				pEmitter.minEmission = Mathf.Round(pEmitter.minEmission * (multParticleCountByDevice[lodLevel]));
				pEmitter.maxEmission = Mathf.Round(pEmitter.maxEmission * (multParticleCountByDevice[lodLevel]));
			}
			if (pSystemEmitter){
				int lodLevel = lodInfo.getRenderDetail(multParticleCountByDevice.Length);
				pSystemEmitter.emissionRate = Mathf.Round(pSystemEmitter.emissionRate * (multParticleCountByDevice[lodLevel]));
			}
		}
		
	}
}
