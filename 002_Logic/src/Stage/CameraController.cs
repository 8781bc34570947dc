using UnityEngine;

/// <summary>
/// The stage camera: starts at the character and follows it, keeping its own distance in z.
/// </summary>
public class CameraController : MonoBehaviour
{
	// Offset from the character; z is the camera's distance from the stage.
	public Vector3 m_Offset = new Vector3(150.0f, 50.0f, -500.0f);

	// How fast the camera catches up with the character's height (per second).
	public float m_HeightFollowSpeed = 5.0f;

	public static CameraController Instance
	{
		get;
		private set;
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void SetStartPosition()
	{
		MainCharacterController character = CoreStateMgr.Instance.m_CharacterController;
		if (character == null)
			return;

		transform.position = character.transform.position + m_Offset;
	}

	void LateUpdate()
	{
		MainCharacterController character = CoreStateMgr.Instance.m_CharacterController;
		if (character == null)
			return;

		Vector3 target = character.transform.position + m_Offset;
		Vector3 pos = transform.position;
		// x follows at once so the character keeps its place on screen; y eases towards it.
		pos.x = target.x;
		pos.y += (target.y - pos.y) * Mathf.Clamp01(m_HeightFollowSpeed * Time.deltaTime);
		pos.z = target.z;
		transform.position = pos;
	}
}
