// The scenes the host registers: the start scene, the GUI scenes CoreUIMgr.AddGUIScene names and
// the three animation test scenes. Each builds blank placeholders wired the way the scripts read them.
using System;
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;
using static SceneKit;

static class Scenes
{
	public const string StartScene = "Start";

	/// <summary>Every scene by name; the start scene and the test scenes can also start the host.</summary>
	public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
	{
		{ StartScene, Start },
		{ "Popups", Popups },
		{ "Menu_Background", () => Menu<BackgroundMenuController>("Menu_Background") },
		{ "Menu_Main", () => Buttons(Menu<MainMenuController>("Menu_Main"), "PlayButton", "OptionsButton") },
		{ "Menu_Extras", Extras },
		{ "Menu_Options", Options },
		{ "Menu_Help", Help },
		{ "Menu_IAP", () => Buttons(Menu<IAPMenuController>("Menu_IAP"), "BackButton", "BuyButtonTemplate") },
		{ "Menu_Tasks", () => Menu<TaskMenuController>("Menu_Tasks") },
		{ "Menu_Highscore", () => Menu<HighscoreMenuController>("Menu_Highscore") },
		{ "Menu_MyHoppetee", () => Menu<MyHoppeteeMenuController>("Menu_MyHoppetee") },
		{ "TestHoppyAnimationController", TestHoppy },
		{ "TestFireFliesAnimationController", TestFireFlies },
		{ "PlantReactionTest", PlantTest },
	};

	public static readonly string[] TestScenes = { "TestHoppyAnimationController", "TestFireFliesAnimationController", "PlantReactionTest" };

	public static void Register()
	{
		foreach (var scene in All) Engine.RegisterScene(scene.Key, scene.Value);
	}

	// ---- helpers -------------------------------------------------------------------------

	/// <summary>A menu root named after its scene, carrying the state script T.</summary>
	static T Menu<T>(string scene) where T : Component
	{
		return Make<T>(scene);
	}

	/// <summary>For each field a button under C named after it (less "m_"), set into the field.</summary>
	static T Buttons<T>(T c, params string[] fields) where T : Component
	{
		foreach (string f in fields) Set(c, f, Button(Plain(f), c.transform));
		return c;
	}

	static T Labels<T>(T c, params string[] fields) where T : Component
	{
		foreach (string f in fields) Set(c, f, Label(Plain(f), c.transform));
		return c;
	}

	/// <summary>For each field a child object of C (less "m_") with an Animation holding CLIPS.</summary>
	static Animation AnimObj(Component c, string field, params string[] clips)
	{
		Animation a = Anim(Obj(Plain(field), c.transform), clips);
		Set(c, field, a);
		return a;
	}

	static string Plain(string field)
	{
		return field.StartsWith("m_") ? field.Substring(2) : field;
	}

	/// <summary>Fills every empty AudioSource field of C with an AudioSource on a child object.</summary>
	static void Audio(Component c)
	{
		foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			if (f.FieldType == typeof(AudioSource) && f.GetValue(c) == null)
				f.SetValue(c, Make<AudioSource>(Plain(f.Name), c.transform));
	}

	// ---- start scene ---------------------------------------------------------------------

	static void Start()
	{
		GameObject core = Obj("CoreStateMgr");
		CoreStateMgr mgr = Add<CoreStateMgr>(core);
		Set(mgr, "m_SplashAnim", Anim(Obj("SplashScreens", core.transform), ("SplashScreens", 1f)));
		Set(mgr, "m_StartupLoadingMgr", Make<StartupLoadingMgr>("StartupLoadingMgr", core.transform));
		Set(mgr, "GameRoot", Obj("GameRoot", core.transform).transform);

		// The loading overlay: spinners (hidden until shown) with their texts, and a container.
		AsynchStatusController status = Make<AsynchStatusController>("LoadingOverlay", core.transform);
		Set(mgr, "AsynchStatusController", status);
		foreach (string kind in new[] { "Global", "Local" })
		{
			GameObject spinner = Obj(kind + "LoadingSpinner", status.transform);
			Set(status, "m_" + kind + "LoadingSpinner", spinner);
			Set(status, "m_" + kind + "LoadingText", Label(kind + "LoadingText", spinner.transform));
			spinner.active = false;
		}
		Set(status, "m_Animations", Anim(status.gameObject, "LoadingScreen_Enter", "LoadingScreen_Leave"));
		Make<ContainerControl>("LoadingContainer", status.transform);

		GameObject cam = Obj("GUICamera", core.transform);
		Set(mgr, "m_GUICamera", Add<Camera>(cam));
		Add<CameraResolutionMgr>(cam);
		Add<UICamera>(cam);

		Make<CoreUIMgr>("CoreUIMgr");
		Audio(Make<SoundManager>("SoundManager"));
	}

