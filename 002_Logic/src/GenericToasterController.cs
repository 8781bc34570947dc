/*
 * Shows two overlays: a modal pop-up with confirm and decline buttons, and a queue of toasts shown
 * one at a time. The head of the queue is the toast on screen. Each toast is dequeued by a timed
 * CloseCurrentToaster call, which then shows the next toast or plays the end clip and hides the
 * toaster. Confirming the pop-up opens the IAP menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MeldeTroLib.Text;

public class GenericToasterController : MonoBehaviour
{
	public UILabel					m_ToasterText;
	public UILabel					m_PopUpText;
	public Animation 				m_ToasterAnimation;
	public Animation				m_PopUpAnimation;
	public UIInputTrigger			m_Check;
	public UIInputTrigger			m_Decline;
	public UIInputTrigger			m_BlockBackgroundInputCollider;
	public float					m_DurationOfDisplayInSeconds = 2.0f;
	
	private string					currentInfo;
	/// <summary>
	/// The head is the toast on screen; the others wait behind it.
	/// </summary>
	private Queue<string>			m_InfosToShow = new Queue<string>();

	public void Awake()
	{
		transform.parent = CoreStateMgr.Instance.transform;
		
		m_Check.Clicked -= Check_Clicked;
		m_Check.Clicked += Check_Clicked;
		
		m_Decline.Clicked -= Decline_Clicked;
		m_Decline.Clicked += Decline_Clicked;
		
		m_BlockBackgroundInputCollider.Clicked -= Outside_Click;
		m_BlockBackgroundInputCollider.Clicked += Outside_Click;
	}
	 
	private void Check_Clicked()
	{
		StartCoroutine(FadeOutPopUp());
		// With no Menu_IAP object in the scene, the core state manager goes to it via GoToMenu;
		// otherwise the UI manager just enters that state.
		if (GameObject.Find("Menu_IAP")==null) 
		{
			CoreStateMgr.Instance.GoToMenu("Menu_IAP");
		} 
		else {
			CoreUIMgr.Instance.EnterState("Menu_IAP");
		}
	}
		
	private void Decline_Clicked()
	{
		StartCoroutine(FadeOutPopUp());
	}
	
	private void Outside_Click()
	{
		StartCoroutine(FadeOutPopUp());
	}
	
	protected IEnumerator FadeInPopUp()
	{
		m_PopUpAnimation.Play("Menu_Popup");
		yield return new WaitForSeconds(m_PopUpAnimation["Menu_Popup"].length);
	}

	protected IEnumerator FadeOutPopUp()
	{
		m_PopUpAnimation.Play("Menu_PopOut");
        yield return new WaitForSeconds(m_PopUpAnimation["Menu_PopOut"].length);
		// Deactivated once the out clip ends; ShowPopUp turns it back on.
		m_PopUpAnimation.gameObject.SetActiveRecursively(false);
	}
	
	protected IEnumerator FadeInToaster()
	{
		m_ToasterAnimation.Play("Toaster_TaskCompleted");
		yield return new WaitForSeconds(m_ToasterAnimation["Toaster_TaskCompleted"].length);
	}

	protected IEnumerator FadeOutToaster()
	{
		if(m_InfosToShow.Count > 0) {
			ShowNextToaster();
		} else {
			m_ToasterAnimation.Play("Toaster_TaskCompleted_End");
			yield return new WaitForSeconds(m_ToasterAnimation["Toaster_TaskCompleted_End"].length);
			// A toast asked for during the end animation keeps the toaster shown.
			if(m_InfosToShow.Count == 0) {
				m_ToasterAnimation.gameObject.SetActiveRecursively(false);	
			}
		}
	}
	
	public void ShowPopUp(string message, bool enabled)
	{
		m_PopUpAnimation.gameObject.SetActiveRecursively(true);
		m_PopUpText.text = message;
		
		// A disabled pop-up hides the confirm button; an enabled one shows it again.
		m_Check.gameObject.SetActiveRecursively(enabled);
		
		StartCoroutine(FadeInPopUp());
	}
	
	public void ShowToaster(string message)
	{
		m_ToasterAnimation.gameObject.SetActiveRecursively(true);
		
		m_InfosToShow.Enqueue(message);
		// Only the first message starts the display chain; later ones are shown by FadeOutToaster
		// after the current one closes, so three messages at once show in order, each for
		// m_DurationOfDisplayInSeconds.
		if(m_InfosToShow.Count == 1) {
			ShowNextToaster();	
		}
	}
	
	private void ShowNextToaster() {
		currentInfo = m_InfosToShow.Peek();
		m_ToasterText.text = currentInfo;
		StartCoroutine(FadeInToaster());
		// Invoke finds CloseCurrentToaster by its name, so renaming that method stops toasts from
		// closing.
		Invoke("CloseCurrentToaster", m_DurationOfDisplayInSeconds);
	}
	
	public void CloseCurrentToaster() {
		m_InfosToShow.Dequeue();
		StartCoroutine(FadeOutToaster());
	}
	
	private void OnDestroy()
	{
		m_Check.Clicked -= Check_Clicked;
		m_Decline.Clicked -= Decline_Clicked;
		m_BlockBackgroundInputCollider.Clicked -= Outside_Click;
	}
}
