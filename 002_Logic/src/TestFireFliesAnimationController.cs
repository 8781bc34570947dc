/*
 * Slides the object right at 30 units per second with the camera tracking its x, and lets the Up
 * and Down arrows step a firefly count between 0 and 3. Each count change goes through
 * UpdateFireFlies, which compares it with the previous count to choose a spawn or disappear
 * animation, then plays the animation named by the count itself.
 */
using UnityEngine;

public class TestFireFliesAnimationController : MonoBehaviour {

    public SmoothMoves.BoneAnimation m_FireFlyAnim;
	
	private int cnt;
	
	private float sec;
	
	private bool keyDown;
	
	public Camera cam;
	
	private int oldCount;
	
	/// <summary>
	/// With cnt and oldCount both 0 here, this call plays nothing and hides the firefly object from
	/// the start.
	/// </summary>
	void Awake () {
	    UpdateFireFlies(cnt);	
	}
	
	void Update () {
		
		Vector3 pos = gameObject.transform.position;
		
		pos.x += 30f * Time.deltaTime;
		
		gameObject.transform.position = pos;
		
		Vector3 cm = cam.transform.position;
		
		cm.x = pos.x;
		
		cam.transform.position = cm;				
		
		// After any arrow press, both input and the IsPlaying logging below are skipped until more
		// than one second has accumulated in sec.
		if(keyDown)
		{
			sec += Time.deltaTime;
			if(sec > 1f)
			{
				keyDown = false;	
			}
			
			return;
		}
		
		if(Input.GetKey(KeyCode.DownArrow))
		{
			keyDown = true;
			sec = 0f;
			
			cnt--;
			if(cnt < 0)
				cnt = 0;
			
			UpdateFireFlies(cnt);
		}
		
		if(Input.GetKey(KeyCode.UpArrow))
		{
			keyDown = true;
			sec = 0f;
			
			cnt++;
			if(cnt > 3)
				cnt = 3;
			
			UpdateFireFlies(cnt);
		}
		
		if(m_FireFlyAnim.IsPlaying("Spawn_1"))
		{
			Debug.LogError("isPlaying: Spawn_1 true");	
		}	
		
		if(m_FireFlyAnim.IsPlaying("Spawn_2"))
		{
			Debug.LogError("isPlaying: Spawn_2 true");	
		}	
		
		if(m_FireFlyAnim.IsPlaying("Spawn_3"))
		{
			Debug.LogError("isPlaying: Spawn_3 true");	
		}	
		
		if(m_FireFlyAnim.IsPlaying("Disappear_1"))
		{
			Debug.LogError("isPlaying: Disappear_1 true");	
		}	
		
		
		if(m_FireFlyAnim.IsPlaying("Disappear_2"))
		{
			Debug.LogError("isPlaying: Disappear_2 true");	
		}	
		
		
		if(m_FireFlyAnim.IsPlaying("Disappear_3"))
		{
			Debug.LogError("isPlaying: Disappear_3 true");	
		}			
	}
	
	
	public void UpdateFireFlies(int count)
	{
		Debug.Log("UpdateFireFlies: " + count);

		// A press that leaves the count unchanged still reaches here, for example Up at 3 calls
		// with count equal to oldCount, so Spawn_3 is played again.
		if(count < oldCount)
		{
			Debug.LogError("Blend: Disappear_" + oldCount);
			m_FireFlyAnim.Play("Disappear_" + oldCount);
		}
		else
			if(count > 0)
		{
			Debug.LogError("Blend: Spawn_" + count);
			m_FireFlyAnim.Play("Spawn_" + count);	
		}
	
		// Hidden entirely when the count is 0, unless it has just dropped there and Disappear_1 plays.
		m_FireFlyAnim.gameObject.SetActiveRecursively(count != 0 || oldCount > 0);		

		if(count > 0)
		{
			Debug.LogError("Play: " + count);
			m_FireFlyAnim.Play(count.ToString());
		}
		
		oldCount = count;
	}
}
