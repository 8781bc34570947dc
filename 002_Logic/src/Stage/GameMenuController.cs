/*
 * Drives the in-game HUD labels from the current StageGameData and the active task's balancing
 * entry. Awake registers the controller with CoreStateMgr and hides every label.
 * ShowDayNightCounter then turns on per-frame polling, and ShowStartUpTasks fills the task labels
 * and hides them again after m_TaskShowTime. The pause button only toggles CoreStateMgr's pause
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using LH.DataModels;
using LH.GameData;
using MeldeTroLib.Text;
using UnityEngine;

/// <summary>
/// The in-game HUD: the day/night counter, the current task's lines at the start of a run and the
/// pause button.
/// </summary>
public class GameMenuController : MonoBehaviour
{
	public UILabel m_DayNightLabel;
	public UILabel[] m_TaskLabels;
	public UIInputTrigger PauseButton;

	// Seconds the task lines stay on screen after the start of the run.
	public float m_TaskShowTime = 5.0f;

	private bool m_showCounter = false;
	private DayPartTypes m_shownDayPart;
	/// <summary>
	/// -1 matches no real count, so nothing counts as already shown.
	/// </summary>
	private int m_shownCount = -1;

	void Awake()
	{
		CoreStateMgr.Instance.m_IngameMenuController = this;

		// Removing before adding guarantees a single subscription to the button.
		PauseButton.Clicked -= PauseButton_Clicked;
		PauseButton.Clicked += PauseButton_Clicked;

		m_DayNightLabel.gameObject.active = false;
		foreach (UILabel label in m_TaskLabels)
		{
			label.gameObject.active = false;
		}
	}

	void Update()
	{
		if (!m_showCounter)
			return;

		StageGameData stage = ClientInfo.Player.CurrentStage;
		int count = stage.CurrentDayPart == DayPartTypes.AM ? stage.CurrentDayCount : stage.CurrentNightCount;
		// Relabels only when the part of day or its counter has changed, instead of rebuilding the
		// text every frame.
		if (stage.CurrentDayPart != m_shownDayPart || count != m_shownCount)
		{
			UpdateDayNightCounter();
		}
	}

	public void ShowDayNightCounter()
	{
		m_showCounter = true;
		m_DayNightLabel.gameObject.active = true;
		UpdateDayNightCounter();
	}

	private void UpdateDayNightCounter()
	{
		StageGameData stage = ClientInfo.Player.CurrentStage;
		m_shownDayPart = stage.CurrentDayPart;
		// Shows the day count in AM and the night count in PM; for example, after the first switch
		// to PM this is 1.
		m_shownCount = m_shownDayPart == DayPartTypes.AM ? stage.CurrentDayCount : stage.CurrentNightCount;

		Dictionary<string, string> parameter = new Dictionary<string, string>();
		// The "{value}" placeholder in the localized text is replaced with the count.
		parameter.Add("{value}", m_shownCount.ToString());
		m_DayNightLabel.text = LocaHelper.Tr(m_shownDayPart == DayPartTypes.AM ? "day_reached" : "night_reached", parameter);
	}

	/// <summary>
	/// One label per trigger of the current task; labels beyond the trigger count stay hidden.
	/// </summary>
	public void ShowStartUpTasks()
	{
		List<TriggerData> triggers = TaskBalancingDataProvider.GetBalancingData(ClientInfo.Player.BaseData.CurrentTask.NameId).TriggerList;

		for (int i = 0; i < m_TaskLabels.Length; i++)
		{
			bool used = i < triggers.Count;
			m_TaskLabels[i].gameObject.active = used;
			if (used)
			{
				m_TaskLabels[i].text = LocaConverter.GetTaskLabelText(triggers[i].Type, triggers[i].ParamId, triggers[i].Value);
			}
		}

		// Calling this again starts another hide timer; the earliest pending one hides the labels.
		StartCoroutine(HideStartUpTasks());
	}

	private IEnumerator HideStartUpTasks()
	{
		yield return new WaitForSeconds(m_TaskShowTime);

		foreach (UILabel label in m_TaskLabels)
		{
			label.gameObject.active = false;
		}
	}

	private void PauseButton_Clicked()
	{
		CoreStateMgr.Instance.m_IsPaused = !CoreStateMgr.Instance.m_IsPaused;
		Debug.Log(CoreStateMgr.Instance.m_IsPaused ? "Game paused" : "Game resumed");
	}

	private void OnDestroy()
	{
		PauseButton.Clicked -= PauseButton_Clicked;
	}
}
