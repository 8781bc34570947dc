/*
 * Restarts one of four combined particle systems, chosen by fixed index 0 to 3; stopping before
 * playing restarts an effect that is already running.
 */
using UnityEngine;

public class TrailParticleController : MonoBehaviour
{
	[SerializeField]
	private CombineParticleSystems[] m_systems;

	public void PlayGrass()
	{
		this.m_systems[0].Stop();
		this.m_systems[0].Play();
	}

	public void PlayMushroom()
	{
		this.m_systems[1].Stop();
		this.m_systems[1].Play();
	}

	public void PlayConePlant()
	{
		this.m_systems[2].Stop();
		this.m_systems[2].Play();
	}

	public void PlayBerryBush()
	{
		this.m_systems[3].Stop();
		this.m_systems[3].Play();
	}
}
