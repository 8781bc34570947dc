/*
 * Shows the player's coin count with culture-based group separators, refreshed only when DoUpdate
 * is called; an optional shop trigger, when assigned, opens the IAP menu.
 */
using UnityEngine;
using MeldeTroLib.Text;

public class HoppyCoinDisplay : MonoBehaviour {

#region serialized
	[SerializeField] private UILabel m_labelCoins;
	[SerializeField] private UIInputTrigger m_shopTrigger;
#endregion

	private void Awake() {
		if (m_shopTrigger != null) {
			m_shopTrigger.Clicked -= shopTrigger_Clicked;
			m_shopTrigger.Clicked += shopTrigger_Clicked;
		}
	}
	
	public void DoUpdate() {
		m_labelCoins.text = ClientInfo.Player.BaseData.Coins.ToString("N0", ClientInfo.CurrentCulture);
	}


	private void shopTrigger_Clicked() {
		CoreUIMgr.Instance.EnterState("Menu_IAP");
	}

	private void OnDestroy() {
		if (m_shopTrigger != null) {
			m_shopTrigger.Clicked -= shopTrigger_Clicked;
		}
	}
}
