/*
 * Drives the host's start-up and menu screens through CoreUIMgr, whose GUIStateBase screens are
 * entered and left by coroutines: Enter activates, prepares and fades in, and Leave fades out and
 * hides the children. Tests start with StartGame, which captures the log before the host starts so
 * scene loads and transitions can be read back in order. They then click buttons by name and run
 * the engine long enough for fades to end. RecordingState stands in for a screen to show what each
 * step sees. It is also added by reflection to the manager's private States as a pop-up, to test
 * the pop-up queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>
/// The start and the menu screens as the host joins the scripts (issue 5).
/// </summary>
public class MenuTests : IDisposable
{
	public void Dispose()
	{
		TestGame.Reset();
	}

	/// <summary>
	/// The GUI scenes start-up adds, in the order checked after a stage; Popups is first and is the
	/// only one not added again then.
	/// </summary>
	static readonly string[] GuiScenes = { "Popups", "Menu_Background", "Menu_Main", "Menu_Extras", "Menu_Options", "Menu_Help", "Menu_IAP", "Menu_Tasks", "Menu_Highscore", "Menu_MyHoppetee" };

	/// <summary>The host's start from a new PlayerPrefs file, run until the main menu is entered; returns the log.</summary>
	static List<string> StartGame()
	{
		List<string> log = TestGame.CaptureLog();
		TestGame.StartHost();
		return log;
	}

	static GameObject Active(string name) => TestGame.Active(name);

	static void Click(string name) => TestGame.Click(name);

	static CoreUIMgr Ui => CoreUIMgr.Instance;

	/// <summary>
	/// Asserts the current state's exact type and returns it cast to that type.
	/// </summary>
	static T Current<T>() where T : GUIStateBase => Assert.IsType<T>(Ui.CurrentGUIState);

	static string PopUpText => Ui.m_ToasterController.m_PopUpText.text;

	/// <summary>
	/// Hosts coroutines, since a MonoBehaviour on an inactive object cannot start one.
	/// </summary>
	public class Runner : MonoBehaviour { }

	/// <summary>A state that records what its steps see: the root's and the child's activeSelf.</summary>
	public class RecordingState : GUIStateBase
	{
		public List<string> Calls = new List<string>();
		/// <summary>
		/// Records the step with the root's and first child's activeSelf; each RecordingState needs
		/// at least one child.
		/// </summary>
		string Seen(string step) => step + (gameObject.activeSelf ? " root on" : " root off") + (transform.GetChild(0).gameObject.activeSelf ? " child on" : " child off");
		protected override IEnumerator Prepare() { Calls.Add(Seen("Prepare")); yield break; }
		/// <summary>
		/// Records the start, waits 0.1 s, then records the end, so a test can tell when the wait
		/// is over.
		/// </summary>
		protected override IEnumerator FadeIn() { Calls.Add(Seen("FadeIn")); yield return new WaitForSeconds(0.1f); Calls.Add("FadeIn done"); }
		protected override IEnumerator FadeOut() { Calls.Add(Seen("FadeOut")); yield return new WaitForSeconds(0.1f); Calls.Add("FadeOut done"); }
	}

	[Fact]
	public void EnterActivatesPreparesFadesInAndLeaveFadesOutThenHidesTheChildren()
	{
		Engine.Reset();
		RecordingState state = null;
		Runner runner = null;
		Engine.Load(() => { state = Make<RecordingState>("State"); Obj("Child", state.transform); runner = Make<Runner>("Runner"); });
		// Root and child are both off, so Enter must turn both on before Prepare.
		state.gameObject.SetActiveRecursively(false);

		runner.StartCoroutine(state.Enter());
		// Prepare and the start of FadeIn run inside StartCoroutine, up to the first wait.
		Assert.Equal(new[] { "Prepare root on child on", "FadeIn root on child on" }, state.Calls);
		Engine.Run(0.15f);
		Assert.Equal("FadeIn done", state.Calls.Last());

		state.Calls.Clear();
		runner.StartCoroutine(state.Leave());
		Assert.Equal(new[] { "FadeOut root on child on" }, state.Calls);
		Engine.Run(0.15f);
		// Leave waits for FadeOut to finish.
		Assert.Equal(new[] { "FadeOut root on child on", "FadeOut done" }, state.Calls);
		Assert.True(state.gameObject.activeSelf);
		// Leave keeps the root active and hides only the child.
		Assert.False(state.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void StartAddsEveryGuiSceneThenEntersTheBackgroundAndThenTheMainMenu()
	{
		List<string> log = StartGame();
		// Each added scene logs "<name> Scene loaded".
		foreach (string scene in GuiScenes) Assert.Contains(scene + " Scene loaded", log);
		Assert.True(Ui.Initialized);
		Current<MainMenuController>();
		Assert.True(Active("PlayButton") != null && Active("OptionsButton") != null);

		// The main menu is entered by leaving the background, which was entered first.
		string[] steps = log.SkipWhile(l => l != "Menu_MyHoppetee Scene loaded")
			.Where(l => l.StartsWith("Start Enter") || l.StartsWith("Leave ") || l.StartsWith("Enter new")).ToArray();
		// Only the second sequence leaves a previous state, the background, asynchronously.
		Assert.Equal(new[] { "Start Enter Menu", "Leave Menu before", "Enter new Menu",
			"Start Enter Menu", "Leave Menu before", "Leave State Asynch: Menu_Background", "Enter new Menu" }, steps);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(BackgroundMenuController)));
		// Active returns null for an object that isn't active; the overlay must be gone once
		// start-up ends.
		Assert.False(Active("GlobalLoadingSpinner") != null, "the loading overlay is still shown");

		// Shown again while its leave animation plays, the overlay stays.
		AsynchStatusController status = CoreStateMgr.Instance.AsynchStatusController;
		status.ShowGlobalLoading("Loading");
		// Hiding starts the leave clip; one frame into it the overlay is asked for again.
		status.HideGlobalLoading();
		Engine.Frame();
		status.ShowGlobalLoading("Loading");
		Engine.Run(status.m_Animations["LoadingScreen_Leave"].length + 0.1f);
		Assert.True(Active("GlobalLoadingSpinner") != null, "the loading overlay is hidden while loading");
	}

	[Fact]
	public void EnteringTheCurrentMenuAgainLeavesItToTheBackground()
	{
		List<string> log = StartGame();
		MainMenuController main = Current<MainMenuController>();
		// Entering the current menu leaves it instead, and the background becomes current.
		Ui.EnterState("Menu_Main");
		Engine.Run(0.5f);
		Assert.Contains("Same Menu so leave!", log);
		Current<BackgroundMenuController>();
		Assert.True(main.gameObject.activeSelf);
		// Leaving keeps the menu's root active but hides its children, such as PlayButton.
		Assert.False(main.PlayButton.gameObject.activeSelf);
	}

	[Fact]
	public void APopupAskedForDuringATransitionIsShownAfterIt()
	{
		List<string> log = StartGame();
		// The manager's private name-to-state map, so a test pop-up can be entered by name.
		var states = (Dictionary<string, GUIStateBase>)typeof(CoreUIMgr).GetField("States", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ui);
		RecordingState Popup(string name)
		{
			RecordingState p = Make<RecordingState>(name, Ui.transform);
			p.IsPopUp = true;
			Obj("PopupChild", p.transform);
			// Children off and root on is how Leave leaves a screen; IsPopUp makes EnterState
			// treat it as a pop-up.
			p.gameObject.SetActiveRecursively(false);
			p.gameObject.active = true;
			states.Add(name, p);
			return p;
		}
		RecordingState popup = Popup("Menu_TestPopup");

		Ui.EnterState("Menu_Extras"); // its fade-in lasts 0.5 s
		Ui.EnterState("Menu_TestPopup");
		// The pop-up is queued while Extras is still fading in, and nothing of it has run.
		Assert.Contains("PopUp Queue Count after try show: 1", log);
		Assert.Empty(popup.Calls);
		Current<ExtrasMenuController>();

		Engine.Run(0.4f);
		Assert.Empty(popup.Calls);
		// 0.7 s is past the 0.5 s fade-in, so the queued pop-up is now entered over Extras.
		Engine.Run(0.3f);
		Assert.Same(popup, Ui.CurrentGUIState);
		Assert.IsType<ExtrasMenuController>(Ui.LastGUIState);
		Assert.Equal("Prepare root on child on", popup.Calls[0]);
		Assert.False(Ui.IsPopupQueueEmpty()); // the popup on screen stays at the queue's head

		Ui.LeaveState();
		Engine.Run(0.2f);
		Current<ExtrasMenuController>();
		// Leaving the pop-up returns to Extras and empties the queue.
		Assert.True(Ui.IsPopupQueueEmpty());
		Assert.False(popup.transform.GetChild(0).gameObject.activeSelf);

		// Three asked for during a transition are shown one after another.
		RecordingState second = Popup("Menu_TestPopup2"), third = Popup("Menu_TestPopup3");
		Ui.EnterState("Menu_Main");
		// All three are asked for while the main menu is still entering.
		foreach (string name in new[] { "Menu_TestPopup", "Menu_TestPopup2", "Menu_TestPopup3" }) Ui.EnterState(name);
		Engine.Run(1f);
		// They come up in the order asked for, and leaving each lets the next in.
		foreach (GUIStateBase shown in new GUIStateBase[] { popup, second, third })
		{
			Assert.Same(shown, Ui.CurrentGUIState);
			Ui.LeaveState();
			Engine.Run(0.5f);
		}
		Current<MainMenuController>();
		Assert.True(Ui.IsPopupQueueEmpty());

		// Asked for while a menu enters from the background, a popup waits for it and is entered once.
		Ui.LeaveState();
		Engine.Run(1f);
		Current<BackgroundMenuController>();
		popup.Calls.Clear();
		Ui.EnterState("Menu_Extras");
		Ui.EnterState("Menu_TestPopup");
		Assert.Empty(popup.Calls);
		Engine.Run(1f);
		Assert.Same(popup, Ui.CurrentGUIState);
		Assert.IsType<ExtrasMenuController>(Ui.LastGUIState);
		// Despite the two transitions from the background, the pop-up is prepared exactly once.
		Assert.Single(popup.Calls, c => c.StartsWith("Prepare"));
	}

	[Fact]
	public void EscapeReachesTheCurrentStatesBackButton()
	{
		StartGame();
		Ui.EnterState("Menu_Extras");
		Engine.Run(1f);
		Current<ExtrasMenuController>();
		Input.PressKey(KeyCode.Escape);
		// Two frames and then a second let Escape reach the Extras back button and the return to
		// the main menu finish.
		Engine.Frame();
		Engine.Frame();
		Engine.Run(1f);
		Current<MainMenuController>();
		Assert.True(Active("PlayButton") != null);
	}

	[Fact]
	public void AfterAStageTheLoadingChainAddsTheMenusAgainAndShowsTheMainMenu()
	{
		StartGame();
		MainMenuController before = Current<MainMenuController>();
		GenericToasterController toaster = Ui.m_ToasterController;
		// Sets the state left after a stage: the stage root flag on, the UI uninitialized and its
		// root cleared; a frame lets the clearing finish.
		CoreStateMgr.Instance.m_StageRootIsSet = true;
		Ui.Initialized = false;
		Ui.ClearUIRoot();
		Engine.Frame();
		Assert.Equal(0, Ui.transform.childCount);

		List<string> log = TestGame.CaptureLog();
		CoreStateMgr.Instance.m_StartupLoadingMgr.StartInitialLoadingChain();
		Engine.Run(2f);
		// The chain adds the GUI scenes again in order, all but Popups.
		Assert.Equal(GuiScenes.Skip(1).Select(s => s + " Scene loaded"), log.Where(l => l.EndsWith(" Scene loaded")));
		Assert.Same(toaster, Ui.m_ToasterController); // the toaster stays under CoreStateMgr
		Assert.True(Ui.Initialized);
		// The chain clears the stage root flag.
		Assert.False(CoreStateMgr.Instance.m_StageRootIsSet);
		MainMenuController after = Current<MainMenuController>();
		// The main menu is a new instance from the reloaded scene.
		Assert.NotSame(before, after);
		Assert.True(after.PlayButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void OptionsButtonsLeadToHelpAndBackAndRestorePurchasesThenPlayOpensExtras()
	{
		List<string> log = StartGame();
		Click("OptionsButton");
		Engine.Run(1f);
		Current<OptionsMenuController>();

		Click("HelpButton");
		Engine.Run(2f);
		HelpMenuController help = Current<HelpMenuController>();
		// Entered from Options, help shows Back and hides Play.
		Assert.True(Ui.enteredHelpViaOptions);
		Assert.True(help.BackButtonObject.activeSelf);
		Assert.False(help.PlayButtonObject.activeSelf);
		Click("BackButton");
		Engine.Run(1f);
		Current<OptionsMenuController>();

		Click("RestorePurchasesButton");
		// With nothing bought, restoring logs a count of 0.
		Assert.Contains("Restored purchases: 0", log);
		Click("BackButton");
		Engine.Run(1f);
		Current<MainMenuController>();

		Click("PlayButton");
		Engine.Run(1f);
		Current<ExtrasMenuController>();
	}

	[Fact]
	public void ExtrasShowsPricesTogglesSeedsAndOffersTheChinaSet()
	{
		StartGame();
		Click("PlayButton");
		Engine.Run(1f);
		ExtrasMenuController extras = Current<ExtrasMenuController>();
		// Every magic seed costs 300.
		Assert.All(extras.MagicSeedBlinds, b => Assert.Equal("300", b.Cost.text));
		Assert.Equal("N/A", extras.LevelSelectionBlinds[1].PriceLabel.text);

		MagicSeedsBlind berry = extras.MagicSeedBlinds[0];
		Click("berrybush");
		// A click marks the seed bought and shows its name and description; a second click unmarks
		// it.
		Assert.True(berry.buyed);
		Assert.Equal("Berry Bush", extras.LabelMagicSeedsName.text);
		Assert.NotEqual("", extras.LabelMagicSeedsDesc.text);
		Click("berrybush");
		Assert.False(berry.buyed);

		Click("Level2");
		// The second level offers the China set and records index 1 as the selected level.
		Assert.Equal("Do you want to buy the Chinaset?", PopUpText);
		Assert.Equal(1, CoreStateMgr.Instance.m_LevelSelected);
	}

	[Fact]
	public void StartingWithASeedAndNoCoinsOffersCoinsAndTheShopFailsToBuy()
	{
		List<string> log = StartGame();
		Click("PlayButton");
		Engine.Run(1f);
		ExtrasMenuController extras = Current<ExtrasMenuController>();
		Click("curlystaff");
		Assert.True(extras.MagicSeedBlinds[1].buyed);
		Click("StartStageButton");
		// Starting with a seed and no coins asks to buy coins and unmarks the seed.
		Assert.Equal("Not enough coins! Want to buy more?", PopUpText);
		Assert.False(extras.MagicSeedBlinds[1].buyed);
		// Waits for the pop-up to come in before its Check button is clicked.
		Engine.Run(0.6f);

		Click("Check");
		Engine.Run(1f);
		Current<IAPMenuController>();
		// One buy button per product id, while the template stays hidden.
		foreach (string key in new[] { "coinpack01", "coinpack02", "coinpack03", "coinmultiplier", "chinaset" })
			Assert.True(Active(key) != null, "no buy button " + key);
		Assert.True(Active("BuyButtonTemplate") == null);

		Click("coinpack02");
		Assert.Contains("Purchase failed", log);
		Assert.Equal("Purchase failed", Ui.m_ToasterController.m_ToasterText.text);
		// The purchase fails here; the failure is logged and toasted, and coins stay at 0.
		Assert.Equal(0, ClientInfo.Player.BaseData.Coins);

		Click("BackButton");
		Engine.Run(1f);
		Current<ExtrasMenuController>();
	}

	[Fact]
	public void ExtrasHelpStepsThroughAndBackThenTheFirstStartOpensTheTutorial()
	{
		StartGame();
		Click("PlayButton");
		Engine.Run(1f);
		Current<ExtrasMenuController>();

		Click("HelpButton");
		Engine.Run(1.5f);
		HelpMenuController help = Current<HelpMenuController>();
		// Entered from Extras, the flag stays false.
		Assert.False(Ui.enteredHelpViaOptions);
		Assert.Equal("1 / 4", help.StepLabel.text);
		Click("NextStepButton");
		Assert.Equal("2 / 4", help.StepLabel.text);
		// 0.6 s between clicks lets each page change play.
		Engine.Run(0.6f);
		Click("PreviousStepButton");
		Assert.Equal("1 / 4", help.StepLabel.text);
		Engine.Run(0.6f);
		Click("BackButton");
		Engine.Run(1.5f);
		Current<ExtrasMenuController>();

		Assert.False(ClientInfo.Player.BaseData.PlayedTutorial);
		// With the tutorial not yet played, starting the stage opens help with Play instead of
		// Back.
		Click("StartStageButton");
		Engine.Run(1.5f);
		Assert.Same(help, Ui.CurrentGUIState);
		Assert.Same(help.PlayButton.gameObject, Active("PlayButton"));
		Assert.True(Active("BackButton") == null, "a back button is shown");
		Assert.False(help.BackButtonObject.activeSelf);
	}
}
