using System.Collections;
using LH.DataModels;
using MeldeTroLib.Text;
using UnityEngine;

/// <summary>
/// Loads the GUI scenes at start and after a stage, and the stage scene when a stage starts.
/// </summary>
public class StartupLoadingMgr : MonoBehaviour
{
	private static readonly string[] m_GUIScenes = {
		"Popups", "Menu_Background", "Menu_Main", "Menu_Extras", "Menu_Options",
		"Menu_Help", "Menu_IAP", "Menu_Tasks", "Menu_Highscore", "Menu_MyHoppetee"
	};

	public void StartIntro()
	{
		ClientInfo.Player.BaseData.IntroPlayed = true;
		ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
		CoreStateMgr.Instance.AsynchStatusController.ShowGlobalLoading(LocaHelper.Tr("loading_desc", "Lade"));
		StartInitialLoadingChain();
	}

	public void StartInitialLoadingChain()
	{
		StartCoroutine(InitialLoadingChain());
	}

	private IEnumerator InitialLoadingChain()
	{
		foreach (string scene in m_GUIScenes)
		{
			// The toaster lives under CoreStateMgr and stays when the menus are cleared for a stage.
			if (scene == "Popups" && CoreUIMgr.Instance.m_ToasterController != null)
			{
				continue;
			}
			yield return Application.LoadLevelAdditiveAsync(scene);
			CoreUIMgr.Instance.AddGUIScene(scene);
		}

		CoreUIMgr.Instance.Initialized = true;

		// Back from a stage, CoreUIMgr's start has run already, so the menu is shown from here.
		if (CoreStateMgr.Instance.m_StageRootIsSet)
		{
			CoreStateMgr.Instance.m_StageRootIsSet = false;
			CoreUIMgr.Instance.StartToMenu();
		}
	}

	public IEnumerator LoadingGameLevels()
	{
		yield return Application.LoadLevelAdditiveAsync("Stage" + CoreStateMgr.Instance.m_LevelSelected);
	}
}
