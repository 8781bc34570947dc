/*
 * Starts or stops every particle system in the serialized array together, in array order.
 */
using UnityEngine;

public class CombineParticleSystems : MonoBehaviour {
	
	[SerializeField] private ParticleSystem[] m_systems;
	
	public void Play(){
		foreach(ParticleSystem ps in m_systems){
			ps.Play();
		}
	}
	
	public void Stop(){
		foreach(ParticleSystem ps in m_systems){
			ps.Stop();
		}
	}
}
