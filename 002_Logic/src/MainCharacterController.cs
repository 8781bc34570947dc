/*
 * Drives the player's ball character: it builds the visuals in Awake, changes ball size and jumps
 * from mouse input in Update, and shapes the rigidbody velocity every physics step in FixedUpdate.
 * Collision callbacks set the grounded, air-time and contact-velocity state, and Update and
 * FixedUpdate both read that state for jumps, bounces and animation choice. Pausing is read from
 * CoreStateMgr: the body is frozen on the first paused step and its velocity restored on resume.
 * Night score drives the firefly count and glow, and when the stage reports that score has reached
 * zero, the run ends and the player data is updated.
 */
using System;

using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using SmoothMoves;
using LH.DataModels;

/// <summary>
/// Registers itself as CoreStateMgr's character controller in Awake, so other systems can call the
/// public hooks such as TriggerBerryBush and PowerPlantActivated.
/// </summary>
public class MainCharacterController : MonoBehaviour
{
	public BoneAnimation[] m_CharAnim;
	public BoneAnimation m_CurrCharAnim = null;
	[SerializeField]
	public BoneAnimation m_FireFlyAnim;	

	[SerializeField]
	public float m_gravity = -7.0f;
	
	[SerializeField]
	private ParticleSystem m_RunOnGroundPrefab;
	[SerializeField]
	private ParticleSystem m_RunOnWaterPrefab;
	[SerializeField]
	private ParticleSystem m_JogOnGroundPrefab;
	[SerializeField]
	private ParticleSystem m_JogOnWaterPrefab;

	[SerializeField]
	private ParticleSystem m_HitGroundPrefab;
	
	[SerializeField]
	private AudioSource m_runningAudioSource;
	
	[SerializeField]
	private AudioClip m_sfxBall2Big;
	[SerializeField]
	private AudioClip m_sfxBall2Small;

	[SerializeField]
	private AudioClip m_sfxHitGroundWater;
	[SerializeField]
	private AudioClip m_sfxHitGroundBig;
	[SerializeField]
	private AudioClip m_sfxHitGroundSmall;
	[SerializeField]
	private AudioClip m_sfxJump;
	[SerializeField]
	private AudioClip m_sfxFireFlyExpires;
	
	[SerializeField]
	private AudioClip m_sfxCockCrow;
	[SerializeField]
	private AudioClip m_sfxCricketChirp;
	[SerializeField]
	private AudioClip m_sfxOwl;
	[SerializeField]
	private AudioClip m_sfxRunning;
	[SerializeField]
	private AudioClip m_sfxRunningWater;
	[SerializeField]
	private AudioClip m_sfxFeverModeActivated;
	[SerializeField]
	private AudioClip[] m_sfxCheers;

	
	[SerializeField]
	private GameObject m_FireFlyFX;
	

	
	[SerializeField]
	private GameObject[] m_FireFlyObject;
	
	[SerializeField]
	private float m_bounceFactor = 0.25f;

	[SerializeField]
	private float m_speedIncreaseBigBall = 5.0f;

	public float m_MaxSpeedBigBall = 300.0f;
	[SerializeField]
	private float m_minSpeedWalk = 30.0f;

	[SerializeField]
	private float m_speedIncreaseSmallBall = 7.5f;
	
	public float m_MaxSpeedSmallBall = 400.0f;
	[SerializeField]
	private float m_bounceDampSmallBall = 20.0f;

	[SerializeField]
	private float m_speedDampValue = 5.0f;

	[SerializeField]
	public float m_ballRotationSpeed = -3.6f;

	[SerializeField]
	public float m_maxBlinkTime = 1.0f;
	[SerializeField]
	public float m_minBlinkTime = 3.0f;

	[SerializeField]
	public float m_jumpSquash_MinVelocity_Y = 240.0f;
	[SerializeField]
	public float m_jumpCrossFadeSpeed = 0.2f;
	[SerializeField]
	public float m_jumpRiseVelocity = 100.0f;
	[SerializeField]
	public float m_jumpFlyVelocity = 20.0f;
	[SerializeField]
	public float m_jumpFallVelocity = -11.0f;

	private float m_blinkTimeLeft = 0.0f;

	private float m_ballDeltaRotation = 0.0f;
	private Transform m_ballRotationBone = null;
	
	private Rigidbody m_thisRigidbody = null;

	/// <summary>
	/// Big while the mouse button is up and Small while it is held; Update sets it every frame
	/// before the animation handlers read it.
	/// </summary>
	private BallState m_ballState = BallState.Big;
	
	public bool m_grounded = false;
	
