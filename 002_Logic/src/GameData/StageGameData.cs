/*
 * Holds the running stage's counters and turns each change into a task-trigger call on the
 * player's profile. Collection counters report their new total with Set, while score and durations
 * report with MaxSet. Day, night and fever starts report their running counts with Increment. The
 * mode and the end-of-run flag are shared state: fever mode gates the score multipliers, and once
 * the night-score event has fired, Register drops every later report.
 */
using System;
using System.Collections.Generic;

namespace LH.GameData
{
	/// <summary>
	/// Score and clock of the run being played. Every stat registers its task trigger as it changes,
	/// until the run has ended (NightScoreZero), so the level-up's new tasks start from zero.
	/// The numbers come from GlobalBalancingDataProvider.
	/// </summary>
	public class StageGameData
	{
		/// <summary>
		/// Raised at most once per instance, from ModifyNightScore, when the light reaches zero
		/// during PM.
		/// </summary>
		public event EventHandler NightScoreZero;

		public List<string> BoughtPlaceables = new List<string>();

		public GameModeTypes CurrentMode = GameModeTypes.Normal;
		public DayPartTypes CurrentDayPart = DayPartTypes.AM;
		public float DayPartPercent;
		/// <summary>
		/// Counts from 1 for the day the run starts in, so the first switch to AM reports 2.
		/// </summary>
		public int CurrentDayCount = 1;
		public int CurrentNightCount;
		public int FeverModesStarted;

		public int GlobalScore { get; private set; }
		public float FeverScore { get; private set; }
		public float NightScore { get; private set; }
		public float RunTime { get; private set; }
		public float JumpTime { get; private set; }
		public float OverallJumpTime { get; private set; }
		public float FeverTime { get; private set; }

		private int m_notesCollected;
		private int m_doubleNotesCollected;
		private int m_fireFliesCollected;
		private int m_coinsCollected;
		/// <summary>
		/// Never reset once set: it stops any further NightScoreZero event and every later trigger
		/// registration.
		/// </summary>
		private bool m_nightScoreZeroRaised;

		public int NotesCollected
		{
			get { return m_notesCollected; }
			// Reports the new total, not the step: setting 5 then 6 registers Set 5 then Set 6 for
			// "note".
			set { m_notesCollected = value; RegisterCollected("note", value); }
		}

		public int DoubleNotesCollected
		{
			get { return m_doubleNotesCollected; }
			set { m_doubleNotesCollected = value; RegisterCollected("double_note", value); }
		}

		public int FireFliesCollected
		{
			get { return m_fireFliesCollected; }
			set { m_fireFliesCollected = value; RegisterCollected("firefly", value); }
		}

		public int CoinsCollected
		{
			get { return m_coinsCollected; }
			set { m_coinsCollected = value; RegisterCollected("coin", value); }
		}

		/// <summary>
		/// Fever mode starts when the score reaches FeverModeStartScore and ends when it drains to 0.
		/// </summary>
		public void ModifyFeverScore(float value)
		{
			// Floored at 0 but not capped above: 3 plus -10 gives 0.
			FeverScore = Math.Max(0f, FeverScore + value);

			if (CurrentMode == GameModeTypes.Normal && FeverScore >= GlobalBalancingDataProvider.FeverModeStartScore)
			{
				CurrentMode = GameModeTypes.Fever;
				FeverModesStarted++;
				// Restarting the timer makes FeverModeDuration measure only the current fever
				// spell.
				FeverTime = 0f;
				Register(TriggerTypes.FeverModeStarted, TriggerOperationType.Increment, FeverModesStarted);
			}
			else if (CurrentMode == GameModeTypes.Fever && FeverScore <= 0f)
			{
				CurrentMode = GameModeTypes.Normal;
			}
		}

		/// <summary>
		/// The light stays within 0..NightMaxScore; running out of it at night ends the run, once.
		/// </summary>
		public void ModifyNightScore(float value)
		{
			// With a NightMaxScore of 100, 95 + 10 becomes 100 and 5 - 20 becomes 0.
			NightScore = Math.Min(GlobalBalancingDataProvider.NightMaxScore, Math.Max(0f, NightScore + value));

			// A zero light in AM does nothing, and the flag keeps later zero hits at night from
			// raising the event again.
			if (NightScore <= 0f && CurrentDayPart == DayPartTypes.PM && !m_nightScoreZeroRaised)
			{
				m_nightScoreZeroRaised = true;
				if (NightScoreZero != null)
				{
					NightScoreZero(this, EventArgs.Empty);
				}
			}
		}

		public void AddGlobalScore(int points, bool isFireFly)
		{
			float score = points;
			// A firefly's own points are not multiplied: it is what fills the light.
			if (!isFireFly)
			{
				if (CurrentMode == GameModeTypes.Fever)
				{
					score *= GlobalBalancingDataProvider.FeverModeGlobalScoreModifier;
				}
				// The two modifiers stack: in fever with a full light, the points are multiplied
				// by both before truncation.
				if (NightScore >= GlobalBalancingDataProvider.NightMaxScore)
				{
					score *= GlobalBalancingDataProvider.NightMaxScoreGlobalScoreModifier;
				}
			}
			// The cast truncates, so any fractional part of the bonus is lost on each call.
			GlobalScore += (int)score;
			Register(TriggerTypes.ScoreReached, TriggerOperationType.MaxSet, GlobalScore);
		}

		public void SwitchDayPart(DayPartTypes dayPart)
		{
			CurrentDayPart = dayPart;
			if (dayPart == DayPartTypes.AM)
			{
				CurrentDayCount++;
				Register(TriggerTypes.DaysCompleted, TriggerOperationType.Increment, CurrentDayCount);
			}
			else
			{
				CurrentNightCount++;
				Register(TriggerTypes.NightsCompleted, TriggerOperationType.Increment, CurrentNightCount);
			}
		}

		public void ModifyRunTime(float deltaTime)
		{
			RunTime += deltaTime;
			// Whole minutes: 125 seconds of run time registers 2.
			Register(TriggerTypes.RunDuration, TriggerOperationType.MaxSet, (int)(RunTime / 60f));
		}

		/// <summary>
		/// A zero delta ends the current jump.
		/// </summary>
		public void ModifyJumpTime(float deltaTime)
		{
			// Any non-zero delta extends the current jump; the trigger gets whole seconds, so 1.9
			// s registers 1.
			JumpTime = deltaTime == 0f ? 0f : JumpTime + deltaTime;
			Register(TriggerTypes.JumpDuration, TriggerOperationType.MaxSet, (int)JumpTime);
		}

		public void ModifyOverallJumpTime(float deltaTime)
		{
			OverallJumpTime += deltaTime;
			Register(TriggerTypes.OverallJumpDuration, TriggerOperationType.MaxSet, (int)OverallJumpTime);
		}

		public void ModifyFeverTime(float deltaTime)
		{
			FeverTime += deltaTime;
			Register(TriggerTypes.FeverModeDuration, TriggerOperationType.MaxSet, (int)FeverTime);
		}

		private void RegisterCollected(string nameId, int count)
		{
			Register(TriggerTypes.Collect, TriggerOperationType.Set, count, nameId);
		}

		private void Register(TriggerTypes type, TriggerOperationType operation, int value, string paramId = "")
		{
			// After the night-score event has fired, no further stat change reaches the profile's
			// tasks.
			if (m_nightScoreZeroRaised) return;
			TaskOperations.RegisterTrigger(ClientInfo.Player.BaseData, type, paramId, operation, value);
		}
	}
}
