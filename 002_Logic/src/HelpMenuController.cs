/*
 * Runs a four-step help screen. The Next and Previous coroutines play a step-switch clip, move
 * currentStep within 0 to 3, show or hide the arrow buttons by scale, and start each step's
 * animations; blockButtons ignores clicks while a switch runs. Step 0 loops a Hoppy walk, run and
 * jump demo, and step 3 loops a plant reaction. Each loop is a coroutine that ends when its flag
 * is cleared. Flags set by whoever opened the menu decide whether Play or Back is shown and where
 * Back leads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VELBEVEX.Utils;
using MeldeTroLib.Text;

public class HelpMenuController : GUIStateBase
{
	public UIInputTrigger  			BackButton;
	public UIInputTrigger  			PreviousStepButton;
	public UIInputTrigger			NextStepButton;
	public UIInputTrigger			PlayButton;
	
	public Animation				StepSwitchAnimationRoot;
	public Animation				HoppyEnterAnimationRoot;
	public Animation				TaskAnimationRoot;
	public Animation				SeedsAnimationRoot;
	public SmoothMoves.BoneAnimation PlantAnimationRoot;
	public Animation				BallUpgradeAnimationRoot;
	public SmoothMoves.BoneAnimation HoppyAnimation;
	
	public GameObject				NextButtonObject;
	public GameObject				PreviousButtonObject;
	
	public GameObject				PlayButtonObject;
	public GameObject				BackButtonObject;
	
	public float m_jumpCrossFadeSpeed = 0.2f;
	
	/// <summary>
	/// Zero-based step index from 0 to 3, shown to the player as 1 to 4.
	/// </summary>
	private int						currentStep = 0;
	
	public UILabel					StepLabel;
	
	private bool showHoppyMovementLoop = false;
	private bool showPlantMovementLoop = false;
	/// <summary>
	/// Held for the whole switch coroutine so a second click can't start an overlapping switch.
	/// </summary>
	private bool blockButtons = false;

	public UILabel					m_HoldLabel;
	public UILabel					m_ReleaseLabel;

	void Awake() 
	{
		transform.parent = CoreUIMgr.Instance.transform;
		
		BackButton.Clicked -= BackButton_Clicked;
		PreviousStepButton.Clicked -= PreviousStepButton_Clicked;
		NextStepButton.Clicked -= NextStepButton_Clicked;
		PlayButton.Clicked -= PlayButton_Clicked;
		
		BackButton.Clicked += BackButton_Clicked;
		PreviousStepButton.Clicked += PreviousStepButton_Clicked;
		NextStepButton.Clicked += NextStepButton_Clicked;
		PlayButton.Clicked += PlayButton_Clicked;

		// Locomotion, ball scale and ball roll clips sit on layers 0, 1 and 2, so clips on
		// different layers, such as Run and BallRoll, can play at the same time.
		HoppyAnimation["Walk"].layer = 0;
		HoppyAnimation["Run"].layer = 0;
		HoppyAnimation["JumpRise"].layer = 0;
		HoppyAnimation["JumpFall"].layer = 0;
		HoppyAnimation["BallScaleUp"].layer = 1;
		HoppyAnimation["BallScaleDown"].layer = 1;
		HoppyAnimation["BallRoll"].layer = 2;
	}
	
	private void BackButton_Clicked()
	{
		if(CoreUIMgr.Instance.enteredHelpViaOptions) 
		{
			CoreUIMgr.Instance.EnterState("Menu_Options");
		}
		else 
		{
			CoreUIMgr.Instance.EnterState("Menu_Extras");
		}
	}
	
	private void PreviousStepButton_Clicked()
	{
		if(!blockButtons)
			StartCoroutine(PreviousStepCoroutine());
	}
	
	private void NextStepButton_Clicked()
	{
		if(!blockButtons)
			StartCoroutine(NextStepCoroutine());
	}
	
	/// <summary>
	/// Prepare hides this button whenever either help-entry flag is set, so it is reached from the
	/// Extras start flow. There it starts the stage, marks the tutorial played and saves the
	/// profile.
	/// </summary>
	private void PlayButton_Clicked()
	{
		if(!CoreUIMgr.Instance.enteredHelpViaOptions) 
		{
			StartCoroutine(CoreStateMgr.Instance.StartStage());
		}
		ClientInfo.Player.BaseData.PlayedTutorial=true;
		ProfileMgr<LH.DataModels.PlayerData>.GetProfileMgr().SaveCurrentProfile();
	}
	
	private IEnumerator NextStepCoroutine() 
	{
		blockButtons=true;
		showHoppyMovementLoop=false;
		showPlantMovementLoop=false;
		
		
		if(currentStep<3) 
		{
			// Clip names use 1-based steps: from step 0 it plays Menu_Help_Step1_Step2,
			// currentStep becomes 1, and the wait reads the same clip using the new value.
			StepSwitchAnimationRoot.Play("Menu_Help_Step"+(currentStep+1)+"_Step"+(currentStep+2));
			currentStep++;
			StepLabel.text = (currentStep+1).ToString()+" / 4";
			yield return new WaitForSeconds(StepSwitchAnimationRoot["Menu_Help_Step"+currentStep+"_Step"+(currentStep+1)].length);
		}
		if(currentStep==3) 
		{
			// Buttons are hidden by zero scale rather than by deactivation, and shown again with a
			// scale of one.
			NextButtonObject.transform.localScale = Vector3.zero;
		}
		if(currentStep>0) 
		{
			PreviousButtonObject.transform.localScale = Vector3.one;
		}
		
		if(currentStep==1) 
		{
			HoppyEnterAnimationRoot.Play("HelpScreen_Movement_End");
		} 
		else if(currentStep==2) 
		{
			TaskAnimationRoot.Play("HelpScreen_CompleteTasks_Idle");
			BallUpgradeAnimationRoot.Play("BallUpgrade_Help_Idle");
		}
		else if(currentStep==3) 
		{
			BallUpgradeAnimationRoot.Play("BallUpgrade_Help_End");
			TaskAnimationRoot.Play("HelpScreen_CompleteTasks_End");
			SeedsAnimationRoot.Play("HelpScreen_UseMagicSeeds_Idle");
			//start idle loop for magic seed
			showPlantMovementLoop = true;
			// Stopping and starting by name keeps a single plant loop running, since StopCoroutine
			// with a string only stops coroutines started with a string.
			StopCoroutine("PlayPlantAnimationIdle");
			StartCoroutine("PlayPlantAnimationIdle", SeedsAnimationRoot["HelpScreen_UseMagicSeeds_Idle"].length + 0.1f);
		}
		
		blockButtons = false;
	}
	
	/// <summary>
	/// Mirrors NextStepCoroutine: from step 2 it plays Menu_Help_Step3_Step2, sets step 1, then
	/// waits for that same clip.
	/// </summary>
	private IEnumerator PreviousStepCoroutine() {
		blockButtons=true;
		showHoppyMovementLoop=false;
		showPlantMovementLoop=false;
		
		if(currentStep>0) {
			StepSwitchAnimationRoot.Play("Menu_Help_Step"+(currentStep+1)+"_Step"+(currentStep));
			currentStep--;
			StepLabel.text = (currentStep+1).ToString()+" / 4";
			yield return new WaitForSeconds(StepSwitchAnimationRoot["Menu_Help_Step"+(currentStep+2)+"_Step"+(currentStep+1)].length);
		}
		
		if(currentStep==0) {
			PreviousButtonObject.transform.localScale = Vector3.zero;
		}
		if(currentStep<3) {
			NextButtonObject.transform.localScale = Vector3.one;
		}
		
		if(currentStep==0) 
		{
			HoppyEnterAnimationRoot.Play("HelpScreen_Movement_Start");
			StartCoroutine(PlayHoppyAnimationStart());
			yield return new WaitForSeconds(HoppyEnterAnimationRoot["HelpScreen_Movement_Start"].length);
			StopCoroutine("PlayHoppyAnimationStart");
			showHoppyMovementLoop = true;
			StopCoroutine("PlayHoppyAnimationIdle");
			// Each idle pass lasts the idle clip's length plus 0.1 seconds.
			StartCoroutine("PlayHoppyAnimationIdle", HoppyEnterAnimationRoot["HelpScreen_Movement_Idle"].clip.length + 0.1f);
			
		} else if(currentStep==1) {
			TaskAnimationRoot.Play("HelpScreen_CompleteTasks_End");
			BallUpgradeAnimationRoot.Play("BallUpgrade_Help_End");
			
		} else if(currentStep==2) {
			TaskAnimationRoot.Play("HelpScreen_CompleteTasks_Idle");
			BallUpgradeAnimationRoot.Play("BallUpgrade_Help_Idle");
			SeedsAnimationRoot.Play("HelpScreen_UseMagicSeeds_End");
		}
	
		blockButtons=false;
	}
	
	private IEnumerator PlayHoppyAnimationStart() 
	{
		HoppyAnimation.CrossFade("Walk");
		HoppyAnimation.CrossFade("BallRoll");		
		
		yield return new WaitForSeconds(1.5f);

		HoppyAnimation.CrossFade("Run");
		HoppyAnimation.CrossFade("BallScaleDown");
		HoppyAnimation["BallRoll"].speed = 2f;
	}
	
	/// <summary>
	/// Each pass waits 1.6 s, plays React with Idle queued after it, waits out the rest of
	/// animationTime, then restarts the seeds idle clip; a 3.0 s period leaves 1.4 s after React.
	/// The flag is checked after each wait, so clearing it ends the loop at the next wake-up.
	/// </summary>
	private IEnumerator PlayPlantAnimationIdle(float animationTime) {
		while(showPlantMovementLoop) {
			float timeLeft = animationTime;
			
			yield return new WaitForSeconds(1.6f);
			if(!showPlantMovementLoop) 
			{
				yield break;
			}
			timeLeft-=1.6f;
			
			PlantAnimationRoot.CrossFade("React");
			PlantAnimationRoot.CrossFadeQueued("Idle");
			
			yield return new WaitForSeconds(timeLeft);
			if(!showPlantMovementLoop) 
			{
				yield break;
			}
			SeedsAnimationRoot.Play("HelpScreen_UseMagicSeeds_Idle");
		}
	}
	
	/// <summary>
	/// One pass runs with a rolling ball for 1.5 s, rises with the ball scaling up for 1.48 s,
	/// falls for 0.333 s, then runs for what is left of animationTime. A 4.0 s period leaves about
	/// 0.69 s, while a period under 3.31 s skips the last wait.
	/// </summary>
	private IEnumerator PlayHoppyAnimationIdle(float animationTime) {
		while(showHoppyMovementLoop) {
			float timeLeft = animationTime;
			
			HoppyEnterAnimationRoot.Stop();
			HoppyEnterAnimationRoot.Play("HelpScreen_Movement_Idle");
			HoppyAnimation.CrossFade("Run");
			HoppyAnimation.CrossFade("BallScaleDown");
			HoppyAnimation.CrossFade("BallRoll");
			HoppyAnimation["BallRoll"].speed = 2f;
		
			yield return new WaitForSeconds(1.5f);
			if(!showHoppyMovementLoop) 
			{
				yield break;
			}
			timeLeft-=1.5f;
			
			// Everything is stopped before the jump so it starts from a clean state, and BallRoll
			// is stopped and set back to normal speed.
			HoppyAnimation.Stop();
			HoppyAnimation.CrossFade("JumpRise", m_jumpCrossFadeSpeed);
			HoppyAnimation.CrossFade("BallScaleUp");
			HoppyAnimation.Stop("BallRoll");
			HoppyAnimation["BallRoll"].speed = 1f;
			
			yield return new WaitForSeconds(1.48f);
			if(!showHoppyMovementLoop) 
			{
				yield break;
			}
			timeLeft-=1.48f;
			
			HoppyAnimation.Stop();
			HoppyAnimation.CrossFade("JumpFall", m_jumpCrossFadeSpeed);
			HoppyAnimation.CrossFade("BallScaleDown");
			
			yield return new WaitForSeconds(0.333f);
			if(!showHoppyMovementLoop) 
			{
				yield break;
			}
			
			HoppyAnimation.Stop();
			HoppyAnimation.CrossFade("Run");
			HoppyAnimation.CrossFade("BallScaleDown");
			HoppyAnimation.CrossFade("BallRoll");
			HoppyAnimation["BallRoll"].speed = 2f;
			
			timeLeft-=0.33f;
			if(timeLeft>0f) {
				yield return new WaitForSeconds(timeLeft);
			}	
		}
	}
	
	
	/// <summary>
	/// Resets to step 0 on every entry and hides Previous; Play shows only when neither help-entry
	/// flag is set, otherwise Back shows.
	/// </summary>
	protected override IEnumerator Prepare()
	{
		currentStep=0;
		
		if(currentStep==0) 
		{
			PreviousButtonObject.transform.localScale = Vector3.zero;
			NextButtonObject.transform.localScale = Vector3.one;
		}
		
		if(CoreUIMgr.Instance.enteredHelpViaOptions || CoreUIMgr.Instance.enteredHelpViaHelp) 
		{
			PlayButtonObject.SetActiveRecursively(false);
			BackButtonObject.SetActiveRecursively(true);
		} 
		else 
		{
			PlayButtonObject.SetActiveRecursively(true);
			BackButtonObject.SetActiveRecursively(false);
		}
		yield break;
	}
	
	protected override IEnumerator FadeOut()
	{
		// Leaving ends the idle loops, so they replay no clips over the exit animations.
		showHoppyMovementLoop = false;
		showPlantMovementLoop = false;
		animation.Play("Menu_Help_Leave");
		// Each step's content gets its own end clip along with the shared leave clip, but the wait
		// only covers the menu's leave clip.
		StepSwitchAnimationRoot.Play("Menu_Help_Step" + (currentStep+1) + "_Leave");
		switch(currentStep) 
		{
		case 0:
			HoppyEnterAnimationRoot.Play("HelpScreen_Movement_End");
			break;
		case 2:
			TaskAnimationRoot.Play("HelpScreen_CompleteTasks_End");
			break;
		case 3:
			SeedsAnimationRoot.Play("HelpScreen_UseMagicSeeds_End");
			break;
		default: break;
		}
        yield return new WaitForSeconds(animation["Menu_Help_Leave"].length);
	}

	/// <summary>
	/// Waits for the menu's enter clip, then plays the step 1 enter clip. At step 0 it also sets
	/// the hold and release labels and starts the Hoppy demo, waiting for its start clip before the
	/// idle loop begins.
	/// </summary>
	protected override IEnumerator FadeIn()
	{
		StepLabel.text = (currentStep+1).ToString() + " / 4";
		animation.Play("Menu_Help_Enter");
		showHoppyMovementLoop = false;
		yield return new WaitForSeconds(animation["Menu_Help_Enter"].length);
		StepSwitchAnimationRoot.Play("Menu_Help_Step1_Enter");
		if(currentStep==0) 
		{
			m_HoldLabel.text = LocaHelper.Tr("mhp_hold");
			m_ReleaseLabel.text = LocaHelper.Tr("mhp_release");
			HoppyEnterAnimationRoot.Play("HelpScreen_Movement_Start");
			StartCoroutine(PlayHoppyAnimationStart());
			yield return new WaitForSeconds(HoppyEnterAnimationRoot["HelpScreen_Movement_Start"].length);
			StopCoroutine("PlayHoppyAnimationStart");
			showHoppyMovementLoop = true;
			StopCoroutine("PlayHoppyAnimationIdle");
			StartCoroutine("PlayHoppyAnimationIdle", HoppyEnterAnimationRoot["HelpScreen_Movement_Idle"].length + 0.1f);
			
		} else {
			yield return new WaitForSeconds(StepSwitchAnimationRoot["Menu_Help_Step1_Enter"].length);
		}
	}

	/// <summary>
	/// Removes every handler added in Awake.
	/// </summary>
	private void OnDestroy() {
		BackButton.Clicked -= BackButton_Clicked;
		PreviousStepButton.Clicked -= PreviousStepButton_Clicked;
		NextStepButton.Clicked -= NextStepButton_Clicked;
		PlayButton.Clicked -= PlayButton_Clicked;
	}
}
