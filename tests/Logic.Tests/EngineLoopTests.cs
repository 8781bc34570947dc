/*
 * Runs game scripts inside the test engine's simulated loop. Engine.Reset clears the world,
 * Engine.Load builds objects, and Engine.Frame and Engine.Run advance time so scripts, coroutines
 * and animation clips move on as in play. Scenes come from the host assembly's Scenes table
 * through reflection, or are built by hand with SceneKit helpers. Core and Character put a
 * CoreStateMgr and a MainCharacterController on inactive objects so their Awake never runs, yet
 * other scripts still reach them through ClientInfo.CoreStateMgr and m_CharacterController.
 * Dispose resets the test game and clears Leaf's static character field so no test's character
 * carries into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using SmoothMoves;
using Xunit;
using static SceneKit;

/// <summary>
/// First-commit scripts as they run under the engine's loop (issue 3).
/// </summary>
public class EngineLoopTests : IDisposable
{
	/// <summary>
	/// xUnit calls this after each test; Leaf's field is static, so it must be nulled here as well.
	/// </summary>
	public void Dispose()
	{
		TestGame.Reset();
		LeafCharacter.SetValue(null, null);
	}

	/// <summary>
	/// Leaf's private static m_char, reached by reflection so tests can null it.
	/// </summary>
	static readonly FieldInfo LeafCharacter = typeof(Leaf).GetField("m_char", BindingFlags.NonPublic | BindingFlags.Static);

	// The host's scene builders (Scenes is internal to the host).
	static Action HostScene(string name)
	{
		// Scenes is found by name in SceneKit's assembly; its static All maps scene names to
		// builder actions, and an unknown name throws from the dictionary indexer.
		var all = (Dictionary<string, Action>)typeof(SceneKit).Assembly.GetType("Scenes").GetField("All").GetValue(null);
		return all[name];
	}

	static T LoadHostScene<T>(string scene, string root) where T : Component
	{
		T c = null;
		// The root is looked up inside the load callback, so c is only set once Engine.Load has
		// run it.
		Engine.Load(() => { HostScene(scene)(); c = GameObject.Find(root).GetComponent<T>(); });
		return c;
	}

	// A CoreStateMgr on an inactive object: Instance is set, its Awake does not run.
	static CoreStateMgr Core()
	{
		GameObject go = new GameObject("CoreStateMgr");
		go.SetActive(false);
		return ClientInfo.CoreStateMgr = go.AddComponent<CoreStateMgr>();
	}

	// The character (inactive, its Awake not run) as CoreStateMgr.Instance.m_CharacterController; returns its Rigidbody.
	static Rigidbody Character(Vector3 velocity)
	{
		GameObject go = new GameObject("Hoppy");
		go.SetActive(false);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.velocity = velocity;
		Core().m_CharacterController = go.AddComponent<MainCharacterController>();
		return body;
	}

	/// <summary>
	/// Turns an absolute time into a step: with Time.time at 1.9, RunTo(2.1f) runs 0.2 s.
	/// </summary>
	static void RunTo(float time) => Engine.Run(time - Time.time);

	static GenericToasterController Toaster()
	{
		CoreStateMgr core = Core();
		GenericToasterController t = LoadHostScene<GenericToasterController>("Popups", "Popups");
		// The Popups scene parents the toaster under the CoreStateMgr object; this pins that
		// before the toaster is moved.
		Assert.Same(core.transform, t.transform.parent);
		// The manager's object stays inactive (its Awake must not run), so the toaster is taken out again to stay live.
		t.transform.parent = null;
		return t;
	}

	[Fact]
	public void ToasterShowsQueuedToastsOneAfterAnother()
	{
		Engine.Reset();
		GenericToasterController t = Toaster();
		Assert.Equal(2f, t.m_DurationOfDisplayInSeconds);
		foreach (string s in new[] { "A", "B", "C" }) t.ShowToaster(s);

		// With 2 s per toast, A shows until 2, B from 2 to 4 and C from 4 to 6; each pair checks
		// just before and after a switch.
		foreach (var (time, text) in new[] { (1.9f, "A"), (2.1f, "B"), (3.9f, "B"), (4.1f, "C"), (5.9f, "C") })
		{
			RunTo(time);
			Assert.Equal(text, t.m_ToasterText.text);
		}
		Assert.True(t.m_ToasterAnimation.gameObject.activeSelf);
		RunTo(6.6f); // the end clip (0.5 s) has played
		Assert.False(t.m_ToasterAnimation.gameObject.activeSelf);

		// D is shown at 6.6 and its display ends near 8.6, so at 8.7 its end clip is playing when
		// E is asked for; E must still come up by 9.2.
		t.ShowToaster("D");
		RunTo(8.7f); // D's end clip plays
		t.ShowToaster("E");
		RunTo(9.2f);
		Assert.True(t.m_ToasterAnimation.gameObject.activeSelf);
		Assert.Equal("E", t.m_ToasterText.text);
	}

	[Fact]
	public void HoppyJumpsAsHighAtAnyFrameRate()
	{
		// Loads the test scene, runs one frame, presses Space, then steps 2 s of frames of size dt
		// and keeps the highest y reached.
		float Peak(float dt)
		{
			Engine.Reset();
			Engine.Load(HostScene("TestHoppyAnimationController"));
			Transform hoppy = GameObject.Find("Hoppy").transform;
			Engine.Frame(dt);
			Input.PressKey(KeyCode.Space);
			float peak = 0f;
			// 2 / dt frames: 100 at 0.02 s, 50 at 0.04 s.
			for (int i = 0; i < 2f / dt; i++)
			{
				Engine.Frame(dt);
				peak = Math.Max(peak, hoppy.position.y);
			}
			return peak;
		}
		float atFifty = Peak(0.02f);
		Assert.InRange(atFifty, 1f, 1.5f); // jumpVelocity² / (2 gravity) = 1.25
		// Doubling the step may move the peak by at most 0.1, so jump height must not depend on
		// frame rate.
		Assert.Equal(atFifty, Peak(0.04f), 0.1f);
	}

	[Fact]
	public void DeclineHidesPopUpAfterPopOutClip()
	{
		Engine.Reset();
		GenericToasterController t = Toaster();
		t.ShowPopUp("Buy?", true);
		// One second lets the pop-in finish before Decline is clicked.
		Engine.Run(1f);
		t.m_Decline.OnClick();
		float length = t.m_PopUpAnimation["Menu_PopOut"].length;
		// The object must stay active until the whole Menu_PopOut clip has played; the checks sit
		// 0.05 s either side of its end.
		Engine.Run(length - 0.05f);
		Assert.True(t.m_PopUpAnimation.gameObject.activeSelf);
		Engine.Run(0.1f);
		Assert.False(t.m_PopUpAnimation.gameObject.activeSelf);
	}

	[Fact]
	public void ForeGroundMovesAtHalfCharacterSpeedAndRecycles()
	{
		Engine.Reset();
		Character(new Vector3(100f, 0f, 0f));
		ForeGroundLayerManager fg = null;
		Engine.Load(() =>
		{
			fg = Make<ForeGroundLayerManager>("ForeGround");
			// Two prefabs to place, set on the private m_prefabs.
			Set(fg, "m_prefabs", new[] { Engine.Prefab("Bush"), Engine.Prefab("Stone") });
		});
		// Active children's local x values in ascending order, so the check doesn't depend on
		// child order.
		float[] Xs() => Enumerable.Range(0, fg.transform.childCount).Select(i => fg.transform.GetChild(i))
			.Where(c => c.gameObject.activeSelf).Select(c => c.localPosition.x).OrderBy(x => x).ToArray();

		for (int i = 0; i < 10; i++) Engine.Frame(); // 0.2 s at 50 units/s
		// Each moved 10 units, so they started 50 apart at -75, -25, 25 and 75.
		AssertNear(new[] { -85f, -35f, 15f, 65f }, Xs());
		for (int i = 0; i < 20; i++) Engine.Frame(); // -75 passes -100 at frame 26, goes to 100, then 4 more frames
		// After 30 frames (30 units) the other three sit at -55, -5 and 45, and the recycled one
		// at 96.
		AssertNear(new[] { -55f, -5f, 45f, 96f }, Xs());
		// Recycling reuses the children; none are added.
		Assert.Equal(4, fg.transform.childCount);
	}

	/// <summary>
	/// Compares lengths, then each element within 0.01.
	/// </summary>
	static void AssertNear(float[] expected, float[] actual)
	{
		Assert.Equal(expected.Length, actual.Length);
		for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], actual[i], 0.01f);
	}

	[Fact]
	public void LeafCollidersOffWhileRisingOnWhenComingDownFromAbove()
	{
		Engine.Reset();
		// Cleared so the leaf picks up this test's character.
		LeafCharacter.SetValue(null, null);
		Rigidbody body = Character(new Vector3(0f, 5f, 0f));
		// Rising at 5 units/s from y 10, above the leaf at the origin.
		body.position = new Vector3(0f, 10f, 0f);
		Collider[] cols = null;
		Engine.Load(() =>
		{
			Leaf leaf = Make<Leaf>("Leaf");
			cols = new Collider[] { Make<BoxCollider>("PlatformA", leaf.transform), Make<BoxCollider>("PlatformB", leaf.transform) };
		});
		Engine.Frame();
		// While the character rises, both platform colliders are off.
		Assert.All(cols, c => Assert.False(c.enabled));
		body.velocity = new Vector3(0f, -5f, 0f);
		Engine.Frame();
		// One frame after the character starts falling from above, both are on again.
		Assert.All(cols, c => Assert.True(c.enabled));
	}

	[Fact]
	public void CameraResolutionMgrSizesByScreenHeight()
	{
		Engine.Reset();
		Camera cam = null;
		Engine.Load(() => { cam = Make<Camera>("GUICamera"); cam.gameObject.AddComponent<CameraResolutionMgr>(); });
		// Each pair is a screen height and the orthographic size expected for it; a frame after
		// each change lets the manager read Screen.height.
		foreach (var (height, size) in new[] { (1136, 378.67f), (2048, 512f), (480, 305f) })
		{
			Screen.height = height;
			Engine.Frame();
			Assert.Equal(size, cam.orthographicSize, 0.01f);
		}
	}

	[Fact]
	public void UIButtonShowsDisabledColorWhenOffAndDefaultWhenOn()
	{
		Engine.Reset();
		Color start = new Color(1f, 0.5f, 0.25f, 1f);
		UIButton button = null;
		UILabel label = null;
		Engine.Load(() =>
		{
			GameObject go = Obj("Button");
			go.AddComponent<BoxCollider>();
			label = Label("Label", go.transform);
			label.color = start;
			button = go.AddComponent<UIButton>();
			button.tweenTarget = label.gameObject;
		});
		// The first frame runs before the button is disabled; the label's color at this point is
		// the one enabling must return to.
		Engine.Frame();
		button.isEnabled = false;
		Engine.Run(0.1f);
		// Disabling tweens toward disabledColor over more than 0.1 s and reaches it by 0.2 s.
		Assert.False(label.color == button.disabledColor, "still tweening at 0.1 s");
		Engine.Run(0.1f);
		Assert.True(label.color == button.disabledColor, label.color.ToString());
		button.isEnabled = true;
		Engine.Run(0.2f);
		// Enabling tweens back to the starting color within 0.2 s.
		Assert.True(label.color == start, label.color.ToString());
	}

	[Fact]
	public void UIButtonActivateSetsTargetByState()
	{
		Engine.Reset();
		GameObject target = null;
		UIButtonActivate activate = null;
		Engine.Load(() => { target = Obj("Target"); activate = Make<UIButtonActivate>("Button"); activate.target = target; });
		target.SetActive(false);
		activate.SendMessage("OnClick");
		// With state at its starting value, a click activates the target.
		Assert.True(target.activeSelf);
		activate.state = false;
		activate.SendMessage("OnClick");
		// With state false, a click deactivates it.
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void LanguageSelectionListsLanguagesAndSetsTheChosenOne()
	{
		Engine.Reset();
		// A fresh PlayerPrefs file per run, so the Language key starts unset and other tests'
		// prefs are untouched.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "engine-loop-" + Guid.NewGuid() + ".prefs"));
		UIPopupList list = null;
		Engine.Load(() =>
		{
			// The TextAsset names are what the list shows as languages.
			Make<Localization>("Localization").languages = Array.ConvertAll(new[] { "English", "German", "Chinese" }, n => new TextAsset { name = n });
			list = Make<UIPopupList>("LanguageList");
			list.gameObject.AddComponent<LanguageSelection>();
		});
		Engine.Frame();
		Assert.Equal(new[] { "English", "German", "Chinese" }, list.items);
		// With no saved choice, the first language is selected.
		Assert.Equal("English", list.selection);
		list.selection = "German";
		// Setting the selection reaches both Localization and PlayerPrefs at once, with no frame
		// run.
		Assert.Equal("German", Localization.instance.currentLanguage);
		Assert.Equal("German", PlayerPrefs.GetString("Language"));
	}

	[Fact]
	public void UIViewportRectFromMarkersSeenBySourceCamera()
	{
		Engine.Reset();
		Screen.width = Screen.height = 1000;
		Camera view = null;
		Engine.Load(() =>
		{
			// Size 500 at the origin on a 1000x1000 screen: screen = world + 500.
			Camera source = Make<Camera>("Source");
			source.orthographicSize = 500f;
			UIViewport v = Make<UIViewport>("Viewport");
			v.sourceCamera = source;
			v.topLeft = Obj("TopLeft").transform;
			v.topLeft.position = new Vector3(-400f, 0f, 0f); // (100, 500)
			v.bottomRight = Obj("BottomRight").transform;
			v.bottomRight.position = new Vector3(-200f, -300f, 0f); // (300, 200)
			v.fullSize = 10f;
			view = v.camera;
		});
		Engine.Frame();
		// Screen corners (100, 500) and (300, 200) on 1000 pixels give x 0.1, y 0.2 (the bottom),
		// width 0.2 and height 0.3.
		AssertNear(new[] { 0.1f, 0.2f, 0.2f, 0.3f }, new[] { view.rect.x, view.rect.y, view.rect.width, view.rect.height });
		// fullSize 10 times the 0.3 height fraction gives 3.
		Assert.Equal(3f, view.orthographicSize, 0.001f);
	}

	[Fact]
	public void PlantReactionTestReactsOnReturnAndResetsFernLater()
	{
		Engine.Reset();
		PlantReactionTest test = LoadHostScene<PlantReactionTest>("PlantReactionTest", "PlantReactionTest");
		Engine.Frame();
		Input.PressKey(KeyCode.Return);
		Engine.Frame();
		// In the frame after Return, every plant and the fern play React.
		Assert.All(test.plants, p => Assert.True(p.IsPlaying("React")));
		Assert.True(test.curlyFarn.IsPlaying("React"));

		Engine.Run(0.6f); // React (0.5 s) is over
		Assert.All(test.plants, p => Assert.True(p.IsPlaying("Idle") && !p.IsPlaying("React")));
		Assert.True(test.curlyFarn.IsPlaying("Idle_Stretched"));
		// This brings the time to about 1.4 s after the press; the fern must not be back on Idle
		// yet.
		Engine.Run(0.8f);
		Assert.False(test.curlyFarn.IsPlaying("Idle"));
		Engine.Run(0.2f); // past 1.5 s after the press
		Assert.True(test.curlyFarn.IsPlaying("Idle"));
	}

	[Fact]
	public void FireFliesCountStepsWithArrowKeysWithin0To3()
	{
		Engine.Reset();
		List<string> log = TestGame.CaptureLog();
		// Every "UpdateFireFlies: n" line in the log records a count; holding each arrow key for
		// 4.5 s gives five steps per key.
		Engine.Load(HostScene("TestFireFliesAnimationController"));
		Input.SetKey(KeyCode.UpArrow, true);
		Engine.Run(4.5f); // a step about every 1.04 s
		Input.SetKey(KeyCode.UpArrow, false);
		Input.SetKey(KeyCode.DownArrow, true);
		Engine.Run(4.5f);
		Input.SetKey(KeyCode.DownArrow, false);

		// Substring(17) skips the "UpdateFireFlies: " prefix to read the count.
		int[] counts = log.Where(l => l.StartsWith("UpdateFireFlies: ")).Select(l => int.Parse(l.Substring(17))).ToArray();
		// Counting up stops at 3 and counting down stops at 0, so the extra steps repeat the
		// limit.
		Assert.Equal(new[] { 0, 1, 2, 3, 3, 3, 2, 1, 0, 0 }, counts);
	}
}
