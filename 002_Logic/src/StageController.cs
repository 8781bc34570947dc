/*
 * Binds the stage to the shared CoreStateMgr on Awake and caches the player's current stage in a
 * static field, then on each unpaused frame advances the stage run time, a day/night clock and the
 * fever timers. Entering pause stops the DayNightCycle sun animation once, and leaving pause plays
 * it again.
 */
using LH.GameData;
using UnityEngine;

public class StageController : MonoBehaviour
{
	private float m_elapsedTime;

	public static StageGameData m_currentStage;

	[SerializeField]
	private Animation m_SunAnimation;

	private bool m_WasPaused;

	public bool passedTaskTreshold;

	public void Awake()
	{
		Debug.Log("Awake StageController");
		CoreStateMgr.Instance.m_StageRoot = base.gameObject.transform;
		CoreStateMgr.Instance.m_StageRootIsSet = true;
		CoreStateMgr.Instance.AddToRoot(base.gameObject.transform);
		CoreStateMgr.Instance.m_StageController = this;
		this.m_elapsedTime = 0f;
		// Static and shared; Update and its helpers dereference it, so Awake must run before the
		// first Update.
		StageController.m_currentStage = ClientInfo.Player.CurrentStage;
	}

	public void Update()
	{
		if (CoreStateMgr.Instance.m_IsPaused)
		{
			if (!this.m_WasPaused)
			{
				this.m_WasPaused = true;
				this.m_SunAnimation.Stop("DayNightCycle");
			}
			return;
		}
		if (this.m_WasPaused && !CoreStateMgr.Instance.m_IsPaused)
		{
			this.m_WasPaused = false;
			this.m_SunAnimation.Play("DayNightCycle");
		}
		if (CoreStateMgr.Instance.m_IsPaused)
		{
			return;
		}
		this.m_elapsedTime += Time.deltaTime;
		StageController.m_currentStage.ModifyRunTime(Time.deltaTime);
		this.UpdateDayPart();
		this.UdateFeverMode();
	}

	private void UpdateDayPart()
	{
		// With a 60 s day and 40 s night, an elapsed time of 70 gives a percent of 0.7 and
		// switches AM to PM; in PM, 101 gives 1.01, switches back to AM and wraps the elapsed time
		// to 1.
		StageController.m_currentStage.DayPartPercent = this.m_elapsedTime / (GlobalBalancingDataProvider.DayDuration + GlobalBalancingDataProvider.NightDuration);
		if (StageController.m_currentStage.CurrentDayPart == DayPartTypes.AM)
		{
			if (this.m_elapsedTime > GlobalBalancingDataProvider.DayDuration)
			{
				StageOperations.SwitchDayTime(StageController.m_currentStage, DayPartTypes.PM);
			}
		}
		else if (StageController.m_currentStage.DayPartPercent > 1f)
		{
			StageOperations.SwitchDayTime(StageController.m_currentStage, DayPartTypes.AM);
			this.m_elapsedTime -= GlobalBalancingDataProvider.DayDuration + GlobalBalancingDataProvider.NightDuration;
		}
		else
		{
			StageController.m_currentStage.ModifyNightScore(-(GlobalBalancingDataProvider.NightScoreReductionPerSecond * Time.deltaTime));
		}
	}

	private void UdateFeverMode()
	{
		// Fever time and fever score change only while the stage is in Fever mode.
		if (StageController.m_currentStage.CurrentMode == GameModeTypes.Fever)
		{
			StageController.m_currentStage.ModifyFeverTime(Time.deltaTime);
			StageController.m_currentStage.ModifyFeverScore(-(GlobalBalancingDataProvider.FeverScoreReductionPerSecond * Time.deltaTime));
		}
	}
}