	/// <summary>
	/// Seconds on the ground since the last landing that counted as a hit; GroundedJump adds a
	/// bounce only while it is under m_treshholdAfterCollision.
	/// </summary>
	private float m_contactTime = 0.0f;

	private float m_airTime = 0.0f;
	/// <summary>
	/// Positive downward speed of the last counted landing, for example 200 after landing at -200,
	/// and used as the bounce source.
	/// </summary>
	private float m_contactVelocityY = 0.0f;

	/// <summary>
	/// Set when the button is released, so a landing within 0.25 s of that release still jumps even
	/// if the release happened in the air.
	/// </summary>
	private bool m_futureJump = false;
	private float m_futureJumpTimer = 0.0f;

	public Vector3 m_lastVelocity;
	public Vector3 m_lastPosition;
	public bool m_isJumping = false;

	private float m_treshholdAfterCollision = 0.125f;
	
	/// <summary>
	/// While above zero, FixedUpdate replaces or overrides velocity with m_BerryBushVelocity; it
	/// only counts down while the ball is not jumping.
	/// </summary>
	private float m_BerryBushTimer		= 0.0f;
	private Vector3 m_BerryBushVelocity;
	/// <summary>
	/// Firefly count shown last, compared by Update and UpdateFireFlies to pick spawn or disappear
	/// animations.
	/// </summary>
	private int oldCount;
	
	private ParticleSystem m_JogOnGroundParticle;
	private ParticleSystem m_JogOnWaterParticle;

	private ParticleSystem m_RunOnGroundParticle;
	private ParticleSystem m_RunOnWaterParticle;
	
	private ParticleSystem m_HitGroundParticle;
	
	[SerializeField]
	public GameObject m_FireFlyGlow;
	
	[SerializeField]
	private Renderer m_FireFlyGlowRenderer;
	
	/// <summary>
	/// Counts down in FixedUpdate; while it is zero or more the ball accelerates like a big ball
	/// even when small. It starts at zero, so the first step counts as active.
	/// </summary>
	private float m_powerPlantActivationTimer;
    
	public TrailParticleController m_TrailParticleController;
	
	private bool m_WasPaused= false;
	/// <summary>
	/// Constraints from the scene, kept so that resuming from pause can undo FreezeAll.
	/// </summary>
	private RigidbodyConstraints m_Constraints;
	
	[SerializeField]
	private AudioSource m_AudioSource;
	
	[SerializeField]
	private GameObject[] m_BallFX;

	/// <summary>
	/// Velocity held on the first paused step and given back on resume, since FreezeAll stops the
	/// body.
	/// </summary>
	Vector3 m_pausedVelocity;
	
	// Use this for initialization
	void Awake()
	{
		m_AudioSource.mute = SoundManager.Instance.IsSFXMuted();
		
		// Registering here lets other systems reach this controller through the shared state
		// manager.
		CoreStateMgr.Instance.m_CharacterController = this;
		
		// The equipped clothes value is used as an index into m_CharAnim, so it must fall within
		// that array.
		var prefab = m_CharAnim[ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.EquippedClothes];
		BoneAnimation charAnim = Instantiate(prefab) as BoneAnimation;
		charAnim.transform.parent = this.transform;
		charAnim.mLocalTransform.localPosition = Vector3.zero;
		charAnim.mLocalTransform.localScale = Vector3.one;
		m_CurrCharAnim = charAnim;
		
		m_ballRotationBone = m_CurrCharAnim.GetBoneTransform("Ball Rotate");
		
		m_thisRigidbody = this.rigidbody;
		
		// Stored before any pause can replace them with FreezeAll.
		m_Constraints = m_thisRigidbody.constraints;
		
		m_blinkTimeLeft = UnityEngine.Random.Range(m_minBlinkTime, m_maxBlinkTime);

		m_JogOnGroundParticle = Instantiate(m_JogOnGroundPrefab, transform.position, Quaternion.identity) as ParticleSystem;
		m_JogOnGroundParticle.transform.parent = transform;
		
		m_JogOnWaterParticle = Instantiate(m_JogOnWaterPrefab, transform.position, Quaternion.identity) as ParticleSystem;
		m_JogOnWaterParticle.transform.parent = transform;

		m_RunOnGroundParticle = Instantiate(m_RunOnGroundPrefab, transform.position, Quaternion.identity) as ParticleSystem;
		m_RunOnGroundParticle.transform.parent = transform;
		
		m_RunOnWaterParticle = Instantiate(m_RunOnWaterPrefab, transform.position, Quaternion.identity) as ParticleSystem;
		m_RunOnWaterParticle.transform.parent = transform;
		
		m_HitGroundParticle = Instantiate(m_HitGroundPrefab, transform.position, Quaternion.identity) as ParticleSystem;
		m_HitGroundParticle.transform.parent = transform;

		// Starting the four run and jog systems paused means none shows until
		// HandleRunAndJumpAnims or OnCollisionStay plays one.
		m_JogOnGroundParticle.Pause();
		m_JogOnWaterParticle.Pause();
		m_RunOnGroundParticle.Pause();
		m_RunOnWaterParticle.Pause();
		
		// A count of zero with oldCount zero plays no animation and hides the firefly rig, so the
		// empty slots below are not read.
		UpdateFireFlies(0);
		m_FireFlyGlow.SetActiveRecursively(ClientInfo.Player.CurrentStage.CurrentDayPart == DayPartTypes.PM);
		
		for (int i = 0;i < 3; ++i)
		{
			// Fills slots 0 to 2 from children FireFly_01 to FireFly_03; UpdateFireFlies parents
			// spark effects to these.
			m_FireFlyObject[i] = transform.Find("FireFlies/Root/FireFly_0" + (i + 1).ToString()).gameObject;
		}
		
		// When the stage reports that night score has reached zero, the run ends through
		// OnGameEnd.
		ClientInfo.Player.CurrentStage.NightScoreZero += CurrentStage_NightScoreZero;
		
		SetBallTexture();
		CreateBallFX();
	}
	