	// ---- GUI scenes ----------------------------------------------------------------------

	static void Popups()
	{
		GenericToasterController t = Make<GenericToasterController>("Popups");
		Set(t, "m_ToasterText", Label("ToasterText", AnimObj(t, "m_ToasterAnimation", "Toaster_TaskCompleted", "Toaster_TaskCompleted_End").transform));
		// The pop-up's buttons sit inside it, so showing the pop-up shows them.
		Transform popUp = AnimObj(t, "m_PopUpAnimation", "Menu_Popup", "Menu_PopOut").transform;
		Set(t, "m_PopUpText", Label("PopUpText", popUp));
		foreach (string f in new[] { "m_Check", "m_Decline", "m_BlockBackgroundInputCollider" }) Set(t, f, Button(Plain(f), popUp));
	}

	static void Extras()
	{
		ExtrasMenuController m = Buttons(Menu<ExtrasMenuController>("Menu_Extras"), "BackButton", "StartStageButton", "HelpButton", "InfoTextCollider");
		Labels(m, "LabelMagicSeedsName", "LabelMagicSeedsDesc");
		Anim(m.gameObject, "Menu_MagicSeeds_Enter", "Menu_MagicSeeds_Leave");
		AnimObj(m, "MagicSeedInfoAnimation", "MagicSeedInfo_Left", "MagicSeedInfo_Center", "MagicSeedInfo_Right", "MagicSeedInfo_Leave");

		HoppyCoinDisplay coins = Make<HoppyCoinDisplay>("CoinDisplay", m.transform);
		Labels(Buttons(coins, "m_shopTrigger"), "m_labelCoins");
		Set(m, "m_coinDisplay", coins);

		foreach (string item in new[] { "berrybush", "curlystaff", "coneflower" })
		{
			GameObject blind = Obj(item + "Blind", m.transform);
			m.MagicSeedBlinds.Add(new MagicSeedsBlind
			{
				ItemName = item,
				Button = Button(item, blind.transform),
				Cost = Label(item + "Cost", blind.transform),
				AnimationRoot = Anim(blind, "PowerUp_Bought", "PowerUp_Cancelled"),
				BuyedSprite = Make<UISprite>(item + "BuyedSprite", blind.transform),
			});
		}
		foreach (string level in new[] { "Level1", "Level2" })
		{
			GameObject blind = Obj(level + "Blind", m.transform);
			GameObject price = Obj(level + "Price", blind.transform);
			m.LevelSelectionBlinds.Add(new LevelSelectBlind
			{
				Button = Button(level, blind.transform),
				BuyedSprite = Obj(level + "BuyedSprite", blind.transform),
				Price = price,
				PriceLabel = Label(level + "PriceLabel", price.transform),
			});
		}
	}

	static void Options()
	{
		OptionsMenuController m = Buttons(Menu<OptionsMenuController>("Menu_Options"), "HelpButton", "RestorePurchasesButton", "BackButton");
		GameObject list = Obj("LanguageList", m.transform);
		Add<UIPopupList>(list);
		Add<LanguageSelection>(list);

		Localization loca = Make<Localization>("Localization", m.transform);
		loca.languages = Array.ConvertAll(new[] { "English", "German", "Chinese" }, n => { TextAsset t = new TextAsset(); t.name = n; return t; });
	}

