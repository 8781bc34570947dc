/*
 * Shows status feedback for the client: error and info messages go to the toaster controller,
 * while loading requests switch a local spinner and a global loading overlay with enter and leave
 * animations. Every public Show/Hide method packs its request into a DispatchMessage. When
 * IsDispatching is true the message is queued and Update drains the queue in order on a later
 * frame; otherwise Dispatch handles it at once. The global overlay's state is tracked by
 * disabledIris together with the spinner's active flag. A pending delayed deactivation is kept so
 * that a new loading request can cancel it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One status request; the two Stop statuses carry no text, and m_DispatchAsset is set only by
/// ShowInfoAndIcon.
/// </summary>
public class DispatchMessage {
    public enum Status {
        Error,
        Info,
        GlobalLoading,
        LocalLoading,
        StopGlobalLoading,
        StopLocalLoading,
        InfoAndIcon
    }

    public String m_DispatchMessage;
    public String m_DispatchAsset;
    public Status m_DispatchStatus;
}

public class AsynchStatusController : MonoBehaviour {
    /// <summary>
    /// When true, Show/Hide calls are queued instead of dispatched immediately; queued messages
    /// wait until Update sees this flag true again.
    /// </summary>
    public bool IsDispatching;
    public GameObject m_LocalLoadingSpinner;
    public GameObject m_GlobalLoadingSpinner;
    public UILabel m_LocalLoadingText;
    public UILabel m_GlobalLoadingText;
    public Animation m_Animations;

    /// <summary>
    /// First in, first out, so deferred messages reach Dispatch in the order they were requested; a
    /// show followed by a hide still ends hidden.
    /// </summary>
    private Queue<DispatchMessage> m_DispatchMessages = new Queue<DispatchMessage>();
    /// <summary>
    /// True while the global overlay is hidden or playing its leave animation; it starts true so
    /// the first global-loading request plays the enter animation.
    /// </summary>
    private bool disabledIris = true;
    /// <summary>
    /// Handle of the running DelayedDeactivate, kept so a new global-loading request can stop it
    /// before the overlay is switched off underneath it.
    /// </summary>
    private Coroutine m_DelayedDeactivate;

    /// <summary>
    /// Read by CoreStateMgr.StartStage as the wait after showing the global overlay.
    /// </summary>
    public float IrisDelayTime = 1f;

	public void Update() {
        // Drains the whole queue within one Update call, so a burst of requests is applied in
        // order before the frame renders.
        if (IsDispatching && m_DispatchMessages.Count != 0) {
            while (m_DispatchMessages.Count > 0) {
                Dispatch(m_DispatchMessages.Dequeue());
            }
        }
	}

	public IEnumerator Start() {
        Debug.Log ("Start AsyncStatusController started");
        // Unity's object truth check also treats a destroyed instance as absent; the loop yields
        // at the end of each frame until the state manager has registered itself.
        while (!CoreStateMgr.Instance) {
            Debug.Log ("Start AsyncStatusController WaitForEndOfFrame");
            yield return new WaitForEndOfFrame();
        }

        foreach (ContainerControl ContainerController in GetComponentsInChildren<ContainerControl>()) {
            // Sizes each container to the GUI camera's screen width and height, then forces layout
            // and offset immediately instead of waiting for the container's own LateUpdate.
            ContainerController.m_Size = new Vector3(CoreStateMgr.Instance.m_GUICamera.GetScreenWidth(), CoreStateMgr.Instance.m_GUICamera.GetScreenHeight());
            ContainerController.m_RenderCamera = CoreStateMgr.Instance.m_GUICamera;
            ContainerController.LateUpdate();
            ContainerController.UpdateOffset();
        }

        ContainerControl self = this.GetComponent<ContainerControl>();

        if (self != null) {
            self.m_Size = new Vector3(CoreStateMgr.Instance.m_GUICamera.GetScreenWidth(), CoreStateMgr.Instance.m_GUICamera.GetScreenHeight());
        }
    }

    public void ShowInfoAndIcon(string message, string icon) {
        Debug.Log(message);

        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.InfoAndIcon;
        messageInfo.m_DispatchMessage = message;
        messageInfo.m_DispatchAsset = icon;

        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    public void ShowInfo(String message) {
        Debug.Log(message);

        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.Info;
        messageInfo.m_DispatchMessage = message;
    
        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    public void ShowError(String message) {
        Debug.LogError(message);

        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.Error;
        messageInfo.m_DispatchMessage = message;

        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    public void ShowGlobalLoading(string message) {
        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.GlobalLoading;
        messageInfo.m_DispatchMessage = message;

        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    public void ShowLocalLoading(string message) {
        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.LocalLoading;
        messageInfo.m_DispatchMessage = message;

        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    public void HideLocalLoading() {
        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.StopLocalLoading;

        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    public void HideGlobalLoading() {
        var messageInfo = new DispatchMessage();
        messageInfo.m_DispatchStatus = DispatchMessage.Status.StopGlobalLoading;

        if (IsDispatching) {
            m_DispatchMessages.Enqueue(messageInfo);
        } else {
            Dispatch(messageInfo);
        }
    }

    private void Dispatch(DispatchMessage message) {
		switch(message.m_DispatchStatus)
		{
		case DispatchMessage.Status.Error:
                    // The toaster is skipped when the UI manager or its toaster is not present, so
                    // such errors reach only the log above.
                    if (CoreUIMgr.Instance != null && CoreUIMgr.Instance.m_ToasterController != null) {
                        // Error text gets the "[FF0000]" prefix; info text is passed unchanged.
                        CoreUIMgr.Instance.m_ToasterController.ShowToaster("[FF0000]" + message.m_DispatchMessage);
                    }
			break;
		case DispatchMessage.Status.Info:
                    if (CoreUIMgr.Instance != null && CoreUIMgr.Instance.m_ToasterController != null) {
                        CoreUIMgr.Instance.m_ToasterController.ShowToaster(message.m_DispatchMessage);
                    }
			break;
        case DispatchMessage.Status.InfoAndIcon:
                    if (CoreUIMgr.Instance != null && CoreUIMgr.Instance.m_ToasterController != null) {
                        CoreUIMgr.Instance.m_ToasterController.ShowToaster(message.m_DispatchMessage);
                    }
			break;
		case DispatchMessage.Status.GlobalLoading:
		    // The enter animation plays only when the overlay is hidden or leaving (its pending
		    // deactivation is then cancelled), so repeated global-loading calls just update the text
		    // and do not restart the iris.
		    if (!m_GlobalLoadingSpinner.active || disabledIris)
		    {
                if (m_DelayedDeactivate != null) StopCoroutine(m_DelayedDeactivate);
                m_Animations.Play("LoadingScreen_Enter");
                disabledIris = false;
            }
			
			// Activation and text update happen on every global-loading request, so a second call
			// only replaces the text.
			m_GlobalLoadingSpinner.SetActiveRecursively(true);
			m_GlobalLoadingText.text = message.m_DispatchMessage;
			break;
		case DispatchMessage.Status.LocalLoading:
			m_LocalLoadingSpinner.SetActiveRecursively(true);
			m_LocalLoadingText.text = message.m_DispatchMessage;
			break;
		case DispatchMessage.Status.StopGlobalLoading:
            // Only a visible overlay that is not already leaving gets the leave animation; in any
            // other case it is switched off at once.
            if (m_GlobalLoadingSpinner.active && !disabledIris)
            {
                m_Animations.Play("LoadingScreen_Leave");
                disabledIris = true;
                // Deactivation is delayed by the leave clip's length, so the animation plays to
                // its end on a still-active object.
                m_DelayedDeactivate = StartCoroutine(DelayedDeactivate(m_GlobalLoadingSpinner, m_Animations["LoadingScreen_Leave"].length));
            } else {
                m_GlobalLoadingSpinner.SetActiveRecursively(false);
            }
			break;
		case DispatchMessage.Status.StopLocalLoading:
			m_LocalLoadingSpinner.SetActiveRecursively(false);
			break;
		}
	}

	/// <summary>
	/// Waits the given number of seconds, then deactivates the object and its children; a
	/// global-loading request stops it early through StopCoroutine.
	/// </summary>
	public IEnumerator DelayedDeactivate(GameObject o, float delay)
	{
	    yield return new WaitForSeconds(delay);
        o.SetActiveRecursively(false);
	}
}