	private void SetBallTexture()
	{
		int ballTexture = ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.EquippedBall;
		
		// Ball 1 maps to the plain "ball" sprite, and other values append the number, for example
		// 5 gives "ball5".
		string textureName = "ball" + ballTexture.ToString();
		
		if(textureName == "ball1")
			textureName = "ball";
		
		if(ballTexture <= 10)
		{
			m_CurrCharAnim.SwapBoneTexture("Ball Rotate", "BallsAtlas", "ball", "BallsAtlas", textureName);
			
	    	m_CurrCharAnim.SwapBoneTexture("Ball Rotate", "BallsAtlas", "ball_blur", "BallsAtlas", textureName + "_blur");
		}
		else
		{
			// Balls above 10 use a capital "_Blur" suffix for the motion-blur sprite, for example
			// ball 12 gives "ball12_Blur".
			m_CurrCharAnim.SwapBoneTexture("Ball Rotate", "BallsAtlas", "ball", "BallsAtlas", textureName);
	    	m_CurrCharAnim.SwapBoneTexture("Ball Rotate", "BallsAtlas", "ball_blur", "BallsAtlas", textureName + "_Blur");
		}
	}
	
	private void CreateBallFX()
	{
		// Integer division picks an effect tier from the level: levels 1 to 8 give -1 (no effect),
		// 9 to 16 give 0, and 17 to 24 give 1.
		int ballFXIndex = (ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.Level - 1) / 8 - 1;
		
		// Levels past the last tier reuse the highest effect instead of indexing past the array.
		if(ballFXIndex >= m_BallFX.Length)
			ballFXIndex = m_BallFX.Length - 1;
		
		Debug.Log("particle index " + ballFXIndex);
		
		if(ballFXIndex >= 0)
		{
			GameObject obj = GameObject.Instantiate(m_BallFX[ballFXIndex]) as GameObject;
			obj.transform.parent = m_CurrCharAnim.transform;
			obj.transform.localPosition = Vector3.zero;
		}
		
		// From tier 1 up, the effect of the tier below is added too, so level 17 gets m_BallFX[1]
		// and m_BallFX[0].
		if(ballFXIndex > 0)
		{
			GameObject obj = GameObject.Instantiate(m_BallFX[ballFXIndex - 1]) as GameObject;
			obj.transform.parent = m_CurrCharAnim.transform;
			obj.transform.localPosition = Vector3.zero;
		}
	}
	
	public void ActivateFireFlyGlow(bool activate)
	{	
		StartCoroutine(AnimateFireFlyGlow(activate));
	}
	
	public void PlayCockCrowSFX()
	{
		SoundManager.Instance.PlaySFX(m_sfxCockCrow);
		
		PlayDelayedCheer(0.45f);
	}
	
	public void PlayCricketChirpSFX()
	{
		SoundManager.Instance.PlaySFX(m_sfxCricketChirp);
		
		StartCoroutine(PlayOwlSFX());
	}
	
