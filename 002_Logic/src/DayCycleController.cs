/*
 * Blends a sky material and fill materials between color pairs by the current stage's day-part
 * percent on each unpaused frame. On pause it records the animation time once, and on resume it
 * restores that time, samples it and plays again.
 */
using UnityEngine;

public class DayCycleController : MonoBehaviour
{
	public Color[] m_FillColor;
	public Color[] m_SkyColor;
	public float[] m_ChangeTime;

	public Material m_SkyMat;
	public Material[] m_Mats;
	
	private int m_currentIndex;
	[HideInInspector] public RageSpline[] m_splines;
	private bool  m_wasPaused  = false;
	private float pausedFrameTime = -1f;

	void Start()
	{
		SetColor();
	}	
	
	void Update()
    {
		if( CoreStateMgr.Instance.m_IsPaused )
		{
			if( !m_wasPaused )
			{
				// Recorded only on the first paused frame, so later paused frames keep it.
				pausedFrameTime = gameObject.animation[gameObject.animation.clip.name].time;
				m_wasPaused = true;
			}
			
			return;
		}
		else
		{
			if( m_wasPaused )
			{
				m_wasPaused = false;			
				
				gameObject.animation[gameObject.animation.clip.name].time = pausedFrameTime;
				gameObject.animation[gameObject.animation.clip.name].enabled = true;
				gameObject.animation.Sample();
				gameObject.animation.Play();				
			}
		}
		
		SetColor();
    }
	
	private void SetColor()
	{
		SetCurrentIndex();
		float initialTime = 0f;
		if( m_currentIndex > 0 )
		{
			initialTime = m_ChangeTime[m_currentIndex-1];
		}
		// With change times {0.3, 0.6} and percent 0.45, index 1 gives (0.45 - 0.3) / 0.3 = 0.5;
		// colors are read at index and index+1.
		float percent = ( ClientInfo.Player.CurrentStage.DayPartPercent - initialTime )/ ( m_ChangeTime[m_currentIndex]-initialTime );
		
		m_SkyMat.SetColor( "_Color", Color.Lerp( m_SkyColor[m_currentIndex], m_SkyColor[m_currentIndex+1], percent ));

		foreach( Material mat in m_Mats )
		{
			mat.SetColor( "_Color", Color.Lerp( m_FillColor[m_currentIndex], m_FillColor[m_currentIndex+1], percent ));
		}
	}
	
	private void SetCurrentIndex()
	{
		m_currentIndex = 0;
		
		float percent = ClientInfo.Player.CurrentStage.DayPartPercent;
		
		// Stops at the first change time at or above the percent; otherwise the last index
		// remains.
		for( int index = 0; index < m_ChangeTime.Length; index++ )
		{
			m_currentIndex = index;
			if( m_ChangeTime[index] >= percent )
			{
				break;
			}
		}
	}
}
