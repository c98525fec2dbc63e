/*
 * Drives the player character: in tap mode a NavMeshAgent walks to the point that a screen tap
 * raycasts onto, and in joystick mode the transform is moved and turned directly, with camera zoom
 * following the animator's Run and Idle flags. Update and FixedUpdate share isTapPending and
 * hasPhysicsStepped so that a tap made on a frame without a physics step still reaches one.
 * Collisions with "eat"-tagged animals play attacks and count kills against the static food tables
 * that Start fills, calling LevelComplete when a count reaches zero. LevelComplete or SetLevelFail
 * switch the game to CAMERAROTATION, and FixedUpdate then moves the end camera and, once, plays
 * the win or lose animation, with a state change five seconds later.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NavigateAgent : MonoBehaviour
{
	/// <summary>
	/// Speed added per second while chasing attackTarget; with a base speed of 5, two seconds of
	/// chase brings the agent to 13.
	/// </summary>
	private const float agentChaseAcceleration = 4;
	/// <summary>
	/// Field-of-view change per second, applied in tap mode only: zoom in toward minFOV while idle,
	/// and out toward maxFOV while running.
	/// </summary>
	private const int zoomInSpeed              = 40;
	private const int zoomOutSpeed             = 30;
	private int maxFOV                         = 75;
	private int minFOV                         = 65;

	private EasyMobileJoystick joyStick;
	private NavMeshAgent agent;
	private Animator playerAnimator;
	private Transform playerTransform;

	/// <summary>
	/// Copied to agentOriginalSpeed in Awake, so each new tap can reset the speed that a chase has
	/// raised.
	/// </summary>
	[SerializeField]
	private float agentMovementSpeed;
	/// <summary>
	/// Units per second that joystick mode moves the player along its forward direction.
	/// </summary>
	[SerializeField]
	private float translateSpeed;
	private float agentOriginalSpeed;
	/// <summary>
	/// Animator parameter hashes, computed once in Awake from the parameter names.
	/// </summary>
	private int   idleBoolHash;
	private int   runBoolHash;
	private int   attackTriggerHash;
	private int   dropTriggerHash;
	private int   deathTriggerHash;
	private int   surpriseTriggerHash;
	private int   winTriggerHash;
	private int   loseTriggerHash;

	private GameObject rat;
	/// <summary>
	/// Last tap point or attack target position; FixedUpdate idles the player once it is within 3.5
	/// units of it.
	/// </summary>
	private Vector3 target;

	public Transform targetPos;

	/// <summary>
	/// Set on each attack and cleared 2.5 s later by CheckCollision, so no animal of any kind can
	/// be attacked again inside that window.
	/// </summary>
	private bool CollisionDetect = false;

	// A tap is down for one frame only; one made on a frame without a physics step waits here for
	// the next step.
	private bool isTapPending;
	private bool hasPhysicsStepped;

	private GameObject particleSpritePosition;
	private Rigidbody playerRigidBody;

	/// <summary>
	/// Blocks a second LevelComplete.
	/// </summary>
	private bool isLevelFinished;
	/// <summary>
	/// Chooses the win branch (true) or the lose branch once the game state is CAMERAROTATION.
	/// </summary>
	private bool isLevelFailOrComplete;

	private GameObject CallOut;

	/// <summary>
	/// While set, a tap destroys the current callout.
	/// </summary>
	private bool iscalloutactive;
	/// <summary>
	/// Set by MissionDescription; once set, a tap no longer schedules it again.
	/// </summary>
	private bool MissionDefine;


	private int currFood;
	private float timeStamp;

	[SerializeField]
	private Transform jaw;

	/// <summary>
	/// Parent of a tapped TapTrigger collider; while it is set and no new tap arrives, the agent
	/// chases it with rising speed.
	/// </summary>
	private Transform attackTarget;

	[SerializeField]
	private GameObject attackEffect1;
	[SerializeField]
	private GameObject attackEffect2;
	[SerializeField]
	private GameObject attackEffect3;
	[SerializeField]
	private GameObject attackEffect4;
	[SerializeField]
	private GameObject attackEffect5;
	[SerializeField]
	private GameObject exclamationMarkEffect;

	/// <summary>
	/// True for 1.5 s after hitting a mouse trap; only the tap branch of FixedUpdate checks it.
	/// </summary>
	private bool isMouseTrapHit;

	private Transform cameraPos;
	private Transform endCamera;

	private ParticleSystem tapEffect;

	/// <summary>
	/// Shared by special-rat attacks and other attacks; going above 5 or above 3 respectively plays
	/// the attack camera sequence and resets it.
	/// </summary>
	private int attackCount;

	/// <summary>
	/// Set once the level ends, which stops joystick mode from moving or turning the player;
	/// nothing in this class clears it.
	/// </summary>
	private bool shouldStopMoving;

	/// <summary>
	/// Taps inside this screen corner do not move the player.
	/// </summary>
	private Rect tapArea;

	private bool isFirstTimeMoved;
	private bool isFirstTimeChased;

	/// <summary>
	/// Makes the end-of-level animation and the delayed state change run once, although the
	/// CAMERAROTATION block repeats every step.
	/// </summary>
	private bool isLevelEnded;
	private HudMenuListener hud;
	/// <summary>
	/// Special kills needed to win a level of type 3, read from the table in Start before any kill
	/// decrements it.
	/// </summary>
	private int specialTarget;

	/// <summary>
	/// Never read or written.
	/// </summary>
	private static Dictionary<String, int> ed;

	/// <summary>
	/// Logs "Control:Tap" for controlType 0 and "Control:Joystick" for 1, the two modes FixedUpdate
	/// branches on.
	/// </summary>
	void Awake ()
	{
		// GA:
		if (UserPrefs.controlType.Equals (0))
		{

			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Control:Tap");


		}
		else if (UserPrefs.controlType.Equals (1))
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("Control:Joystick");
		}



		Constants.specialRatKilled = 0;
		hud = GameObject.FindWithTag ("Hud").GetComponentInChildren<HudMenuListener> ();

		// Rect takes a position and a size, so on a 1000×500 screen the position is (0, 400) and
		// the size (200, 100); the area spans x 0–200 and y 400–500, the top-left corner in mouse
		// coordinates, whose y grows upward.
		Vector2 topLeft = new Vector2 (0, Screen.height - Screen.height * 0.2f);
		Vector2 bottomRight = new Vector2 (Screen.width - Screen.width * 0.8f, Screen.height - Screen.height * 0.8f);

		tapArea = new Rect(topLeft, bottomRight);


		// layer 10 is player
		// layer 11 is animals
		// ignore player and animals colliding
		Physics.IgnoreLayerCollision (10, 11);

		agent = GetComponent<NavMeshAgent>();
		playerAnimator = GetComponent<Animator>();

		playerTransform = transform;

		agentOriginalSpeed = agentMovementSpeed;
		agent.speed = agentMovementSpeed;

		idleBoolHash       = Animator.StringToHash("Idle");
		runBoolHash        = Animator.StringToHash("Run");
		attackTriggerHash  = Animator.StringToHash("Attack");
		dropTriggerHash    = Animator.StringToHash("Drop");
		deathTriggerHash   = Animator.StringToHash("Death");
		surpriseTriggerHash= Animator.StringToHash("Surprise");
		winTriggerHash     = Animator.StringToHash("Win");
		loseTriggerHash    = Animator.StringToHash("Lose");

		CollisionDetect  = false;
		// Taps are ignored until Variables.canPlayerMove becomes true; this class only ever sets
		// it false.
		Variables.canPlayerMove = false;

		particleSpritePosition = playerTransform.FindChild("twinklePosition").gameObject;
		playerRigidBody =  GetComponent<Rigidbody> ();

		isLevelFinished = false;
		MissionDefine = false;

		// Replaces any value set in the inspector with the asset loaded from Resources.
		exclamationMarkEffect = (GameObject)Resources.Load ("Effects/ExclamationMarkEffect");

		// Joystick mode moves the transform directly, so the agent is switched off and the camera
		// starts fully zoomed in.
		if (UserPrefs.controlType.Equals (1))
		{
			Camera.main.fieldOfView = minFOV;
			agent.enabled = false;
		}
	}

	void Start ()
	{
		UserPrefs.Load ();

		// On level 1, once the tutorial has been shown, the tutorial objects are hidden if present
		// and the tutorial is recorded as finished.
		if (UserPrefs.currentLevel.Equals (1) && UserPrefs.isTutorialShownOneTime)
		{
			if (GameObject.Find ("TutorialRat"))
				GameObject.Find ("TutorialRat").SetActive (false);
			UserPrefs.isTutorialFinished = true;

			if (GameObject.Find ("Tutorial"))
				GameObject.Find ("Tutorial").SetActive (false);

			UserPrefs.Save ();

		}

		// Tables are indexed [episode - 1, level - 1] for two episodes of nine levels and are
		// rebuilt on every Start, so counts decremented by kills in an earlier run start over;
		// episode 2, level 4 gives totalFoodPerLevel 5.
		Constants.totalFoodPerLevel = new int[2, 9] {{1, 20, 2, 5, 10, 3, 4, 5, 4}, {1, 16, 5, 5, 12, 5, 6, 9, 6}};
		Constants.specialFoodPerLevel = new int[2, 9] {{1, 2, 3, 2, 3, 3, 4, 3, 4}, {4, 3, 3, 5, 4, 5, 6, 5, 6}};
		Constants.feedCounter = new int[2, 9] {{1, 1, 2, 2, 5, 5, 3, 7, 7}, {1, 1, 2, 2, 5, 5, 3, 7, 7}};
		currFood = Constants.totalFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1];


		timeStamp = Time.time;

		if (GameObject.FindWithTag ("Joystick"))
		{
			joyStick = GameObject.FindWithTag ("Joystick").GetComponent<EasyMobileJoystick> ();	
		}

		if (UserPrefs.controlType.Equals (0) && joyStick != null && joyStick.gameObject!=null)
		{			
			joyStick.gameObject.SetActive (false);
		}

		if (GameObject.FindWithTag ("TapEffect"))
		{
			tapEffect = GameObject.FindWithTag ("TapEffect").GetComponent<ParticleSystem> ();	
		}

		// specialTarget is set only for level type 3; episode 1, level 3 outside free mode gives
		// specialFoodPerLevel[0, 2] = 3.
		if (Constants.levelType.Equals (3)) {
			if (Variables.isFreeMode)
				specialTarget = Constants.specialFoodPerLevelFreeMode [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1];
			else
				specialTarget = Constants.specialFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1];
		}
	}

	void FixedUpdate ()
	{
		// A tap held over from Update is consumed here and cleared, so that held-over tap drives
		// only one step.
		bool isTapped = Input.GetMouseButtonDown (0) || isTapPending;
		isTapPending = false;
		hasPhysicsStepped = true;

		// While paused, nothing below runs, including the end-of-level handling, and a held-over
		// tap for this step is dropped.
		if (Variables.isGamePaused)
		{
			return; 
		}

		if (UserPrefs.controlType.Equals (0))
		{
			if (isMouseTrapHit)
				return; // cat will be immoable

			// touch input
			if (isTapped && Variables.canPlayerMove)
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

				if(tapArea.Contains(Input.mousePosition))
					return;
				
				// Only hits within 100 units of the camera and more than 1.5 units from the player
				// move it, so a tap at the player's feet is ignored.
				if (Physics.Raycast (ray, out hit, 100) && Vector3.Distance (playerTransform.position, hit.point) > 1.5f)
				{
					// set the destination		

					agent.speed = agentOriginalSpeed;

					if (!playerAnimator.GetBool (runBoolHash))
					{
						RunAnimation ();
					}



					// Resume undoes an earlier agent.Stop from idling, an attack or a trap.
					agent.SetDestination (hit.point);
					agent.Resume ();

					target = hit.point;

					// A new tap clears any chase; a chase starts again only when the tap hit a
					// TapTrigger collider, whose parent becomes the target.
					attackTarget = null;

					// if hit trigger ontap collider - attack
					if (hit.collider.CompareTag ("TapTrigger"))
					{						
						attackTarget = hit.transform.parent;
					}

					// Stop before Play restarts the tap effect at the new point even while it is
					// still playing.
					if (tapEffect)
					{
						tapEffect.transform.position = hit.point;
						tapEffect.Stop ();
						tapEffect.Play ();
					}

					UserPrefs.Load ();
				}
			}
			else if (attackTarget)
			{
				// attack - move towards attack target
				agent.speed += Time.deltaTime * agentChaseAcceleration;
				// Retargets every step to follow a moving target, while the speed keeps rising
				// until the next tap resets it.
				agent.SetDestination (attackTarget.position);
				target = attackTarget.position;
			}
			// if moving, but should really be idle 
			else if (Vector3.Distance (playerTransform.position, target) <= 3.5 && !playerAnimator.GetBool (idleBoolHash))
			{
				// Runs only on steps with no tap and no chase: within 3.5 units of target, a
				// player that is not already idle stops.
				IdleAnimation ();
				agent.Stop ();
			}

			// With a fixed step of 0.02 s, idle lowers the field of view by 0.8 per step while it
			// is at least 65, and running raises it by 0.6 per step while it is at most 75, so
			// each limit can be passed by one step.
			if (playerAnimator.GetBool (idleBoolHash))
			{
				if (Camera.main.fieldOfView >= minFOV)
				{
					Camera.main.fieldOfView -= zoomInSpeed * Time.deltaTime;
				}
				}else if(playerAnimator.GetBool(runBoolHash)&&(Camera.main.fieldOfView <= maxFOV))
			{
				Camera.main.fieldOfView += zoomOutSpeed * Time.deltaTime;
			}
		}
		else if (UserPrefs.controlType.Equals (1))
		{
			// Looks the joystick up again when Start found none.
			if (!joyStick)
			{
				joyStick = GameObject.FindWithTag ("Joystick").GetComponent<EasyMobileJoystick> ();
			}

			// accelerometer input
			if (joyStick.position.x > 0.01f || joyStick.position.x < -0.01f)
			{
				// Switches to the run sound only when it is not already active, instead of
				// re-setting it every step.
				if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.RUNSOUND)
				{
					SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RUNSOUND);
				}

				if (!playerAnimator.GetBool (runBoolHash))
				{
					RunAnimation ();
				}

				// After the level ends, the run animation and sound still play, but the player is
				// no longer moved or turned.
				if (!shouldStopMoving)
				{
					TranslatePlayer ();
					TurnPlayer ();
				}
			}
			else
			{
				if (!playerAnimator.GetBool (idleBoolHash))
				{
					IdleAnimation ();
				}
			}
		}

		// Any tap while a callout is up destroys it, and MissionDescription follows 1 s later
		// unless it has already run.
		if (iscalloutactive && isTapped)
		{
			if (this.CallOut)
			{
				// Make sure callout reference is available
				Destroy (this.CallOut);
				if (!MissionDefine)
				{
					Invoke ("MissionDescription", 1f);
				}
			}
		}

		// Runs every physics step while the state is CAMERAROTATION, which LevelComplete and
		// SetLevelFail set.
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.CAMERAROTATION)
		{
			Variables.canPlayerMove = false;
			// Level type 1 re-sets the state with no sound; level type 3 decides win or lose from
			// special kills against specialTarget, overriding what LevelComplete or SetLevelFail
			// set.
			if (Constants.levelType == 1)
			{
				// To feed the Animal
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE, GameManager.GameState.CAMERAROTATION);
				IdleAnimation ();
			}
			else if (Constants.levelType == 3)
			{
				if (Constants.specialRatKilled >= specialTarget)
				{
					isLevelFailOrComplete = true;
				}
				else
				{
					isLevelFailOrComplete = false;
				}
			}
			
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraMovementController> ().ToggleCamera (false);
			cameraPos = GameObject.FindGameObjectWithTag ("MainCamera").transform;
			endCamera = GameObject.FindGameObjectWithTag ("EndCamera").transform;
			
			// The camera eases toward EndCamera only while the player is inside the episode's box;
			// each step closes a fixed fraction of the remaining gap, 4% with a 0.02 s step, so it
			// approaches but never exactly arrives; other episodes move no camera.
			if (UserPrefs.currentEpisode == 1)
			{
				if (playerTransform.position.x > -28 && playerTransform.position.x < 26 && playerTransform.position.z > -36 && playerTransform.position.z < -5)
				{
					// Camera position and rotation
					cameraPos.position = Vector3.Lerp (cameraPos.position, endCamera.position, Time.deltaTime * 2);
					cameraPos.rotation = Quaternion.Slerp (cameraPos.rotation, endCamera.rotation, Time.deltaTime * 2);
				}
			}
			else if (UserPrefs.currentEpisode == 2)
			{
				if (playerTransform.position.x > -46 && playerTransform.position.x < 42 && playerTransform.position.z > -30 && playerTransform.position.z < 17)
				{
					// Camera position and rotation
					cameraPos.position = Vector3.Lerp (cameraPos.position, endCamera.position, Time.deltaTime * 2);
					cameraPos.rotation = Quaternion.Slerp (cameraPos.rotation, endCamera.rotation, Time.deltaTime * 2);
					
				}
			}
			
			shouldStopMoving = true;

			if (agent.enabled)
			{
				agent.Stop ();
			}
			
			// Wins if the state is not already LEVELCOMPLETE and the level counts as complete;
			// otherwise loses.
			if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.LEVELCOMPLETE && isLevelFailOrComplete)
			{
				if (!isLevelEnded)
				{
					isLevelEnded = true;
					hud.HideLabels ();
					winAnimation ();

					Invoke ("winChangeState", 5);
				}
			}
			else
			{
				if(!isLevelEnded)
				{
					isLevelEnded = true;
					hud.HideLabels();
					LoseAnimation ();
				
					Invoke ("loseChangeState", 5f);

						
				}
			}
		}
	}

	/// <summary>
	/// Loads, sets and saves UserPrefs so that the tutorial-shown flag persists.
	/// </summary>
	void hideTapChaseCallOut ()
	{
		NonPersistantSingeltonBase<TutorialManager>.Instance.SelectCallOut (TutorialManager.CallOutState.TapChaseComplete);

		UserPrefs.Load ();
		UserPrefs.isTutorialShownOneTime = true;
		UserPrefs.Save ();
	}

	/// <summary>
	/// Moves along the player's own forward, then clamps x and z to the episode's play area, so in
	/// episode 1 an x of 40 becomes 34; episodes other than 1 and 2 are not clamped.
	/// </summary>
	private void TranslatePlayer ()
	{
		playerTransform.Translate (Vector3.forward * translateSpeed*Time.deltaTime);

		// lock the player area
		if(UserPrefs.currentEpisode.Equals(1))
		playerTransform.position = new Vector3 (Mathf.Clamp (playerTransform.position.x, -35, 34), playerTransform.position.y, Mathf.Clamp (playerTransform.position.z, -45, 1));
		else if(UserPrefs.currentEpisode.Equals(2))
			playerTransform.position = new Vector3 (Mathf.Clamp (playerTransform.position.x, -55, 51), playerTransform.position.y, Mathf.Clamp (playerTransform.position.z, -40, 23));
	}

	private void TurnPlayer ()
	{
		// Yaw is -atan2(-y, -x) in degrees from the stick; a stick at (0, 1) gives atan2(-1, 0) =
		// -90, so yaw 90, while pitch and roll keep their values.
		playerTransform.eulerAngles = new Vector3 (playerTransform.eulerAngles.x, -(Mathf.Atan2 (-joyStick.position.y, -joyStick.position.x) * Mathf.Rad2Deg), playerTransform.eulerAngles.z);
	}

	/// <summary>
	/// Only acts while the agent is enabled, which joystick mode turns off in Awake.
	/// </summary>
	void OnTriggerEnter (Collider obj)
	{
		if (obj.CompareTag ("kittenhouse") && agent.enabled)
		{
			agent.Stop ();

			IdleAnimation ();
		}
	}

	/// <summary>
	/// Raises Variables.shouldUpdateScore and clears it again 0.1 s later through
	/// StopUpdatingScore.
	/// </summary>
	private void UpdateScore ()
	{		
		// update the score
		Variables.shouldUpdateScore = true;


		// prevent from updating towards infinity (set it to max subsequant bite score)
		Invoke ("StopUpdatingScore", 0.1f);
	}

	private void StopUpdatingScore ()
	{
		Variables.shouldUpdateScore = false;
	}



	void OnCollisionEnter (Collision collisionInfo)
	{		
		// Collisions outside GAMEPLAY are ignored.
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY)
		{
			// To Make Cat Not to Collide with Cheese in the Centre Island
			if (collisionInfo.gameObject.CompareTag ("Cheese") || collisionInfo.gameObject.CompareTag ("Pizza"))
			{
				// Picks the last non-trigger collider on the player and stops it colliding with
				// this Cheese or Pizza object.
				Collider[] allColliders = GetComponents<Collider> ();
				Collider pickedCollider = null;
				for (int i = 0; i < allColliders.Length; i++)
				{
					if (allColliders [i].isTrigger == false)
					{
						pickedCollider = allColliders [i];
					}
				}
				if (pickedCollider.enabled && collisionInfo.collider.enabled)
				{
					Physics.IgnoreCollision (pickedCollider, collisionInfo.collider); // Ignore collision
				}
			}
			
			// If cat collides and encounters with an animal
			if (collisionInfo.gameObject.CompareTag ("eat") && !CollisionDetect && collisionInfo.gameObject.name == "SpecialRat(Clone)")
			{
				// attack the rat!
				Vector3 relativePos = collisionInfo.transform.position - playerTransform.position;
				float angle = Vector3.Angle (playerTransform.forward, relativePos);
				
				// An angle below 50 degrees means the rat lies within 50 degrees of the player's
				// forward on either side; touches from the side or behind do not attack.
				if (angle < 50)
				{
					// The sixth special-rat attack since the last reset, with the count above 5,
					// plays the attack camera sequence.
					attackCount++;

					if (attackCount > 5)
					{
						attackCount = 0;
						Camera.main.GetComponent <CameraMovementController> ().AttackCameraSequence ();
					}
					CollisionDetect = true;
					Invoke ("CheckCollision", 2.5f);

					// stop moving towards target
					if (agent.enabled)
					{
						agent.Stop ();
					}

					AttackAnimation ();

					Invoke ("IdleAnimation",0.5f);

					// In level type 3, each special kill adds to specialRatKilled and decrements
					// the remaining count in the free-mode or normal table; with 3 remaining, the
					// third kill reaches 0, schedules LevelComplete 1.6 s later and then meets
					// specialTarget for a win.
					if (Constants.levelType == 3)
					{
						Constants.specialRatKilled++;
						if (Variables.isFreeMode)
						{
							Constants.specialFoodPerLevelFreeMode [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1]--;

							if (Constants.specialFoodPerLevelFreeMode [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1] == 0)
							{
								Invoke ("LevelComplete", 1.6f);
							}
						}
						else
						{
							Constants.specialFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1]--;

							if (Constants.specialFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1] == 0)
							{
								Invoke ("LevelComplete", 1.6f);
							}
						}					
					}


					UpdateScore ();
				}
			}
			// If cat collides and encounters a Mouse Trap
			else if (collisionInfo.gameObject.CompareTag ("MouseTrap"))
			{
				// need to recover from this hit.. first
				isMouseTrapHit = true;

				// A trap hit locks tap control and idles the player after 1.5 s, spawns the
				// exclamation effect above the player and knocks the rigidbody up and back.
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.CATHITSOUND);
			
				surpriseAnimation ();

				// stop moving towards target
				if (agent.enabled)
				{
					agent.Stop ();
				}

				Invoke ("IdleAnimation", 1.5f);

				Invoke ("RecoverFromMouseTrapHit", 1.5f);

				// spawn the exclamation mark effect
				Instantiate (exclamationMarkEffect,
					particleSpritePosition.transform.position,
					exclamationMarkEffect.transform.rotation);
			
				playerRigidBody.AddRelativeForce (transform.up * 300);
				playerRigidBody.AddForce (transform.forward * -400);

			}
			else if (collisionInfo.gameObject.CompareTag ("eat") && !CollisionDetect)
			{
				// Attack the other animals
				Vector3 relativePos = collisionInfo.transform.position - playerTransform.position;

				float angle = Vector3.Angle (playerTransform.forward, relativePos);
				if (angle < 50)
				{					
					// The first attack on level 1 closes the tap-chase callout and saves the
					// tutorial as finished and shown.
					if (!isFirstTimeChased
						&& UserPrefs.currentLevel.Equals (1)
					) {
						isFirstTimeChased = true;

						// hide the tap chase callout
						NonPersistantSingeltonBase<TutorialManager>.Instance.SelectCallOut (TutorialManager.CallOutState.TapChaseComplete);

						UserPrefs.Load ();
						UserPrefs.isTutorialFinished = true;
						UserPrefs.isTutorialShownOneTime = true;
						UserPrefs.Save ();
					}

					attackCount++;

					// Other animals play the camera sequence on the fourth attack since the last
					// reset, sharing attackCount with special rats.
					if (attackCount > 3)
					{					
						attackCount = 0;
						Camera.main.GetComponent <CameraMovementController> ().AttackCameraSequence ();
					}				
					CollisionDetect = true;
					Invoke ("CheckCollision", 2.5f);



					// stop moving towards target
					if (agent.enabled)
					{
						agent.Stop ();
					}

					AttackAnimation ();

					Invoke ("IdleAnimation",0.5f);

					UpdateScore ();

					// Eating the food relative to that level in Episode 1 and Episode2 
					if (Constants.levelType == 2)
					{
						//To see if rat has been killed in Defeat mode
						if (UserPrefs.currentEpisode == 1 && Constants.episode1Mode == 0 || UserPrefs.currentEpisode == 2 && Constants.episode2Mode == 0)
						{
							// && binds tighter than ||, so only episode 1 with episode1Mode 0 or
							// episode 2 with episode2Mode 0 counts kills here; the kill that
							// reaches 0 schedules LevelComplete, which takes 20 kills on episode
							// 1, level 2.
							Constants.totalFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1]--;

							if (Constants.totalFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1] == 0)
							{

								Invoke ("LevelComplete", 1.6f);
								
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// FixedUpdate runs before Update within a frame, so hasPhysicsStepped already tells whether a
	/// step has seen this frame's tap; it is then cleared for the next frame.
	/// </summary>
	void Update ()
	{
		if (Input.GetMouseButtonDown (0) && !hasPhysicsStepped)
			isTapPending = true;
		hasPhysicsStepped = false;
	}

	void RecoverFromMouseTrapHit ()
	{
		isMouseTrapHit = false;
	}

	/// <summary>
	/// Runs once and only in GAMEPLAY: switches to CAMERAROTATION, makes the rigidbody kinematic,
	/// deactivates every active "eat"-tagged object, idles and marks the level won for FixedUpdate.
	/// </summary>
	public void LevelComplete ()
	{
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY && !isLevelFinished)
		{
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE, GameManager.GameState.CAMERAROTATION);
			GetComponent<Rigidbody> ().isKinematic = true;

			// remove the food animals - Set Containers to inactive
			GameObject[] containerCollection = GameObject.FindGameObjectsWithTag ("eat");

			for (int index = 0; index < containerCollection.Length; index++)
			{
				containerCollection [index].SetActive (false);
			}

			IdleAnimation ();
			isLevelFailOrComplete = true;
			isLevelFinished = true;
		}
	}

	private void surpriseAnimation ()
	{
		playerAnimator.SetTrigger (surpriseTriggerHash);
	}

	void CheckCollision ()
	{
		CollisionDetect = false;		
	}

	/// <summary>
	/// Only an object named exactly "Prey" plays the scream sound.
	/// </summary>
	private void playSound (GameObject collider)
	{
		switch (collider.name)
		{
		// Screaming sound from Animals 
		case "Prey":
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.SCREAMSOUND);
			break;
		}
	}

	/// <summary>
	/// Marks the level lost and switches to CAMERAROTATION with the fail sound; FixedUpdate then
	/// plays the lose animation, unless a level type 3 check turns it into a win.
	/// </summary>
	public void SetLevelFail ()
	{
		isLevelFailOrComplete = false;
		isLevelFinished = true;
		playerAnimator.SetBool (idleBoolHash, true);
		playerAnimator.SetBool (runBoolHash, false);
		playerAnimator.SetBool ("Suprise", false);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CAMERAROTATION);
	}

	public void FeedPlaceCallOut ()
	{
	}

	/// <summary>
	/// Skipped on level 1; MissionDescription follows after 1 s for level types 4 and 3 and after 4
	/// s for type 2, and any other type only marks the callout active.
	/// </summary>
	private void FeedCallOut ()
	{
		if (UserPrefs.currentLevel != 1)
		{
			if (Constants.levelType == 4)
			{
				Invoke ("MissionDescription", 1f);
			}
			else if (Constants.levelType == 2)
			{
				Invoke ("MissionDescription", 4f);
			}
			else if (Constants.levelType == 3)
			{
				Invoke ("MissionDescription", 1f);
			}
			iscalloutactive = true;
		}
	}

	/// <summary>
	/// Level 1 only: with accelerometerFactor 2 the touch callout is kept in CallOut, so a tap or
	/// MissionDescription after 5 s can remove it; the tilt callout is not kept.
	/// </summary>
	public void CreateCallOut ()
	{
		if (UserPrefs.currentLevel == 1)
		{
			// Analytics - touch vs tilt
			if (UserPrefs.accelerometerFactor == 2)
			{
				this.CallOut = (GameObject)Instantiate (Resources.Load ("TouchCallOut"));
				Invoke ("MissionDescription", 5f);
				iscalloutactive = true;
			}
			else
			{
				Instantiate (Resources.Load ("TiltCallOut"));
			}

			SingeltonBase<GAManager>.Instance.LogDesignEvent ("GamePlay:Tutorial");

		}
	}

	/// <summary>
	/// Destroys the current callout and records that the mission description has run.
	/// </summary>
	void MissionDescription ()
	{
		Destroy (this.CallOut);

		if (!MissionDefine)
		{
			MissionDefine = true;
		}
	}

	#region Animation States

	private void winAnimation ()
	{
		IdleAnimation ();
		playerAnimator.SetTrigger (winTriggerHash);
	}

	private void LoseAnimation ()
	{
		IdleAnimation ();
		playerAnimator.SetTrigger (loseTriggerHash);
	}

	/// <summary>
	/// Does nothing once the state is LEVELCOMPLETE; CancelInvoke also drops every pending delayed
	/// call on this component, such as IdleAnimation or CheckCollision.
	/// </summary>
	private void winChangeState ()
	{
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.LEVELCOMPLETE)
		{
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
			CancelInvoke ();
		}
	}

	/// <summary>
	/// Like winChangeState, but targets CRASHED with no sound.
	/// </summary>
	private void loseChangeState ()
	{
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.CRASHED)
		{
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE, GameManager.GameState.CRASHED);
			CancelInvoke ();
		}
	}

	/// <summary>
	/// IdleAnimation and RunAnimation keep the Idle and Run flags opposite; FixedUpdate reads these
	/// flags for zoom and for stopping.
	/// </summary>
	private void IdleAnimation ()
	{
		playerAnimator.SetBool (idleBoolHash, true);
		playerAnimator.SetBool (runBoolHash, false);
	}

	private void RunAnimation ()
	{
		playerAnimator.SetBool (idleBoolHash, false);
		playerAnimator.SetBool (runBoolHash, true);
	}

	private void AttackAnimation ()
	{
		playerAnimator.SetTrigger (attackTriggerHash);
	}

	public void DropAnimation ()
	{
		playerAnimator.SetTrigger (dropTriggerHash);
	}

	#endregion
}
