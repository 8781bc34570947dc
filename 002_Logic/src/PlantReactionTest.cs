using UnityEngine;

public class PlantReactionTest : MonoBehaviour {

	public SmoothMoves.BoneAnimation [] plants;

	public SmoothMoves.BoneAnimation curlyFarn;

	public GameObject curlyFarnPre;

	public Transform curlyfarnanchor;

	// Use this for initialization
	void Start () 
	{
		// Spawn the plant
		GameObject go = GameObject.Instantiate(curlyFarnPre, curlyfarnanchor.position, Quaternion.identity) as GameObject;
		// Overrides any curlyFarn set in the inspector with the spawned instance's animation.
		curlyFarn = go.GetComponentInChildren<SmoothMoves.BoneAnimation>();

		// Play idle on all plants
		foreach(var a in plants)
		{
			a.Play("Idle");
		}
		curlyFarn.Play("Idle");
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Return))
		{
			foreach(var a in plants)
			{
				a.Play("React");
				// After React, blends back to Idle over 0.25 seconds.
				a.CrossFadeQueued("Idle", 0.25f);
			}

			curlyFarn.Play("React");
			curlyFarn.PlayQueued("Idle_Stretched");
			
			// Forces Idle 1.5 seconds later, cutting short the queued Idle_Stretched; each press
			// schedules another reset.
			Invoke("ResetFarn", 1.5f);
		}
	
	}

	private void ResetFarn()
	{
		curlyFarn.Play("Idle");
	}
}