	IEnumerator PlayOwlSFX()
	{
		// The owl sounds halfway through the night that the cricket chirp opens.
		yield return new WaitForSeconds(GlobalBalancingDataProvider.NightDuration / 2.0f);
		
		SoundManager.Instance.PlaySFX(m_sfxOwl);
	}
	
	public void PlayFeverModeActivatedSFX()
	{
		SoundManager.Instance.PlaySFX(m_sfxFeverModeActivated);
	}
	
	public void PlayDelayedCheer(float delay)
	{
		StartCoroutine(PlayDelayedCheerCoroutine(delay));
	}
	
	public IEnumerator PlayDelayedCheerCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		PlayRandomCheerSFX();
	}
	
	public void PlayRandomCheerSFX()
	{
		SoundManager.Instance.PlaySFX(m_sfxCheers[UnityEngine.Random.Range(0, m_sfxCheers.Length)]);
	}
	
	private IEnumerator AnimateFireFlyGlow(bool activate)
	{
		if(activate)
		{
			m_FireFlyGlow.SetActiveRecursively(activate);
		}
		
		// Reading and writing sharedMaterial changes the material asset itself, so every renderer
		// using it fades together.
		Color c = m_FireFlyGlowRenderer.sharedMaterial.GetColor("_TintColor");

		float elapsed = 0.0f;
		
		// Alpha moves linearly over about one second, from 0 up to 0.25 when activating or from
		// 0.25 down to 0 when deactivating.
		do
		{
			if(activate)
			{
				c.a = elapsed * 0.25f;
			}
			else
			{
				c.a = (1.0f - elapsed) * 0.25f;
			}
			elapsed += Time.deltaTime;
	
			m_FireFlyGlowRenderer.sharedMaterial.SetColor("_TintColor", c);
			
			yield return null;
		}
		while(elapsed < 1.0f);
		
		// Deactivation waits until the fade-out ends, while activation switches the object on
		// first so the fade-in is visible.
		if(!activate)
		{
			m_FireFlyGlow.SetActiveRecursively(activate);
		}
	}

	void FixedUpdate()
	{
		// On the first paused step the velocity is stored and the body frozen; later paused steps
		// return at the check below.
		if(CoreStateMgr.Instance.m_IsPaused && !m_WasPaused)
		{
			m_WasPaused = true;
			m_pausedVelocity = m_thisRigidbody.velocity;
			m_thisRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			return;
		}
		
		if(!CoreStateMgr.Instance.m_IsPaused && m_WasPaused)
		{
			m_WasPaused = false;
			m_thisRigidbody.constraints = m_Constraints;
			m_thisRigidbody.velocity = m_pausedVelocity;
		}
		
		if(CoreStateMgr.Instance.m_IsPaused)
			return;
		
		// Counts down from PowerPlantActivated's 0.3 s until it goes negative, which ends the
		// big-ball acceleration.
		if(m_powerPlantActivationTimer >= 0.0f)
			m_powerPlantActivationTimer -= Time.fixedDeltaTime;

		// All changes go to this copy and are written back once at the end, so the clamps below
		// apply in order and later ones win.
		Vector3 velocityMod = m_thisRigidbody.velocity;
		

		// allow end of stage checks for score if we are ready.
		if(this.gameObject.transform.position.x > -175.0f)
		{
			CoreStateMgr.Instance.m_StageController.passedTaskTreshold = true;
		}


		// handle Berry Bush Mechanics!
		if(m_BerryBushTimer > 0.0f && m_isJumping == false)
		{
			m_BerryBushTimer -= Time.deltaTime;
			// Berry velocity replaces y as well, so no gravity applies while the bush is active on
			// the ground.
			velocityMod = m_BerryBushVelocity;

			if(velocityMod.x > 550.0f)
			{
				velocityMod.x = 550.0f;
			}
		}
		else
		{
			// While jumping, the berry x speed still applies but gravity does too, and the 400
			// ceiling below caps it.
			if(m_BerryBushTimer > 0.0f)
			{
				velocityMod.x = m_BerryBushVelocity.x;
			}

			// apply base gravity
			velocityMod.y += m_gravity * Time.deltaTime;
			
			// A small ball in the air gets seven times gravity in total (base plus six times),
			// which makes holding the button a dive.
			if(m_ballState == BallState.Big || m_powerPlantActivationTimer >= 0.0f)
			{
				// speed mods for big ball
				if(m_grounded && velocityMod.x < m_MaxSpeedBigBall)
				{
					// accelerate player forward
					velocityMod.x += m_speedIncreaseBigBall * Time.deltaTime;
				}
			}
			else if(m_ballState == BallState.Small)
			{
				if(m_grounded)
				{
					if(velocityMod.x < m_MaxSpeedSmallBall)
					{
						velocityMod.x += m_speedIncreaseSmallBall * Time.deltaTime;
					}
				}
				else
				{
					// add gravity if small ball... call to dive
					velocityMod.y += m_gravity * 6.0f * Time.deltaTime;
				}
			}

			if(m_grounded == false)
			{
				// update air time
				m_airTime += Time.deltaTime;
			}
			else
			{	
				// update contact time
				m_contactTime += Time.deltaTime;
			}

			// hold a ceiling on the forward velocity
			if(velocityMod.x > 400.0f)
			{
				velocityMod.x = 400.0f;
			}
		}
		
		// give the player a floor on forward velocity.
		if(velocityMod.x < 100.0f)
		{
			velocityMod.x = 100.0f;
		}
		
		// damp speeds above 200.
		if(velocityMod.x > 200.0f)
		{
			velocityMod.x -= m_speedDampValue * Time.deltaTime;
		}

		// camera should have already have zoomed out to show faster score...
		if(CoreStateMgr.Instance.m_StageController.passedTaskTreshold == false)
		{
			velocityMod.x = 200.0f;
		}

		// clamp x velocity if we are getting stuck in the end
		if(this.gameObject.transform.position.x < -200.0f)
		{
			velocityMod.x = 80.0f;
		}
		// clamp y velocity
		if(velocityMod.y < -350.0f)
		{
			velocityMod.y = -350.0f;
		}
		else if(velocityMod.y > 350.0f)
		{
			velocityMod.y = 350.0f;
		}

		// Moving under 0.5 units since the last step counts as stuck: vertical speed is cleared
		// and the body lifted 2 units.
		if(Vector3.Distance(m_lastPosition, m_thisRigidbody.position) < 0.5f)
		{
			velocityMod.y = 0.0f;
			transform.Translate(Vector3.up * 2.0f);
		}
		
		// update rigidbody
		m_thisRigidbody.velocity = velocityMod;
		// Kept for OnCollisionEnter, which uses the last y speed to decide whether a landing
		// counts as a hit.
		m_lastVelocity = velocityMod;
		
		m_lastPosition = m_thisRigidbody.position;
	}
	
	public void PowerPlantActivated()
	{
		m_powerPlantActivationTimer = 0.3f;
	}

	
	void Update()
	{
		if(CoreStateMgr.Instance.m_IsPaused)
		{
			return;
		}
	
		// Holding the button keeps the ball small; releasing it returns to big and, on the release
		// frame only, tries a jump.
		if(Input.GetMouseButton(0))
		{
			SetToSmallBall();
		}
		else
		{
			SetToBigBall();
			
			if(Input.GetMouseButtonUp(0))
			{
				m_futureJump = true;
				m_futureJumpTimer = 0.0f;
				Jump();
			}
			else
			{
				// test bounce for collisions
				if(m_grounded && m_contactTime >= m_treshholdAfterCollision && m_contactVelocityY > 100.0f)
				{
					Vector3 velocity = m_thisRigidbody.velocity;
					velocity.y = m_contactVelocityY * m_bounceFactor * 2.0f;
				}
			}
		}
		
		// Runs every frame, so the 0.25 s future-jump window in OnCollisionEnter is measured from
		// the release.
		m_futureJumpTimer += Time.deltaTime;
		
		HandleRunAndJumpAnims();

		HandleBallAnims();
		
		HandleFireFlyGlow();
		
		// Night score is rounded up and clamped to 0 to 3, for example 1.2 gives 2 fireflies, and
		// the rig only updates when the count changes.
		int fireFlies = Math.Min(3, Math.Max(0, (int)Math.Ceiling(ClientInfo.Player.CurrentStage.NightScore)));
		if(fireFlies != oldCount) UpdateFireFlies(fireFlies);
		
		HandleEyeAnims();
	}
	
	private void HandleFireFlyGlow()
	{
		if(ClientInfo.Player.CurrentStage.CurrentDayPart == DayPartTypes.PM)
		{
			// Glow size follows night score, for example 1.5 gives scale 0.5; it is floored at
			// zero and has no upper bound.
			float scale = ClientInfo.Player.CurrentStage.NightScore / 3.0f;
			
			if(scale < 0.0f)
				scale = 0.0f;
			
			m_FireFlyGlow.transform.localScale = new Vector3(scale, scale, 1.0f);
		}
	}
	
	private void HandleEyeAnims()
	{
		// handle eyes.
		m_blinkTimeLeft -= Time.deltaTime;
		
		// After each blink a new random wait is drawn from the min and max blink fields.
		if(m_blinkTimeLeft < 0)
		{
			m_CurrCharAnim.Play("Blink");
			m_blinkTimeLeft = UnityEngine.Random.Range(m_minBlinkTime, m_maxBlinkTime);
		}
	}
	
	private void HandleBallAnims()
	{
		if(m_isJumping == false)
		{
			// handle ball rotations
			m_ballDeltaRotation = m_thisRigidbody.velocity.x * (m_ballRotationSpeed * Time.deltaTime);
			m_ballRotationBone.Rotate(0.0f, 0.0f, m_ballDeltaRotation);
		}
	}
	
	private void HandleRunAndJumpAnims()
	{
		if(m_isJumping == true)
		{
			// Jump time is added each airborne frame and reset to zero on the ground, while the
			// overall total only grows.
			ClientInfo.Player.CurrentStage.ModifyJumpTime(Time.deltaTime);
			ClientInfo.Player.CurrentStage.ModifyOverallJumpTime(Time.deltaTime);
			
			m_runningAudioSource.Stop();
			m_RunOnGroundParticle.Pause();
			m_RunOnWaterParticle.Pause();
			m_JogOnGroundParticle.Pause();
			m_JogOnWaterParticle.Pause();
			
			// Vertical speed picks the jump clip: above m_jumpRiseVelocity rise, between the rise
			// and fall values fly, and below the fall value fall. A speed exactly at a threshold
			// matches no branch and keeps the current clip.
			if(m_thisRigidbody.velocity.y > m_jumpRiseVelocity)
			{
				m_CurrCharAnim.Play("JumpRise");
			}
			else if(m_thisRigidbody.velocity.y < m_jumpRiseVelocity && 
				m_thisRigidbody.velocity.y > m_jumpFallVelocity)
			{
				m_CurrCharAnim.CrossFade("JumpFly", m_jumpCrossFadeSpeed);
			}
			else if(m_thisRigidbody.velocity.y < m_jumpFallVelocity)
			{
				m_CurrCharAnim.CrossFade("JumpFall", m_jumpCrossFadeSpeed);
			}
		}
		else
		{
			// Being on the ground resets the per-jump time kept by the stage.
			ClientInfo.Player.CurrentStage.ModifyJumpTime(0.0f);
			
			if(CreateLandscapeManager.Instance.m_IsOnWater)
			{
				m_RunOnGroundParticle.Pause();
				m_JogOnGroundParticle.Pause();
				m_JogOnWaterParticle.Pause();
				
				if(!m_RunOnWaterParticle.isPlaying)
				{
					m_RunOnWaterParticle.Play();
				}
				
				// Run is chosen only for a small ball going faster than the big ball's top speed,
				// for example 350 against 300; otherwise jog, or walk below m_minSpeedWalk.
				if(m_ballState == BallState.Small && m_thisRigidbody.velocity.x > m_MaxSpeedBigBall)
				{
					m_runningAudioSource.clip = m_sfxRunningWater;
					
					if(!m_runningAudioSource.isPlaying)
						m_runningAudioSource.Play();
					
					m_CurrCharAnim.CrossFade("Run");
				}
				else if(m_thisRigidbody.velocity.x < m_minSpeedWalk)
				{
					m_CurrCharAnim.CrossFade("Walk");
				}
				else
				{
					m_runningAudioSource.clip = m_sfxRunningWater;
					
					if(!m_runningAudioSource.isPlaying)
						m_runningAudioSource.Play();
					
					m_CurrCharAnim.CrossFade("Jog");
				}
			}
			else
			{
				m_RunOnWaterParticle.Pause();
				m_JogOnWaterParticle.Pause();
				
				if(m_ballState == BallState.Small && m_thisRigidbody.velocity.x > m_MaxSpeedBigBall)
				{
					m_JogOnGroundParticle.Pause();
					m_RunOnGroundParticle.Play();
					
					m_runningAudioSource.clip = m_sfxRunning;
					
					if(!m_runningAudioSource.isPlaying)
						m_runningAudioSource.Play();
					
					m_CurrCharAnim.CrossFade("Run");
				}
				else if(m_thisRigidbody.velocity.x < m_minSpeedWalk)
				{
					m_RunOnGroundParticle.Pause();
					m_RunOnWaterParticle.Pause();
					m_JogOnGroundParticle.Pause();
					m_JogOnWaterParticle.Pause();
					m_CurrCharAnim.CrossFade("Walk");
				}
				else
				{
					m_RunOnWaterParticle.Pause();
					m_RunOnGroundParticle.Pause();
					m_JogOnGroundParticle.Play();
					
					m_runningAudioSource.clip = m_sfxRunning;
					
					if(!m_runningAudioSource.isPlaying)
						m_runningAudioSource.Play();
					
					m_CurrCharAnim.CrossFade("Jog");
				}
			}
		}
	}

	private void GroundedJump()
	{
		// OnCollisionEnter can call this too, so it returns if the body is missing.
		if(m_thisRigidbody == null)
			return;
			
		Vector3 velocity = m_thisRigidbody.velocity;
		
		m_grounded = false;
		m_isJumping = true;

		// remove downward momentum
		if(velocity.y < 0.0f)
			velocity.y = 0.0f;

		velocity.y += m_bounceDampSmallBall;
		
		// test bounce for collisions
		if(m_contactTime < m_treshholdAfterCollision)
		{
			velocity.y += m_contactVelocityY * m_bounceFactor;
		}
		
		m_futureJump = false;
		
		// apply the jump
		m_thisRigidbody.velocity = velocity;
	
		// The squash clip plays only for strong launches above m_jumpSquash_MinVelocity_Y.
		if(m_thisRigidbody.velocity.y > m_jumpSquash_MinVelocity_Y)
		{
			m_CurrCharAnim.Play("JumpSquash");
		}
	}
	
	private void Jump()
	{
		// Jumping still counts as grounded for 0.2 s after leaving a surface, since
		// OnCollisionExit resets air time.
		if(m_grounded || m_airTime < 0.2f)
		{
			GroundedJump();
			
			SoundManager.Instance.PlaySFX(m_sfxJump);
		}
		else
		{
			// In the air, a jump is only allowed while rising or level and with a crate within 7
			// units below.
			if((m_thisRigidbody.velocity.y >= 0.0f))
			{
				int crateLayerMask = 512; // layer 9, crate

				if(Physics.Raycast(transform.position, Vector3.down, 7.0f, crateLayerMask))
				{
					Vector3 velocity = m_thisRigidbody.velocity;
					
					// remove downward momentum
					if(velocity.y < 0.0f)
						velocity.y = 0.0f;
					
					m_grounded = false;
					m_isJumping = true;
					
					if(m_airTime < 0.2f)
						velocity.y = m_bounceDampSmallBall + (m_contactVelocityY * m_bounceFactor);
					else
						velocity.y = m_bounceDampSmallBall + (Mathf.Abs(velocity.y) * m_bounceFactor);
					
					m_futureJump = false;
					
					// apply the jump
					m_thisRigidbody.velocity = velocity;
					
					SoundManager.Instance.PlaySFX(m_sfxJump);
				}
			}
		}
	}
	
	private void SetToBigBall()
	{
		// Returning early keeps the sound and scale clip from repeating every frame while the
		// state is unchanged.
		if(m_ballState == BallState.Big)
			return;
		
		SoundManager.Instance.PlaySFX(m_sfxBall2Big);
		
		m_CurrCharAnim.CrossFade("BallScaleUp");
		
		m_ballState = BallState.Big;
		
	}
	
	private void SetToSmallBall()
	{
		if(m_ballState == BallState.Small)
			return;
		
		SoundManager.Instance.PlaySFX(m_sfxBall2Small);
		
		m_CurrCharAnim.CrossFade("BallScaleDown");
		
		m_ballState = BallState.Small;
	}
	
	private void PlayHitGroundSFX()
	{
		// On water the splash plays on top of the size-based impact sound, so water landings play
		// two clips.
		if(CreateLandscapeManager.Instance.IsWaterSpline(CreateLandscapeManager.Instance.GetCurrentSpline()))
		{
			SoundManager.Instance.PlaySFX(m_sfxHitGroundWater);
		}
		if(m_ballState == BallState.Big)
		{
			SoundManager.Instance.PlaySFX(m_sfxHitGroundBig);
		}
		else
		{
			SoundManager.Instance.PlaySFX(m_sfxHitGroundSmall);
		}
	}
	
	void OnCollisionEnter(Collision collusion)
	{	
		// Any contact counts as grounded and ends the jump, even a contact that is not counted as
		// a hit.
		m_grounded = true;
		m_isJumping = false;


		// okay in order to count a valid hit ground
		// we need to be in the air for a treshold amount
		// and hit a surface at a valid treshold speed
		if(m_airTime > 0.3f && m_lastVelocity.y < -100.0f)
		{
			if(!CreateLandscapeManager.Instance.m_IsOnWater)
			{
				m_HitGroundParticle.Play();
			}
			
			m_contactTime = 0.0f;
			// Stored as a positive speed, for example last y of -180 gives 180, for the bounce in
			// GroundedJump.
			m_contactVelocityY = -(m_lastVelocity.y);
		
			PlayHitGroundSFX();
		}
		

		// handle any active future jumps (still in air while jump is pressed)
		if(m_futureJump == true && m_futureJumpTimer < 0.25f)
		{
			GroundedJump();
		}
			
		// Reset after the checks above, which need the air time from before contact.
		m_airTime = 0.0f;
	}
	
	public void OnCollisionExit(Collision collusion)
	{
		m_grounded = false;
		// Resetting here makes air time count from leaving the surface, which the 0.2 s window in
		// Jump relies on.
		m_airTime = 0.0f;
	}
	
	private void OnCollisionStay()
	{
		// While in contact, a playing jog or run effect is swapped for its water or ground twin
		// when the surface type changes.
		if(CreateLandscapeManager.Instance.m_IsOnWater)
		{
			if(m_JogOnGroundParticle.isPlaying)
			{
				m_JogOnGroundParticle.Pause();
				m_JogOnWaterParticle.Play();
			}
			else if(m_RunOnGroundParticle.isPlaying)
			{
				m_RunOnGroundParticle.Pause();
				m_RunOnWaterParticle.Play();
			}
		}
		else
		{
			if(m_JogOnWaterParticle.isPlaying)
			{
				m_JogOnGroundParticle.Play();
				m_JogOnWaterParticle.Pause();
			}
			else if(m_RunOnWaterParticle.isPlaying)
			{
				m_RunOnGroundParticle.Play();
				m_RunOnWaterParticle.Pause();
			}
		}
	}
	
	
	/// <summary>
	/// Called from outside with a duration and a velocity; FixedUpdate applies them as long as the
	/// timer is above zero.
	/// </summary>
	internal void TriggerBerryBush(float time, Vector3 velocity)
	{
		m_BerryBushTimer		= time;
		m_BerryBushVelocity		= velocity;
	}
	
	public void UpdateFireFlies(int count)
	{
		// A lower count plays the disappear animation for the old count; a drop to zero keeps the
		// object active so it shows. A higher count adds a spark effect under the firefly at the new
		// count, which must be 1 to 3, removed after 10 seconds.
		if(count < oldCount && oldCount > 0)
		{
			SoundManager.Instance.PlaySFX(m_sfxFireFlyExpires);
			
			m_FireFlyAnim.Play("Disappear_" + oldCount.ToString());
		}
		else if(count > 0)
		{
			m_FireFlyAnim.Play("Spawn_" + count.ToString());
		}
	
		// The rig stays active unless both the old and the new count are zero, so a disappear
		// animation can still play.
		m_FireFlyAnim.gameObject.SetActiveRecursively(count != 0 || oldCount > 0);
		
		if(count > 0)
		{
			// After the spawn clip, the idle clip named by the count itself, such as "2", is
			// queued.
			m_FireFlyAnim.Play(count.ToString());
		}
		
		if(count > oldCount)
		{
			GameObject obj = GameObject.Instantiate(m_FireFlyFX) as GameObject;
			// The spark goes under the firefly at the new count, for example count 2 uses slot 1.
			obj.transform.parent = m_FireFlyObject[count - 1].transform;
			obj.transform.localPosition = Vector3.zero;
			
			GameObject.Destroy(obj, 10.0f);
		}

		oldCount = count;
	}
	
	public void OnEnable()
	{
		// Re-enabling the character shows the glow again only during the PM part of the day.
		m_FireFlyGlow.SetActiveRecursively(ClientInfo.Player.CurrentStage.CurrentDayPart == DayPartTypes.PM);
	}

	void CurrentStage_NightScoreZero(object sender, EventArgs e)
	{
		OnGameEnd();
	}

	void OnGameEnd()
	{
		PlayerOperations.UpdateHighScore(ClientInfo.Player);
		// Collected coins are doubled if the multiplier was bought, for example 40 gives 80,
		// before the main menu loads.
		PlayerOperations.AdjustCoins(ClientInfo.Player.BaseData, ClientInfo.Player.CurrentStage.CoinsCollected * (ClientInfo.Player.BaseData.BoughtCoinMultiplier ? 2 : 1), "collected");
		// Level-up checks are made only below level 100.
		if(ClientInfo.Player.BaseData.Level < 100) PlayerOperations.CheckForLevelup(ClientInfo.Player.BaseData);
		CoreStateMgr.Instance.GoToMenu("Menu_Main");
	}
	
}
