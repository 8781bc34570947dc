using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the landscape's objects from its list of prefabs, by prefab name, and destroys those the
/// character has left behind.
/// </summary>
public class ItemDestroyManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_Prefabs;

	// An object this far left of the character is destroyed.
	[SerializeField]
	private float m_RemoveDistance = 1000.0f;

	private Dictionary<string, GameObject> m_prefabsByName = new Dictionary<string, GameObject>();
	private List<GameObject> m_placedObjects = new List<GameObject>();

	public static ItemDestroyManager Instance
	{
		get;
		private set;
	}

	void Awake()
	{
		Instance = this;

		foreach (GameObject prefab in m_Prefabs)
		{
			m_prefabsByName[prefab.name] = prefab;
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public GameObject AddObject(Vector3 position, string prefabName)
	{
		GameObject prefab;
		if (!m_prefabsByName.TryGetValue(prefabName, out prefab))
		{
			Debug.LogError("ItemDestroyManager: no prefab named " + prefabName);
			return null;
		}

		GameObject obj = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		obj.name = prefabName;
		obj.transform.parent = transform;
		m_placedObjects.Add(obj);
		return obj;
	}

	void Update()
	{
		MainCharacterController character = CoreStateMgr.Instance.m_CharacterController;
		if (character == null)
			return;

		float limit = character.transform.position.x - m_RemoveDistance;

		// Backwards, because entries are removed while walking the list.
		for (int i = m_placedObjects.Count - 1; i >= 0; i--)
		{
			GameObject obj = m_placedObjects[i];
			// An object that went away by itself (a collected item) only leaves the list.
			if (obj == null)
			{
				m_placedObjects.RemoveAt(i);
			}
			else if (obj.transform.position.x < limit)
			{
				m_placedObjects.RemoveAt(i);
				Destroy(obj);
			}
		}
	}
}
