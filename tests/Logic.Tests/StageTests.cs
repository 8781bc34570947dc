/*
 * Plays a stage through TestGame and Engine: it starts the host, clicks into a stage and steps
 * frames, then checks the landscape splines, the HUD, movement, pausing, collectables and the end
 * of a run. The later tests check the rules beneath: StageGameData, StageOperations,
 * TaskOperations, and the stage's scripts loaded on their own under Engine.Load. Private fields
 * are read by reflection through Field with the All flags, and the task table is reached through
 * TaskTable. Dispose resets the game, drops the cached task table and clears the LevelChanged
 * hook, because GiveTask and the end-of-run test change both and they are static. Rule tests
 * usually start from TestGame.NewPlayer with no host, and Core gives lone scripts a CoreStateMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LH.DataModels;
using LH.GameData;
using MeldeTroLib.Text;
using UnityEngine;
using Xunit;
using static SceneKit;
using Balance = GlobalBalancingDataProvider;

// A stage run (issue 6): the jobs as the host drives them, then the rules they rest on.
public class StageTests : IDisposable
{
	public void Dispose()
	{
		TestGame.Reset();
		// Nulling the static task table makes TaskBalancingDataProvider load it afresh for the
		// next test.
		TaskTable.SetValue(null, null);
		PlayerOperations.LevelChanged = null;
	}

	/// <summary>
	/// Covers instance and static non-public fields: the static task table as well as the private
	/// instance fields read by Field.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
	static readonly FieldInfo TaskTable = typeof(TaskBalancingDataProvider).GetField("m_TaskBalancingData", All);
	/// <summary>
	/// Looks the field up on the object's runtime type; with these flags, private fields declared
	/// on a base type are not found.
	/// </summary>
	static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);
	static StageGameData Stage => ClientInfo.Player.CurrentStage;
	static MainCharacterController Hero => CoreStateMgr.Instance.m_CharacterController;
	static Rigidbody Body => Hero.rigidbody;
	static Vector3 V(float x, float y) => new Vector3(x, y, 0f);
	/// <summary>
	/// Follows whichever task is current, so after a level change it returns the new task's
	/// triggers.
	/// </summary>
	static List<TriggerData> Triggers => TaskBalancingDataProvider.GetBalancingData(ClientInfo.Player.BaseData.CurrentTask.NameId).TriggerList;

	// New profile, tutorial played: PlayButton, StartStageButton, until the character is placed.
	static List<string> StartStage()
	{
		TestGame.StartHost();
		ClientInfo.Player.BaseData.PlayedTutorial = true;
		TestGame.Click("PlayButton");
		Engine.Run(1f);
		// The log is captured after the menu is open, so it holds only what the stage start
		// writes.
		List<string> log = TestGame.CaptureLog();
		TestGame.Click("StartStageButton");
		// Waits at most 500 frames, until the character exists and its start position has been
		// logged.
		for (int i = 0; i < 500 && !(Hero != null && log.Any(l => l.StartsWith("Char Start pos"))); i++) Engine.Frame();
		Assert.True(Hero != null, "no character");
		return log;
	}

	// Past x -175 the start's speed rules no longer hold.
	static void MoveHeroTo(float x)
	{
		Hero.transform.position = V(x, 0f);
		// One frame lets the scripts see the teleported position.
		Engine.Frame();
	}

	// A CoreStateMgr on an inactive object: Instance set, no Awake.
	static void Core()
	{
		GameObject go = new GameObject("CoreStateMgr");
		go.SetActive(false);
		ClientInfo.CoreStateMgr = go.AddComponent<CoreStateMgr>();
	}

	// ---- the jobs

	[Fact]
	public void StageLoadsSplinesCharacterAndHud()
	{
		List<string> log = StartStage();
		// The first three splines hold points; the rest are parked at x -9999 until needed.
		RageSpline[] splines = Field<RageSplineAsync[]>(CreateLandscapeManager.Instance, "m_spline");
		Assert.All(splines.Take(3), s => Assert.True(s.GetPointCount() > 0));
		Assert.All(splines.Skip(3), s => Assert.Equal(-9999f, s.transform.position.x));
		// Every point of spline 0 lies to the right of the one before it.
		Assert.All(Enumerable.Range(1, splines[0].GetPointCount() - 1), i => Assert.True(splines[0].GetPosition(i).x > splines[0].GetPosition(i - 1).x, "point " + i)); // the start hill, then the hills
		// The character starts 5 up and 5 right of spline 0's first point; a first point at (a, b)
		// puts it at (a + 5, b + 5).
		Vector3 start = splines[0].GetPosition(0) + V(5f, 5f);
		Assert.Contains("Char Start pos = " + start, log);
		Assert.Equal(start, Hero.transform.position);

		// After 1.1 s the loading spinner is gone and the HUD shows day 1 and one label per
		// trigger, in trigger order.
		Engine.Run(1.1f);
		Assert.False(CoreStateMgr.Instance.AsynchStatusController.m_GlobalLoadingSpinner.activeSelf);
		GameMenuController hud = CoreStateMgr.Instance.m_IngameMenuController;
		Assert.Equal(LocaHelper.Tr("day_reached", new Dictionary<string, string> { { "{value}", "1" } }), hud.m_DayNightLabel.text);
		Assert.Equal(Triggers.Select(t => LocaConverter.GetTaskLabelText(t.Type, t.ParamId, t.Value)), hud.m_TaskLabels.Select(l => l.text));
		Assert.All(hud.m_TaskLabels.Append(hud.m_DayNightLabel), l => Assert.True(l.gameObject.activeSelf));
	}

	[Fact]
	public void CharacterMovesOverNewSplinesAndPauseFreezesIt()
	{
		StartStage();
		Vector3 start = Hero.transform.position;
		Engine.Run(2f);
		Assert.True(Hero.transform.position.x > start.x + 150f);

		CreateLandscapeManager land = CreateLandscapeManager.Instance;
		RageSpline[] splines = Field<RageSplineAsync[]>(land, "m_spline");
		for (int i = 0; i < 5; i++) // once round
		{
			// overNext is the spline three ahead of the current one, wrapping at five; with before
			// = 4, overNext is 2.
			int before = Field<int>(land, "m_currentSpline"), overNext = (before + 3) % 5;
			float stale = splines[overNext].transform.position.x;
			RageSpline s = splines[before];
			// GetPosition is local to the spline, so its world x is added. The hero lands 5 short
			// of the current spline's last point.
			MoveHeroTo(s.GetPosition(s.GetPointCount() - 1).x + s.transform.position.x - 5f);
			Engine.Run(0.2f);
			Assert.Equal((before + 1) % 5, Field<int>(land, "m_currentSpline"));
			// Passing a spline advances m_currentSpline by one and moves the spline three ahead
			// past both its old place and the spline two ahead.
			Assert.True(splines[overNext].transform.position.x > Math.Max(stale, splines[(before + 2) % 5].transform.position.x), "spline " + overNext);
		}

		Animation sun = GameObject.Find("Sun").animation;
		Vector3 velocity = Body.velocity;
		TestGame.Click("PauseButton");
		Assert.True(CoreStateMgr.Instance.m_IsPaused);
		Vector3 paused = Hero.transform.position;
		float runTime = Stage.RunTime;
		Engine.Run(1f);
		// While paused, the position, a zero velocity, RunTime and the stopped sun animation must
		// all hold after a second.
		Assert.Equal((paused, Vector3.zero, runTime, false), (Hero.transform.position, Body.velocity, Stage.RunTime, sun.IsPlaying("DayNightCycle")));

		TestGame.Click("PauseButton");
		// Unpausing restores the horizontal speed within 0.5.
		Assert.Equal(velocity.x, Body.velocity.x, 0.5f);
		Engine.Run(0.5f);
		Assert.True(Hero.transform.position.x > paused.x + 40f && Stage.RunTime > runTime && sun.IsPlaying("DayNightCycle"));
	}

	[Fact]
	public void TouchedCollectablesCountScoreAndGo()
	{
		StartStage();
		foreach (string name in new[] { "note", "double_note", "coin", "firefly" })
		{
			// The item is spawned at the hero, and a frame passes before it is touched.
			GameObject item = ItemDestroyManager.Instance.AddObject(Hero.transform.position, name);
			Engine.Frame();
			// The second touch in the same frame must not count the item again.
			item.SendMessage("OnTriggerEnter", Hero.collider);
			item.SendMessage("OnTriggerEnter", Hero.collider);
			Engine.Frame();
			// Unity's overloaded equality makes a destroyed object compare equal to null.
			Assert.True(item == null, name);
		}
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Stage.NotesCollected, Stage.DoubleNotesCollected, Stage.CoinsCollected, Stage.FireFliesCollected });
		// Global score is note 10 + double note 20 + coin 0 + firefly 50 = 80. The two notes give
		// 4 fever each, and the firefly gives 1 light.
		Assert.Equal((10 + 20 + 0 + 50, 4f + 4f, 1f), (Stage.GlobalScore, Stage.FeverScore, Stage.NightScore));
	}

	[Fact]
	public void NoLightAtNightEndsTheRunIntoTheMainMenu()
	{
		StartStage();
		PlayerData player = ClientInfo.Player.BaseData;
		player.Coins = 10;
		player.BoughtCoinMultiplier = true;
		List<TriggerData> triggers = Triggers;
		// Every trigger is marked as reached, so the run's end moves the player to level 2.
		for (int i = 0; i < triggers.Count; i++) player.CurrentTask.TriggerDoneList[i] = (int)triggers[i].Value;
		StageGameData run = Stage;
		// Three coins and one note are collected during the run.
		foreach (string item in new[] { "coin", "coin", "coin", "note" }) StageOperations.CollectItem(run, item);
		// in the air all day; level 2 then draws "26 seconds in the air" among its tasks
		Hero.SendMessage("OnCollisionEnter", new Collision());
		// Landing, leaving the ground and then tapping starts a jump that lasts the rest of the
		// day.
		Engine.Frame();
		Hero.SendMessage("OnCollisionExit", new Collision());
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
		// Reseeding the random generator on the level change makes level 2's drawn tasks the same
		// on every run.
		PlayerOperations.LevelChanged = () => UnityEngine.Random.seed = 6;
		List<string> log = TestGame.CaptureLog();

		// After one day the stage is in PM with no light; the hero is still jumping and more than
		// 30 s have been spent in the air.
		Engine.Run(Balance.DayDuration + 0.1f);
		Assert.Equal((DayPartTypes.PM, 0f, true), (run.CurrentDayPart, run.NightScore, Hero.m_isJumping));
		Assert.True(run.OverallJumpTime > 30f);
		// The run is stored as one HighscoreNew entry, [10, 1].
		Assert.Equal(new[] { 10, 1 }, player.HighscoreNew.Single());
		// Three coins are worth 2 each with the multiplier, so 10 + 6 = 16 coins, and the level is
		// 2.
		Assert.Equal((10 + 2 * 3, 2), (player.Coins, player.Level));
		Assert.Contains(TriggerTypes.OverallJumpDuration, Triggers.Select(t => t.Type));
		// The new task's progress starts at zero.
		Assert.Equal(new[] { 0, 0, 0 }, player.CurrentTask.TriggerDoneList);
		Assert.DoesNotContain(log, l => l.StartsWith("label ToasterText") || l.Contains("level_2"));

		// Three seconds later the main menu is shown and the character is gone.
		Engine.Run(3f);
		Assert.IsType<MainMenuController>(CoreUIMgr.Instance.CurrentGUIState);
		Assert.True(UnityEngine.Object.FindObjectOfType(typeof(MainCharacterController)) == null);
	}

	// ---- StageGameData, StageOperations

	[Fact]
	public void FeverModeStartsAndEndsAndMultipliesTheScore()
	{
		TestGame.NewPlayer();
		StageGameData s = Stage;
		int start = Balance.FeverModeStartScore;
		// One point short of the start score keeps Normal mode, and 10 points count as 10.
		s.ModifyFeverScore(start - 1);
		s.AddGlobalScore(10, false);
		Assert.Equal((GameModeTypes.Normal, 10), (s.CurrentMode, s.GlobalScore));
		s.ModifyFeverScore(1);
		s.AddGlobalScore(10, false);
		// Reaching the start score starts fever, and the next 10 points are multiplied by
		// FeverModeGlobalScoreModifier.
		Assert.Equal((GameModeTypes.Fever, 1, 10 + 10 * Balance.FeverModeGlobalScoreModifier), (s.CurrentMode, s.FeverModesStarted, s.GlobalScore));
		s.ModifyFeverTime(3f);
		// Falling back to a fever score of 1 keeps fever; only reaching 0, clamped from -4, ends
		// it.
		s.ModifyFeverScore(-(start - 1));
		Assert.Equal(GameModeTypes.Fever, s.CurrentMode);
		s.ModifyFeverScore(-5f);
		Assert.Equal((GameModeTypes.Normal, 0f), (s.CurrentMode, s.FeverScore));
		s.ModifyFeverScore(start);
		// Starting fever a second time counts 2 and resets FeverTime from 3 to 0.
		Assert.Equal((GameModeTypes.Fever, 2, 0f), (s.CurrentMode, s.FeverModesStarted, s.FeverTime));
	}

	[Fact]
	public void DaysNightsAndTheLight()
	{
		TestGame.NewPlayer();
		StageGameData s = Stage;
		int raised = 0;
		s.NightScoreZero += (sender, e) => raised++;
		s.ModifyNightScore(-1f);
		// Going below zero clamps the light to 0 and does not raise NightScoreZero in AM.
		Assert.Equal((0f, 0), (s.NightScore, raised));
		s.ModifyNightScore(Balance.NightMaxScore + 2);
		// The light is capped at NightMaxScore.
		Assert.Equal(Balance.NightMaxScore, s.NightScore);
		s.AddGlobalScore(10, false);
		s.ModifyNightScore(-0.5f);
		s.AddGlobalScore(10, false);
		// At full light 10 points are multiplied; half a point less and they count as a plain 10.
		Assert.Equal(10 * Balance.NightMaxScoreGlobalScoreModifier + 10, s.GlobalScore);

		Assert.Equal((DayPartTypes.AM, 1, 0), (s.CurrentDayPart, s.CurrentDayCount, s.CurrentNightCount));
		s.SwitchDayPart(DayPartTypes.PM);
		// Switching to PM counts a night, and switching to AM counts a day.
		Assert.Equal((DayPartTypes.PM, 1, 1), (s.CurrentDayPart, s.CurrentDayCount, s.CurrentNightCount));
		s.ModifyNightScore(-10f);
		// Reaching zero at night raises NightScoreZero once; the 1 → 0 dip after it raises nothing
		// more.
		Assert.Equal((0f, 1), (s.NightScore, raised));
		s.ModifyNightScore(1f);
		s.ModifyNightScore(-1f);
		StageOperations.SwitchDayTime(s, DayPartTypes.AM);
		Assert.Equal((DayPartTypes.AM, 2, 1, 1), (s.CurrentDayPart, s.CurrentDayCount, s.CurrentNightCount, raised));
	}

	// {group, slot} picks of TaskBalancingDataProvider's groups
	static List<int> GiveTask(params int[] picks)
	{
		PlayerData player = ClientInfo.Player.BaseData;
		player.TaskRands = Enumerable.Range(0, 3).Select(i => new[] { picks[2 * i], picks[2 * i + 1] }).ToList();
		TaskTable.SetValue(null, null);
		TaskOperations.GenerateTask(player, "level_" + player.Level);
		return player.CurrentTask.TriggerDoneList;
	}

	[Fact]
	public void EachStatRegistersItsTriggerWithItsOperation()
	{
		// level 1 targets are not reached here
		TestGame.NewPlayer();
		StageGameData s = Stage;
		List<int> done = GiveTask(0, 0, 0, 1, 4, 0); // notes, fireflies, double notes: Set
		s.NotesCollected = 5;
		s.FireFliesCollected = 2;
		s.DoubleNotesCollected = 7;
		// Set keeps the last value: 5 notes then 3 leaves 3.
		s.NotesCollected = 3;
		Assert.Equal(new[] { 3, 2, 7 }, done);

		done = GiveTask(4, 1, 2, 0, 1, 0); // coins (Set), score (MaxSet), fever starts (Increment)
		s.CoinsCollected = 4;
		// MaxSet keeps 200 against a score of 100, then takes 250 once the score reaches 250.
		done[1] = 200;
		s.AddGlobalScore(100, true);
		Assert.Equal(200, done[1]);
		s.AddGlobalScore(150, true);
		// The changes 50, -50, 50 start fever twice, so the Increment counter reads 2.
		foreach (float f in new[] { 50f, -50f, 50f }) s.ModifyFeverScore(f);
		Assert.Equal(new[] { 4, 250, 2 }, done);

		done = GiveTask(1, 1, 3, 2, 5, 1); // fever time, run minutes, jump time: MaxSet
		s.ModifyFeverTime(1.5f);
		// Run minutes count whole minutes: 59 s is 0, and 61 s is 1.
		s.ModifyRunTime(59f);
		Assert.Equal(0, done[1]);
		s.ModifyRunTime(2f);
		s.ModifyJumpTime(1.5f);
		s.ModifyJumpTime(0f); // the jump ends
		s.ModifyJumpTime(0.9f);
		// JumpTime restarts after a jump ends, yet the stored best stays the 1.5 s jump, truncated
		// to 1, as are 1.5 s of fever.
		Assert.Equal(0.9f, s.JumpTime);
		Assert.Equal(new[] { 1, 1, 1 }, done);

		done = GiveTask(5, 0, 3, 0, 3, 1); // all jumps (MaxSet), days and nights (Increment)
		// Overall jump time adds 1.5 + 1 = 2.5, stored as 2. Then one PM and one AM add a night
		// and a day.
		foreach (float t in new[] { 1.5f, 0f, 1f }) s.ModifyOverallJumpTime(t);
		s.SwitchDayPart(DayPartTypes.PM);
		s.SwitchDayPart(DayPartTypes.AM);
		Assert.Equal(new[] { 2, 1, 1 }, done);
	}

	[Fact]
	public void CollectItemCountsAndAddsItsPoints()
	{
		TestGame.NewPlayer();
		StageGameData s = Stage;
		void Collect(string item, int times = 1) { for (int i = 0; i < times; i++) StageOperations.CollectItem(s, item); }
		Collect("note", 12);
		// Each note gives 10 points and 4 fever: 12 notes make 120 and 48, still short of fever.
		Assert.Equal((12, 48f, 120, GameModeTypes.Normal), (s.NotesCollected, s.FeverScore, s.GlobalScore, s.CurrentMode));
		Collect("double_note"); // its own points doubled
		Assert.Equal((1, GameModeTypes.Fever, 160), (s.DoubleNotesCollected, s.CurrentMode, s.GlobalScore));
		Collect("firefly", 3); // never multiplied
		// Three fireflies add 150 points and 3 light.
		Assert.Equal((3, 3f, 310), (s.FireFliesCollected, s.NightScore, s.GlobalScore));
		Collect("note"); // fever and full light
		// With fever and full light, a note's 10 points become 40.
		Assert.Equal(350, s.GlobalScore);
	}

	// ---- the stage's scripts

	[Fact]
	public void CollectablesArePlacedByTheZonesChances()
	{
		Engine.Reset();
		TestGame.NewPlayer();
		ItemDestroyManager items = null;
		RageSpline spline = null;
		Engine.Load(() =>
		{
			items = Make<ItemDestroyManager>("Items");
			Set(items, "m_Prefabs", new[] { "note", "double_note", "coin", "firefly" }.Select(Engine.Prefab).ToArray());
			spline = Make<RageSpline>("Spline");
			spline.AddPoint(0, Vector3.zero, Vector3.right);
			spline.AddPoint(1, V(1000f, 0f), Vector3.right);
		});
		Transform Last() => items.transform.GetChild(items.transform.childCount - 1);
		string[] Placed(Action place)
		{
			int before = items.transform.childCount;
			place();
			return Enumerable.Range(before, items.transform.childCount - before).Select(i => items.transform.GetChild(i).name).ToArray();
		}
		string[] OnSpline(List<InteractiveObjectContainer> at, ZoneCreationBalancingData zone, int nextWaterIn) => Placed(() => CreateCollectableItems.CreateOnSpline(spline, at, zone, nextWaterIn));
		string[] OnLeaves(ZoneCreationBalancingData zone) => Placed(() => CreateCollectableItems.CreateCollectableItemsForLeafs(new List<Vector3> { V(10f, 0f), V(20f, 0f), V(30f, 0f) }, zone, spline));
		// One plant for each InteractiveObjectTypes value, spaced 100 apart along x.
		var plants = Enum.GetValues<InteractiveObjectTypes>().Select((t, i) => new InteractiveObjectContainer(V(100f * i, 0f), t)).ToList();

		string[] placed = OnSpline(plants, new ZoneCreationBalancingData(), 2);
		// A zone with all chances at zero places only notes, more than 30 of them.
		Assert.True(placed.Length > 30 && placed.All(n => n == "note"));

		var sure = new ZoneCreationBalancingData { CoinChanceNormalEasy = 100, FireFlyChanceEasy = 100, FireFlyChancePowerPlant = 100 };
		placed = OnSpline(plants, sure, 2);
		int slots = placed.Length - 3; // + 3 power plants
		// With sure chances, every eighth slot gets a firefly and the rest get coins, plus one
		// firefly per power plant; 43 placed gives 40 slots, so 5 + 3 fireflies and 35 coins.
		Assert.Equal(slots / 8 + 3, placed.Count(n => n == "firefly"));
		Assert.Equal(slots - slots / 8, placed.Count(n => n == "coin"));
		// The last item placed sits at (400, 120).
		Assert.Equal(V(400f, 120f), Last().position);
		Assert.DoesNotContain("firefly", OnSpline(plants.Take(2).ToList(), sure, 0)); // water ahead: hard chance

		var leafZone = new ZoneCreationBalancingData { DoubleNoteChanceEasy = 100, CoinChanceFeverEasy = 100, FireFlyChanceEasy = 100 };
		// Outside fever the leaves get double notes and then a firefly; in fever the coin chance
		// takes the double notes' place.
		Assert.Equal(new[] { "double_note", "double_note", "firefly" }, OnLeaves(leafZone));
		Stage.ModifyFeverScore(Balance.FeverModeStartScore);
		Assert.Equal(new[] { "coin", "coin", "firefly" }, OnLeaves(leafZone));
	}

	[Fact]
	public void PlantsBoostWithinCapsAndTheBerryBushCarries()
	{
		StartStage();
		MoveHeroTo(0f);
		GameObject mushroom = ItemDestroyManager.Instance.AddObject(V(50f, 0f), "Mushroom_Big_01"); // boost (20, 200)
		GameObject bounce = ItemDestroyManager.Instance.AddObject(V(300f, 40f), "bouncemushroom");
		GameObject bush = ItemDestroyManager.Instance.AddObject(V(60f, 0f), "BerryBush_01"); // (350, 60), 2 x 0.5 s
		Engine.Frame();
		Vector3 Touch(GameObject plant, float x, float y) { Body.velocity = V(x, y); plant.SendMessage("OnTriggerEnter", Hero.collider); return Body.velocity; }

		// A mushroom sets vx + 20 and |vy| + 200, so (150, -80) becomes (170, 280).
		Assert.Equal(V(170f, 280f), Touch(mushroom, 150f, -80f)); // |vy| + boost
		// (490, -150) would give (510, 350); both parts are capped, to 500 and 300.
		Assert.Equal(V(500f, 300f), Touch(mushroom, 490f, -150f));
		Assert.Equal(V(500f, 300f), Touch(bounce, 120f, -300f)); // the cap
		// The bounce mushroom also moves the hero to (300, 70).
		Assert.Equal(V(300f, 70f), Hero.transform.position);

		MoveHeroTo(100f);
		// The bush first pushes down at -200, then carries the hero at (350 less 5 × 0.02, 60)
		// until the velocity drops below 60 after 1.2 s.
		Assert.Equal(-200f, Touch(bush, 150f, 100f).y);
		Engine.Run(0.9f);
		Assert.Equal(350f - 5f * 0.02f, Body.velocity.x, 0.01f);
		Assert.Equal(60f, Body.velocity.y);
		Engine.Run(0.3f);
		Assert.True(Body.velocity.y < 60f);
		// A direct TriggerBerryBush call with 800 gives a carried x speed of 550 less the same
		// damping.
		Hero.TriggerBerryBush(1f, V(800f, 0f));
		Engine.Frame();
		Assert.Equal(550f - 5f * 0.02f, Body.velocity.x, 0.01f);
	}

	[Fact]
	public void TheConeFlowerSwallowsAndSpitsAtItsBodyTriggerAndTheCurlyStaffOpensItsChute()
	{
		StartStage();
		MoveHeroTo(0f);
		GameObject cone = ItemDestroyManager.Instance.AddObject(V(200f, 0f), "ConeFlower_01");
		GameObject staff = ItemDestroyManager.Instance.AddObject(V(900f, 20f), "CurlyStaff_01");
		Engine.Frame();

		cone.SendMessage("OnTriggerEnter", Hero.collider);
		// The cone hides the character animation and holds the hero at its anchor; the hero
		// reappears between 0.5 and 0.7 s, moving up faster than 200.
		Assert.False(Hero.m_CurrCharAnim.gameObject.activeSelf);
		Assert.Equal(cone.GetComponent<ConeFlower>().m_Anchor.position, Hero.transform.position);
		Engine.Run(0.5f);
		Assert.False(Hero.m_CurrCharAnim.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.True(Hero.m_CurrCharAnim.gameObject.activeSelf);
		Assert.True(Body.velocity.y > 200f);

		GameObject chute = staff.transform.Find("Chute").gameObject;
		Assert.False(chute.activeSelf);
		staff.SendMessage("OnTriggerEnter", Hero.collider);
		// The chute child stays inactive until the staff is touched, and the touch snaps the
		// hero's x to 900.
		Assert.True(chute.activeSelf);
		Assert.Equal(900f, Hero.transform.position.x);
	}

	[Fact]
	public void CharacterJumpsAndKeepsItsSpeedLimits()
	{
		StartStage();
		MoveHeroTo(0f);
		Vector3 After(float x, float y) { Body.velocity = V(x, y); Engine.Frame(); return Body.velocity; }
		void Contact(bool land) => Hero.SendMessage(land ? "OnCollisionEnter" : "OnCollisionExit", new Collision());
		void LandAndLeave() { Contact(true); Engine.Frame(); Contact(false); }
		void Tap() { Input.SetMouseButton(0, true); Engine.Frame(); Input.SetMouseButton(0, false); Engine.Frame(); }

		// A horizontal speed below 100 is raised to 100, and 1000 is damped to 400 less 5 × 0.02.
		// Vertical speed is held within ±350.
		Assert.Equal(100f, After(10f, 0f).x);
		Assert.Equal(400f - 5f * 0.02f, After(1000f, 1000f).x, 0.001f); // damped above 200
		Assert.Equal(350f, Body.velocity.y);
		Assert.Equal(-350f, After(150f, -1000f).y);

		After(150f, -10f); // a soft landing: no bounce
		LandAndLeave();
		Engine.Run(0.1f);
		Tap(); // 0.14 s after leaving the ground
		// A tap 0.14 s after leaving the ground still jumps, with a vertical speed of 20.
		Assert.Equal((true, 20f), (Hero.m_isJumping, Body.velocity.y));

		LandAndLeave();
		Engine.Run(0.2f);
		Body.velocity = V(150f, -10f);
		Tap(); // 0.24 s: too late
		Assert.False(Hero.m_isJumping);
		Assert.True(Body.velocity.y < 0f);
		Engine.Run(0.1f);
		Contact(true); // 0.12 s after the release
		// After a tap that came too late, a landing 0.12 s after the release still starts the
		// jump.
		Assert.Equal((true, 20f), (Hero.m_isJumping, Body.velocity.y));

		Engine.Run(0.3f);
		Tap(); // in the air
		Engine.Run(0.3f);
		Contact(true); // 0.32 s after the release
		// Landing 0.32 s after the release does not start a jump.
		Assert.False(Hero.m_isJumping);
	}

	[Fact]
	public void StageSwitchesDayPartsAndDrainsLightAndFever()
	{
		Engine.Reset();
		TestGame.NewPlayer();
		Core();
		StageGameData s = Stage;
		int raised = 0;
		s.NightScoreZero += (sender, e) => raised++;
		// Core supplies the CoreStateMgr that StageController runs against.
		Engine.Load(() => Make<StageController>("Stage"));
		s.ModifyFeverScore(Balance.FeverModeStartScore);
		Engine.Run(1f);
		// Fever loses FeverScoreReductionPerSecond each second; from 50, one second leaves 50
		// minus that rate, with FeverTime at 1.
		Assert.Equal(50f - Balance.FeverScoreReductionPerSecond, s.FeverScore, 0.01f);
		Assert.Equal(1f, s.FeverTime, 0.01f);
		Engine.Run(7f);
		Assert.Equal((GameModeTypes.Normal, 0f), (s.CurrentMode, s.FeverScore));

		s.ModifyNightScore(Balance.NightMaxScore);
		while (s.CurrentDayPart == DayPartTypes.AM) Engine.Frame();
		Assert.Equal(Balance.DayDuration, Time.time, 0.05f);
		// PM begins at DayDuration, with the light still at 3 and the night counted.
		Assert.Equal((3f, 1), (s.NightScore, s.CurrentNightCount));
		Engine.Run(1f);
		Assert.Equal(3f - Balance.NightScoreReductionPerSecond, s.NightScore, 0.01f);

		while (s.CurrentDayPart == DayPartTypes.PM) Engine.Frame();
		Assert.Equal(Balance.DayDuration + Balance.NightDuration, Time.time, 0.05f);
		// AM begins at DayDuration + NightDuration, with the light drained to 0, NightScoreZero
		// raised once and day 2 counted.
		Assert.Equal((0f, 1, 2), (s.NightScore, raised, s.CurrentDayCount));
		Engine.Frame();
		Assert.True(s.DayPartPercent < 0.01f);
	}

	[Fact]
	public void DayCycleColourIndex()
	{
		Engine.Reset();
		TestGame.NewPlayer();
		Core();
		Color[] sky = { Color.red, Color.green, Color.blue, Color.black };
		DayCycleController day = null;
		Engine.Load(() => SetAll(day = Make<DayCycleController>("DayCycle"),
			"m_ChangeTime", new[] { 0.25f, 0.5f, 1f }, "m_SkyColor", sky, "m_FillColor", sky, "m_SkyMat", new Material(), "m_Mats", new[] { new Material() }));
		// The thresholds 0.25, 0.5 and 1 give the index, and the blend is the fraction of that
		// band: 0.3 gives index 1 and (0.3 - 0.25) / 0.25 = 0.2, 0.5 stays at index 1 with blend
		// 1, and 1.2 is held at index 2 with blend 1.
		foreach (var (percent, index, blend) in new[] { (0.1f, 0, 0.4f), (0.3f, 1, 0.2f), (0.5f, 1, 1f), (0.75f, 2, 0.5f), (1.2f, 2, 1f) })
		{
			Stage.DayPartPercent = percent;
			Engine.Frame();
			Assert.Equal(index, Field<int>(day, "m_currentIndex"));
			string colour = Color.Lerp(sky[index], sky[index + 1], blend).ToString();
			// The sky material and every material in m_Mats get the same colour.
			Assert.Equal((colour, colour), (day.m_SkyMat.GetColor("_Color").ToString(), day.m_Mats[0].GetColor("_Color").ToString()));
		}
	}

	[Fact]
	public void DeepestValleyAhead()
	{
		Engine.Reset();
		GameObject go = new GameObject("Landscape");
		go.SetActive(false); // no Awake
		CreateLandscapeManager land = go.AddComponent<CreateLandscapeManager>();
		RageSplineAsync Spline(float x, params float[] ys)
		{
			RageSplineAsync s = new GameObject("Spline").AddComponent<RageSplineAsync>();
			s.transform.position = V(x, 0f);
			for (int i = 0; i < ys.Length; i++) s.AddPoint(i, V(100f * i, ys[i]), Vector3.right);
			return s;
		}
		land.m_SplineCount = 2;
		Set(land, "m_spline", new[] {
			Spline(0f, 0f, -50f, -80f, -20f, -300f),         // ends in a water dip
			Spline(400f, -350f, -40f, -60f, -10f, -100f) }); // starts in one

		// From x 100 the deepest point is -80; the -300 at the end of spline 0 and the -350 at the
		// start of spline 1 are not counted.
		Assert.Equal(-80f, land.GetNextDeepestValley(100f));
		Assert.Equal(-100f, land.GetNextDeepestValley(250f)); // 600 and 800
		// Asked from 150 after the call from 250, the result is still -100, so the answer depends
		// on earlier calls.
		Assert.Equal(-100f, land.GetNextDeepestValley(150f)); // kept until 600
	}
}
