/*
 * Scrolling foreground pool: Awake makes two inactive instances of each prefab and activates four
 * of them at x = -75, -25, 25 and 75. Update slides active objects left at half the character's x
 * speed. Each object that passes local x -100 is deactivated and returned to the pool, and a
 * random pooled object is placed at x 100. Objects move only between the two lists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ForeGroundLayerManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_prefabs;

	private List<GameObject> m_unusedObjects = new List<GameObject>();
	private List<GameObject> m_activeObjects = new List<GameObject>();
	
	void Awake()
	{
		// Awake draws four objects, so the prefab array needs at least two entries.
		foreach(GameObject prefab in m_prefabs)
		{
			m_unusedObjects.Add(Instantiate(prefab) as GameObject);
			m_unusedObjects[m_unusedObjects.Count - 1].transform.parent = transform;
			m_unusedObjects[m_unusedObjects.Count - 1].SetActiveRecursively(false);
			
			m_unusedObjects.Add(Instantiate(prefab) as GameObject);
			m_unusedObjects[m_unusedObjects.Count - 1].transform.parent = transform;
			m_unusedObjects[m_unusedObjects.Count - 1].SetActiveRecursively(false);
		}
		
		CreateNewObject(-75,-75);
		CreateNewObject(-25,-25);
		CreateNewObject(25,25);
		CreateNewObject(75,75);
	}

	void Update()
	{
		// At a character x speed of 200 the modifier is 100, so objects move 100 units left per
		// second.
		float modifier = CoreStateMgr.Instance.m_CharacterController.rigidbody.velocity.x/2;
		
		// Iteration runs backwards because RemoveObject shifts later indices. The replacement is
		// appended at the end and is not moved this frame.
		for(int i = m_activeObjects.Count - 1; i >= 0; i--)
		{
			m_activeObjects[i].transform.Translate(
				new UnityEngine.Vector3(
					-UnityEngine.Time.deltaTime * modifier, 
					0.0f, 
					0.0f
				)
			);
			
			if(m_activeObjects[i].transform.localPosition.x < -100.0f)
			{
				RemoveObject(i);
				CreateNewObject();
			}
		}
	}
		
	private void SetHeightPosition()
	{	
		float height = GetCharacterJumpHeight();		
		
		// For a jump height of 150, the input is -150, giving (-150 - 50) / 10 = -20. The result
		// is clamped to the range -60 to 0.
		height = CalculateYPosition(-height);
		transform.localPosition = new UnityEngine.Vector3(0, height, 0);
	}
	
	private float GetCharacterJumpHeight()
	{
		UnityEngine.Vector3 pos = CoreStateMgr.Instance.m_CharacterController.transform.position;
		
		UnityEngine.Vector3 spline_pos = CreateLandscapeManager.Instance.GetCurrentSpline().GetNearestPositionWorldSpace(pos);
		
		return pos.y - spline_pos.y;
	}
	
	private float CalculateYPosition(float height)
	{
		float result = (height - 50.0f) / 10.0f;
		if(result > 0.0f)
			result = 0.0f;
		if(result < -60.0f)
			result = -60.0f;
		return result;
	}
	
	private void RemoveObject(int index)
	{
		GameObject obj = m_activeObjects[index];
		m_activeObjects.RemoveAt(index);
		m_unusedObjects.Add(obj);
		obj.SetActiveRecursively(false);
	}
	
	private void CreateNewObject(float from, float to)
	{
		// The integer Range excludes the maximum, so any pooled index can be picked.
		int index = UnityEngine.Random.Range(0, m_unusedObjects.Count);
		GameObject obj = m_unusedObjects[index];
		m_unusedObjects.RemoveAt(index);
		m_activeObjects.Add(obj);
		obj.SetActiveRecursively(true);
		// When from equals to, x is exact. Height -45 and depth 202 are fixed for every object.
		obj.transform.localPosition = new UnityEngine.Vector3(UnityEngine.Random.Range(from, to), -45.0f, 202);
	}
	
	private void CreateNewObject()
	{
		CreateNewObject(100,100);
	}
}
