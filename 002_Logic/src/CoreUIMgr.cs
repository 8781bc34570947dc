/*
 * Drives the menu and popup UI as a state machine of GUIStateBase controllers registered by name.
 * AddGUIScene registers each loaded menu. Start waits for CoreStateMgr and for Initialized, then
 * StartToMenuAsync enters Menu_Background and then the reload menu. EnterStateAsynch and
 * LeaveStateAsynch route to the menu or popup handlers, which share CurrentGUIState, LastGUIState,
 * IsPopupSafe and PopupQueue. While a transition runs or a popup is shown, IsPopupSafe is false
 * and new popups wait in PopupQueue; the popup on screen stays at the head of that queue until it
 * leaves.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CoreUIMgr : MonoBehaviour
{
	public bool Initialized;

	private UICamera GUICamera;
	private LayerMask GUIMask;

	public Transform SceneryBlocker;
	Dictionary<string, GUIStateBase> States = new Dictionary<string, GUIStateBase>(new FixedStringEqualityComparer());

	public GUIStateBase CurrentGUIState, LastGUIState;

	MainMenuController MainMenu;
	ExtrasMenuController ExtrasMenu;
	HighscoreMenuController HighScoreMenu;
	OptionsMenuController OptionsMenu;
	IAPMenuController IAPMenu;
	TaskMenuController TaskMenu;
	BackgroundMenuController BackgroundMenu;
	HelpMenuController HelpMenu;
	MyHoppeteeMenuController MyHoppeteeMenu;

	public bool enteredHelpViaOptions;
	public bool enteredHelpViaHelp;
	public bool loadFromIntro;
	public bool ForceBuildingUIRefresh = false;

	/// <summary>
	/// False during a menu transition and while a popup is shown; HandleEnterPopup queues popups
	/// instead of showing them while it is false.
	/// </summary>
	bool IsPopupSafe = true;
	string ReloadMenu = "Menu_Main";
	object EnterLock = new object();
	Queue<string> PopupQueue = new Queue<string>();

	[HideInInspector]
	public GenericToasterController m_ToasterController;

	public Dictionary<int, bool> IgnoreDialog = new Dictionary<int, bool>();

	public static CoreUIMgr Instance
	{
		get
		{
			return ClientInfo.CoreUIMgr;
		}
		set
		{
			ClientInfo.CoreUIMgr = value;
		}
	}

	public bool IsPopupQueueEmpty()
	{
		return PopupQueue.Count > 0 ? false : true;
	}

	void Awake()
	{
		Debug.Log("Awake CoreUIMgr started");

		// A second instance only logs an error: it still replaces Instance, and DontDestroyOnLoad
		// keeps its object across scene loads.
		if (Instance != null)
		{
			Debug.LogError("Trying to create second instance of CoreStateMgr");
		}

		Instance = this;
		GameObject.DontDestroyOnLoad(Instance.gameObject);

		Debug.Log("Awake CoreUIMgr ended");
	}


	void Update()
	{
		// Escape does nothing while no state is current (during loading or a stage).
		if (Input.GetKeyUp(KeyCode.Escape) && CurrentGUIState != null)
		{
			CurrentGUIState.SendMessage("BackButton_Clicked");
		}
	}

	public void AddGUIScene(string sceneName)
	{
		// Each menu name registers its controller under the same key, and Dictionary.Add throws on
		// a key that is already present, so each scene can be added only once per ClearUIRoot. The
		// whole hierarchy is deactivated and then only the root is reactivated, which leaves the
		// children inactive. Unknown names only log.
		switch (sceneName)
		{
			// Popups only fetches the toaster from CoreStateMgr's hierarchy and registers no
			// state.
			case "Popups":
				m_ToasterController = CoreStateMgr.Instance.transform.GetComponentInChildren<GenericToasterController>();
				m_ToasterController.gameObject.SetActiveRecursively(false);
				m_ToasterController.gameObject.active = true;
				break;
			case "Menu_Main":
				States.Add("Menu_Main", MainMenu = transform.GetComponentInChildren<MainMenuController>());
				MainMenu.gameObject.SetActiveRecursively(false);
				MainMenu.gameObject.active = true;
				break;
			case "Menu_Extras":
				States.Add("Menu_Extras", ExtrasMenu = transform.GetComponentInChildren<ExtrasMenuController>());
				ExtrasMenu.gameObject.SetActiveRecursively(false);
				ExtrasMenu.gameObject.active = true;
				break;
			case "Menu_Options":
				States.Add("Menu_Options", OptionsMenu = transform.GetComponentInChildren<OptionsMenuController>());
				OptionsMenu.gameObject.SetActiveRecursively(false);
				OptionsMenu.gameObject.active = true;
				break;
			case "Menu_Tasks":
				States.Add("Menu_Tasks", TaskMenu = transform.GetComponentInChildren<TaskMenuController>());
				TaskMenu.gameObject.SetActiveRecursively(false);
				TaskMenu.gameObject.active = true;
				break;
			case "Menu_IAP":
				States.Add("Menu_IAP", IAPMenu = transform.GetComponentInChildren<IAPMenuController>());
				IAPMenu.gameObject.SetActiveRecursively(false);
				IAPMenu.gameObject.active = true;
				break;
			case "Menu_Background":
				States.Add("Menu_Background", BackgroundMenu = transform.GetComponentInChildren<BackgroundMenuController>());
				BackgroundMenu.gameObject.SetActiveRecursively(false);
				BackgroundMenu.gameObject.active = true;
				break;
			case "Menu_Highscore":
				States.Add("Menu_Highscore", HighScoreMenu = transform.GetComponentInChildren<HighscoreMenuController>());
				HighScoreMenu.gameObject.SetActiveRecursively(false);
				HighScoreMenu.gameObject.active = true;
				break;
			case "Menu_Help":
				States.Add("Menu_Help", HelpMenu = transform.GetComponentInChildren<HelpMenuController>());
				HelpMenu.gameObject.SetActiveRecursively(false);
				HelpMenu.gameObject.active = true;
				break;
			case "Menu_MyHoppetee":
				States.Add("Menu_MyHoppetee", MyHoppeteeMenu = transform.GetComponentInChildren<MyHoppeteeMenuController>());
				MyHoppeteeMenu.gameObject.SetActiveRecursively(false);
				MyHoppeteeMenu.gameObject.active = true;
				break;
		}

		Debug.Log(sceneName + " Scene loaded");
	}

	public void Reload(string menu)
	{
		ReloadMenu = menu;

		// Start loops until Initialized is true again, so the reload menu is entered only after
		// that flag is set back.
		Initialized = false;
		StartCoroutine(Start());
	}

	public void SetReloadMenu(string menu)
	{
		ReloadMenu = menu;
	}

	IEnumerator Start()
	{
		Debug.Log("Start CoreUIMgr started");

		while (CoreStateMgr.Instance == null || CoreStateMgr.Instance.AsynchStatusController == null)
		{
			Debug.Log("Start CoreUIMgr WaitForEndOfFrame");
			yield return new WaitForEndOfFrame();
		}

		Debug.Log("Start CoreUIMgr continue");

		GUICamera = CoreStateMgr.Instance.m_GUICamera.GetComponent<UICamera>();
		// The mask is saved here so that BlockInput(false) can restore it, which means BlockInput
		// needs Start to have reached this line.
		GUIMask = GUICamera.eventReceiverMask;

		while (!Initialized || !CoreStateMgr.Instance.Initialized)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return StartCoroutine(StartToMenuAsync());

		Debug.Log("Start CoreUIMgr ended");
	}

	public void StartToMenu()
	{
		StartCoroutine(StartToMenuAsync());
	}

	public IEnumerator StartToMenuAsync()
	{
		// Background comes first because menu transitions leave to it and return to it. The
		// loading screen is hidden before the reload menu's transition starts.
		yield return StartCoroutine(EnterStateAsynch("Menu_Background"));

		CoreStateMgr.Instance.AsynchStatusController.HideGlobalLoading();

		yield return StartCoroutine(EnterStateAsynch(ReloadMenu));
	}

	public void BlockInput(bool block)
	{
		// A mask of 0 lets no layer receive events; false restores the mask saved in Start.
		GUICamera.eventReceiverMask = block ? 0 : (int)GUIMask;
	}

	public void EnterState(string state)
	{
		StartCoroutine(EnterStateAsynch(state));
	}

	public IEnumerator EnterStateAsynch(string state)
	{
		// Only registered popups take the popup path. Every other name, including an unknown one,
		// goes to HandleEnterMenu.
		if (States.ContainsKey(state) && States[state].IsPopUp)
		{
			Debug.Log("Start Enter Popup");
			yield return StartCoroutine(HandleEnterPopup(state));
		}
		else
		{
			Debug.Log("Start Enter Menu");
			yield return StartCoroutine(HandleEnterMenu(state));
		}
	}

	IEnumerator HandleEnterMenu(string state)
	{
		IsPopupSafe = false;

		if (States.ContainsKey(state))
		{
			GUIStateBase stateBase = States[state];

			// Entering the menu that is already shown leaves it and returns to the background.
			// Entering the background while it is current does nothing.
			if (CurrentGUIState == stateBase)
			{
				if (state != "Menu_Background")
				{
					Debug.Log("Same Menu so leave!");
					yield return StartCoroutine(LeaveStateAsynch(false));
				}
			}
			else if (CurrentGUIState != States["Menu_Background"] && state != "Menu_Background")
			{
				yield return StartCoroutine(CurrentGUIState.Leave());
				CurrentGUIState = States[state];
				yield return StartCoroutine(CurrentGUIState.Enter());
			}
			else
			{
				// Here the background is involved. LeaveStateAsynch(false) returns to it without
				// showing queued popups, then the target enters. On the first call from
				// StartToMenuAsync, CurrentGUIState is null, so Menu_Background lands here and the
				// leave step ends at once.
				Debug.Log("Leave Menu before");
				yield return StartCoroutine(LeaveStateAsynch(false));
				CurrentGUIState = States[state];

				Debug.Log("Enter new Menu");
				yield return StartCoroutine(stateBase.Enter());
			}

			// Popups queued during the transition wait until here. One is shown now, and each
			// later one follows as the previous one closes.
			IsPopupSafe = true;

			if (PopupQueue.Count > 0)
			{
				yield return StartCoroutine(EnterStateAsynch(PopupQueue.Dequeue()));
			}
		}
	}

	IEnumerator HandleEnterPopup(string state)
	{
		// Callers reach this only for registered popups, so the key is present. A current state is
		// required because its IsPopUp is read.
		GUIStateBase stateBase = States[state];

		if (IsPopupSafe)
		{
			// The shown popup keeps IsPopupSafe false, so a second popup requested while it is up
			// is queued, not stacked.
			IsPopupSafe = false;
			
			//untouched popups have last gui state null and these will set it. popups on popups do not need the code.
			if (!CurrentGUIState.IsPopUp)
			{
				LastGUIState = CurrentGUIState;
			}
			
			// The background is left while a popup covers it, and HandleLeavePopup enters it
			// again. Other menus stay entered beneath the popup.
			if (CurrentGUIState == States["Menu_Background"])
			{
				yield return StartCoroutine(CurrentGUIState.Leave());
			}

			CurrentGUIState = stateBase;


			// The shown popup goes to the head of the queue, ahead of any waiting ones, and
			// HandleLeavePopup removes it from there. Example: showing A gives [A]; requesting B
			// meanwhile gives [A, B]; closing A dequeues A, then dequeues B and shows it, giving
			// [B].
			PopupQueue = new Queue<string>(new[] { state }.Concat(PopupQueue));
			yield return StartCoroutine(CurrentGUIState.Enter());
		}
		else
		{
			PopupQueue.Enqueue(state);
		}

		Debug.Log("PopUp Queue Count after try show: " + PopupQueue.Count);
	}

	/// <summary>
	/// Inside a menu transition (showQueuedPopup false) the popups keep waiting and IsPopupSafe stays
	/// false; the transition shows one at its end.
	/// </summary>
	IEnumerator HandleLeaveMenu(bool showQueuedPopup)
	{
		IsPopupSafe = false;

		// With nothing current, such as on the first start or after ClearUIRoot, the method ends
		// here with IsPopupSafe still false.
		if (CurrentGUIState == null)
		{
			yield break;
		}

		Debug.Log("Leave State Asynch: " + CurrentGUIState.gameObject.name);

		if (CurrentGUIState != States["Menu_Background"])
		{
			// Leave is started without waiting for it, so the old state's Leave and the
			// background's Enter run together. The state always ends on Menu_Background.
			StartCoroutine(CurrentGUIState.Leave());
			CurrentGUIState = States["Menu_Background"];
			yield return StartCoroutine(CurrentGUIState.Enter());
		}
		else
		{
			StartCoroutine(CurrentGUIState.Leave());
		}

		if (!showQueuedPopup)
		{
			yield break;
		}

		IsPopupSafe = true;

		if (PopupQueue.Count > 0)
		{
			yield return StartCoroutine(EnterStateAsynch(PopupQueue.Dequeue()));
		}
	}

	IEnumerator HandleLeavePopup()
	{
		IsPopupSafe = false;
		// The popup that is leaving is the queue head placed there by HandleEnterPopup, so it is
		// dequeued below.
		yield return StartCoroutine(CurrentGUIState.Leave());

		if(PopupQueue.Count > 0)
		{
			PopupQueue.Dequeue();
		}

		// Returns to the state under the popup. Only the background is entered again, because
		// HandleEnterPopup left only the background.
		CurrentGUIState = LastGUIState;

		if (CurrentGUIState == States["Menu_Background"])
		{
			yield return StartCoroutine(CurrentGUIState.Enter());
		}


		IsPopupSafe = true;

		Debug.Log("PopUp Queue Count after try show: " + PopupQueue.Count);

		if (PopupQueue.Count > 0)
		{
			yield return StartCoroutine(EnterStateAsynch(PopupQueue.Dequeue()));
		}
		else
		{
			CurrentGUIState.Refresh();
		}
	}

	public void LeaveState()
	{
		StartCoroutine(LeaveStateAsynch());
	}

	public IEnumerator LeaveStateAsynch(bool showQueuedPopup = true)
	{
		// A null current state goes to HandleLeaveMenu, which then returns at once.
		if (CurrentGUIState != null && CurrentGUIState.IsPopUp)
		{
			yield return StartCoroutine(HandleLeavePopup());
		}
		else
		{
			yield return StartCoroutine(HandleLeaveMenu(showQueuedPopup));
		}
	}




	public void RefreshUI()
	{
		if (CurrentGUIState == null)
			return;
		
		CurrentGUIState.Refresh();
		// The background is refreshed as well, so it is refreshed twice when it is the current
		// state.
		States["Menu_Background"].Refresh();
	}

	void OnDestroy()
	{
		Instance = null;
	}

    public bool ClearUIRoot()
    {
        bool result = false;

        // Destroy takes effect at the end of the frame. The result is true only when at least one
        // child existed.
        foreach (Transform child in transform)
        {
            GameObject.Destroy(child.gameObject);
            result = true;
        }
        
        // Clearing the registrations and stopping all coroutines cancels any running transition or
        // Start. Menus must be added again through AddGUIScene before any state can be entered.
        States.Clear();
        CurrentGUIState = null;
        LastGUIState = null;
        StopAllCoroutines();

        return result;
    }
}
