/*
 * Drives a test character from the keyboard: arrows pick ball-scale, run and walk animations, and
 * Space starts a hand-integrated jump whose animation follows the vertical velocity. Each frame a
 * body bone is eased in height, blinks fire on a random timer and the ball bone spins unless
 * jumping. Awake caches the bones and seeds the damping object, so hoppy and _dampPositionObject
 * must be assigned before it runs.
 */
using UnityEngine;
using System.Collections;

public class TestHoppyAnimationController : MonoBehaviour {

	public SmoothMoves.BoneAnimation hoppy;

	public float maxBlinkTime = 4.0f;
	public float minBlinkTime = 2.0f;

	public float jumpVelocity = 5.0f;
	public float gravity = 10.0f;

	public float jumpRiseVelocity = 2.0f;
	public float jumpFallVelocity = -2.0f;

	public float jumpCrossFadeSpeed = 0.25f;

	public float ballRotationSpeed = -360.0f;

	public float smoothX = 0.04f;
	public float smoothY = 0.04f;

	private float _blinkTimeLeft;

	private float _jumpVelocity;

	private bool _isJumping;

	private bool _isRuning;

	private float _ballDeltaRotation;
	
	/// <summary>
	/// JumpRise is played on every jump frame where the velocity is above this value, which
	/// defaults to 0.
	/// </summary>
	public float jumpFlyVelocity;
	
	private Transform _ballRotationBone;

	// Use this for initialization
	void Start () 
	{
		_blinkTimeLeft = Random.Range(minBlinkTime, maxBlinkTime);
		_isRuning = false;
		_isJumping = false;
	}

	/// <summary>
	/// Velocity carried between frames by the SmoothDamp call that eases _dampPositionObject's
	/// height toward the bone parent's height.
	/// </summary>
	private float dampVelY;
	
	void Awake()
	{
		dampedBodyOffsetBone = hoppy.GetBoneTransform("Body Damp Root");

		// Starting the smoothing object at the bone's parent means the damping begins with no lag.
		_dampPositionObject.position = dampedBodyOffsetBone.parent.transform.position;

		_ballRotationBone = hoppy.GetBoneTransform("Ball Rotate");
	}

	private Transform dampedBodyOffsetBone;

	public Transform _dampPositionObject;

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(KeyCode.DownArrow))
		{
			hoppy.Play("BallScaleDown");
		}

		if(Input.GetKey(KeyCode.UpArrow))
		{
			hoppy.Play("BallScaleUp");
		}

		if(Input.GetKey(KeyCode.RightArrow))
		{
			hoppy.CrossFade("Run");
			_isRuning = true;
		}

		if(Input.GetKey(KeyCode.LeftArrow))
		{
			hoppy.CrossFade("Walk");
			_isRuning = false;
		}

		// JUMPING
		if(Input.GetKey(KeyCode.Space) && _isJumping == false)
		{
			_jumpVelocity = jumpVelocity;
			_isJumping = true;
		}

		if(_isJumping == true)
		{
			// Do jump motion
			// Use our own physics for now, sorry buddy.
			hoppy.transform.Translate(0.0f, _jumpVelocity * Time.deltaTime, 0.0f);

			// With the defaults (start 5, gravity 10) the velocity reaches zero after 0.5 s, lies
			// between 2 and -2 from 0.3 s to 0.7 s (JumpFly), and is below -2 after that
			// (JumpFall).
			_jumpVelocity -= gravity * Time.deltaTime;

			if(jumpFlyVelocity < _jumpVelocity)
				hoppy.Play("JumpRise");

			// Add moc3 style blending of the jump animations
			if(_jumpVelocity < jumpRiseVelocity && _jumpVelocity > jumpFallVelocity)
			{
				hoppy.CrossFade("JumpFly", jumpCrossFadeSpeed);
			}

			if(_jumpVelocity < jumpFallVelocity)
			{
				hoppy.CrossFade("JumpFall", jumpCrossFadeSpeed);
			}

			// Stop moving and revert to run velocity
			if(hoppy.transform.position.y < 0.0f)
			{
				// Landing snaps the character to the world origin, resetting x and z as well as y.
				hoppy.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				
				_isJumping = false;

				hoppy.Play("JumpSquash");
				
				// Queue the run or walk after landing.
				if(_isRuning == true)
				{
					hoppy.PlayQueued("Run");
				}
				else
				{
					hoppy.PlayQueued("Walk");
				}
			}
		}


		// Update the dampOffsetY.
		float newPositionY = Mathf.SmoothDamp(_dampPositionObject.position.y, dampedBodyOffsetBone.parent.transform.position.y, ref dampVelY, smoothY);

		//find the position with only Y offeset...
		_dampPositionObject.position = new Vector3( _dampPositionObject.position.x, newPositionY, _dampPositionObject.position.z);

		// Set that offset.
		dampedBodyOffsetBone.transform.position = _dampPositionObject.transform.localPosition;

		// Do my blinkage!
		_blinkTimeLeft -= Time.deltaTime;

		// Counts down a delay drawn between minBlinkTime and maxBlinkTime, 2 to 4 s by default,
		// then blinks and draws a new delay.
		if(_blinkTimeLeft < 0.0f)
		{
			hoppy.Play("Blink");
			_blinkTimeLeft = Random.Range(minBlinkTime, maxBlinkTime);
		}

		if(Input.GetKeyDown(KeyCode.A))
		{
			hoppy.SwapBoneTexture("Ball Rotate", "BallsAtlas", "ball", "BallsAtlas", "ball2");
			hoppy.SwapBoneTexture("Ball Rotate", "BallsAtlas", "ball_blur", "BallsAtlas", "ball2_blur");
		}

		// The ball turns about z at ballRotationSpeed degrees per second, -360 by default and -720
		// while running, and is held still during a jump.
		if(_isJumping == false)
		{
			// Rotate the ball.
			_ballDeltaRotation = ballRotationSpeed * Time.deltaTime;

			// Make it rotate faster if he's running.
			if(_isRuning == true)
				_ballDeltaRotation *= 2.0f;
		}
		else
		{
			_ballDeltaRotation = 0.0f;
		}

		_ballRotationBone.Rotate(0.0f, 0.0f, _ballDeltaRotation);
	}
}
