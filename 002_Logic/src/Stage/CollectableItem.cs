using UnityEngine;

/// <summary>
/// A pickup (note, double note, coin, firefly): the character's touch collects it into the run and
/// it goes away.
/// </summary>
public class CollectableItem : MonoBehaviour
{
	public string m_NameId;
	public AudioClip m_CollectSFX;

	private bool m_collected = false;

	public void OnTriggerEnter(Collider col)
	{
		// Destroy takes effect at the end of the frame, so a second touch before then is ignored.
		if (m_collected)
			return;
		m_collected = true;

		Debug.Log("Collected " + m_NameId);
		StageOperations.CollectItem(ClientInfo.Player.CurrentStage, m_NameId);

		if (m_CollectSFX != null)
			SoundManager.Instance.PlaySFX(m_CollectSFX);

		Destroy(gameObject);
	}
}