	static void Help()
	{
		HelpMenuController m = Labels(Menu<HelpMenuController>("Menu_Help"), "StepLabel", "m_HoldLabel", "m_ReleaseLabel");
		Anim(m.gameObject, "Menu_Help_Enter", "Menu_Help_Leave");

		// Button objects with the buttons inside: NextButtonObject holds NextStepButton, and so on.
		foreach (var (obj, button) in new[] { ("NextButtonObject", "NextStepButton"), ("PreviousButtonObject", "PreviousStepButton"), ("PlayButtonObject", "PlayButton"), ("BackButtonObject", "BackButton") })
		{
			GameObject holder = Obj(obj, m.transform);
			Set(m, obj, holder);
			Set(m, button, Button(button, holder.transform));
		}

		List<string> steps = new List<string> { "Menu_Help_Step1_Enter" };
		for (int n = 1; n <= 4; n++)
		{
			steps.Add("Menu_Help_Step" + n + "_Leave");
			if (n < 4) steps.Add("Menu_Help_Step" + n + "_Step" + (n + 1));
			if (n > 1) steps.Add("Menu_Help_Step" + n + "_Step" + (n - 1));
		}
		AnimObj(m, "StepSwitchAnimationRoot", steps.ToArray());
		AnimObj(m, "HoppyEnterAnimationRoot", "HelpScreen_Movement_Start", "HelpScreen_Movement_End");
		Anim(m.HoppyEnterAnimationRoot.gameObject, ("HelpScreen_Movement_Idle", 3.5f));
		AnimObj(m, "TaskAnimationRoot", "HelpScreen_CompleteTasks_Idle", "HelpScreen_CompleteTasks_End");
		AnimObj(m, "SeedsAnimationRoot", "HelpScreen_UseMagicSeeds_Idle", "HelpScreen_UseMagicSeeds_End");
		AnimObj(m, "BallUpgradeAnimationRoot", "BallUpgrade_Help_Idle", "BallUpgrade_Help_End");
		m.PlantAnimationRoot = Bones(Obj("PlantAnimationRoot", m.transform), "React", "Idle");
		m.HoppyAnimation = Bones(Obj("HoppyAnimation", m.transform), "Walk", "Run", "JumpRise", "JumpFall", "BallScaleUp", "BallScaleDown", "BallRoll");
	}

	// ---- animation test scenes -----------------------------------------------------------

	static void TestHoppy()
	{
		TestHoppyAnimationController test = Make<TestHoppyAnimationController>("TestHoppyAnimationController");
		test.hoppy = Bones(Obj("Hoppy", test.transform), "Walk", "Run", "JumpRise", "JumpFly", "JumpFall", "JumpSquash", "BallScaleUp", "BallScaleDown", "Blink");
		Bone(test.hoppy, "Body/Body Damp Root");
		Bone(test.hoppy, "Ball/Ball Rotate");
		test._dampPositionObject = Obj("DampPosition", test.transform).transform;
	}

	static void TestFireFlies()
	{
		TestFireFliesAnimationController test = Make<TestFireFliesAnimationController>("TestFireFliesAnimationController");
		test.m_FireFlyAnim = Bones(Obj("FireFlies", test.transform), "1", "2", "3", "Spawn_1", "Spawn_2", "Spawn_3", "Disappear_1", "Disappear_2", "Disappear_3");
		test.cam = Make<Camera>("Camera");
	}

	static void PlantTest()
	{
		PlantReactionTest test = Make<PlantReactionTest>("PlantReactionTest");
		test.plants = new BoneAnimation[3];
		for (int i = 0; i < test.plants.Length; i++)
			test.plants[i] = Bones(Obj("Plant" + (i + 1), test.transform), "React", "Idle");

		GameObject farn = Engine.Prefab("CurlyFarn");
		Bones(Obj("CurlyFarnAnimation", farn.transform), "React", "Idle", "Idle_Stretched");
		test.curlyFarnPre = farn;
		test.curlyfarnanchor = Obj("CurlyFarnAnchor", test.transform).transform;
	}
}
