/*
 * Drives a player-controlled animal in Unity. Awake caches components and effect prefabs and
 * freezes the Rigidbody for one second. Start resets state and fills the shared Constants tables.
 * FixedUpdate finds the joystick and, while the GameManager reports GAMEPLAY and no attack,
 * surprise or level-end lock is set, calls PlayerMovement. PlayerMovement picks an input path by
 * platform and UserPrefs.accelerometerFactor (joystick, tilt or keyboard axes), sets Animator
 * bools, and hands motion to wolfTransLate and wolfTurn. Update handles the tutorial call-out tap
 * and, in CAMERAROTATION, orbits the camera before raising LEVELCOMPLETE; many steps are timed
 * through Invoke by method name, so those strings must match exactly.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

public class Wheels4Control : MonoBehaviour
{
		private int motor;
		private int brake;
		private float speed;
		/// <summary>
		/// Set by SetLevelFail, GameOver and LevelComplete. Once true, FixedUpdate skips movement
		/// and destroys the object tagged Joystick on every physics step.
		/// </summary>
		private bool isLevelFinished;
		private EasyMobileJoystick joyStick;
		private GameObject emptyBody;
		/// <summary>
		/// Decides whether the end of the camera orbit in Update raises LEVELCOMPLETE and adds 50
		/// coins. It is true after LevelComplete or a level-type-1 time-over, and false after
		/// SetLevelFail or GameOver.
		/// </summary>
		private bool isLevelFailOrComplete;
		public Transform[] bloodSplatPos;
		GameObject bloodSlats;
		GameObject bloodCrush;
		/// <summary>
		/// Degrees per second for the end-of-level orbit: 70 from Start, 30 after gameEnd.
		/// </summary>
		private int rotationAngle;
		/// <summary>
		/// Movement locks checked by FixedUpdate. isAttacked is cleared by resetAttack and
		/// isSurprised by resetSurprise, each scheduled through Invoke.
		/// </summary>
		private bool isAttacked, isSurprised;
		private bool isRun, isJump;
		private GameObject attackedAnimal;
		private float forceFactor;
		private float distance;
		private float refTime;
		private bool isRotateCamera;
		private GameObject escapedDeer;
		private int faults;
		private int successPoints, HurdlesCross;
		private string parentName;
		private bool MissionDefine = false;
		private int currFood;
		/// <summary>
		/// Tilt baseline captured by setAccelerometerReference. In tilt mode, forward speed is the
		/// current acceleration.y minus this value.
		/// </summary>
		private float refVal;
		private bool isAlreadyReset = false;
		private bool jumpState = false;
		private float val;
		private float steer_max = 20;
		private int STEER_Constant = 30;
		/// <summary>
		/// SharkSpeed overwrites this according to UserPrefs.currentVehicle.
		/// </summary>
		private int motor_max = 20;
		private int brake_max = 80;
		/// <summary>
		/// Tilt-mode input computed in PlayerMovement and read again by wolfTransLate in the same
		/// step, so PlayerMovement must compute it before calling wolfTransLate.
		/// </summary>
		private float calculatedSpeed;
		private bool isPreviousStateRun = false;
		private bool CollisionDetect = false;
		/// <summary>
		/// Turn flags. SetRun, SetWalk and SetIdle reduce them to one side; when both are true, the
		/// first check clears rightturn, so left wins.
		/// </summary>
		private bool rightturn = false, leftturn = false;
		bool frontTurn = true;
		bool AttackSoundPlay = false;
		private  GameObject dust;
		public GameObject arrowpos;
		public Texture ArrowSprite;
		private float direction;
		public GameObject dusteffect;
		public GameObject furiouseffect;
		/// <summary>
		/// Joystick turn gates that alternate: takeRightTurn closes the right gate and opens the
		/// left, and takeLeftTurn does the reverse, so the same side cannot start a turn twice in a
		/// row.
		/// </summary>
		private bool cantakerightturn;
		private bool cantakeleftturn;
		private bool isfirsttime = true;
		private bool isCompleteRotation;
		/// <summary>
		/// Set when the touch call-out is created. While it is true, a tap in Update marks the
		/// joystick alive and removes the call-out.
		/// </summary>
		private bool iscalloutactive = false;
		private bool isdefendcalloutactive = false;

		private bool  doneshowcallout=false;
		/// <summary>
		/// Static, so it is shared by every instance. In episode 2 only the values 0 and 90 set the
		/// heading in wolfTurn and wolfTransLate; any other value leaves the yaw unchanged.
		/// </summary>
		public static float y_rotation;

		GameObject CallOut;
		GameObject CallOut2;

		/// <summary>
		/// Degrees accumulated by the end-of-level orbit; the orbit stops adding once this reaches
		/// 500.
		/// </summary>
		private float rotate;
		private bool boost;
		private Animator playerAnim;
		private Rigidbody playerRigidBody;
		private GameObject grassEffect;
		private float grassEffectRunInterval;
		private float grassEffectWalkInterval;
		/// <summary>
		/// Time of the last grass-effect spawn. A new spawn needs 0.4 s since then while walking,
		/// or 0.1 s while running.
		/// </summary>
		private float timeStamp;
		/// <summary>
		/// True while inside a trigger tagged Concrete; no grass effects spawn while it is set.
		/// </summary>
		private bool isConcrete;

		private GameObject attackEffect1;
		private GameObject attackEffect2;
		private GameObject attackEffect3;
		private GameObject attackEffect4;
		private GameObject attackEffect5;
		private GameObject exclamationMarkEffect;
		private GameObject particleSpritePosition;

		/// <summary>
		/// Separate from isSurprised and cleared by setSurpriseFalse. While true, FixedUpdate skips
		/// movement.
		/// </summary>
		private bool isSurprise;
		

		/// <summary>
		/// Caches components and prefabs, then freezes every position and rotation axis.
		/// unFreezePosition runs one second later and lifts only the position locks.
		/// </summary>
		void Awake(){
			playerAnim = GetComponent<Animator>();
			playerRigidBody = GetComponent<Rigidbody>();
			grassEffect = (GameObject)Resources.Load ("Effects/GrassEffect");
			exclamationMarkEffect = (GameObject)Resources.Load ("Effects/ExclamationMarkEffect");

			attackEffect1 = (GameObject)Resources.Load ("Effects/AttackEffect1");
			attackEffect2 = (GameObject)Resources.Load ("Effects/AttackEffect2");
			attackEffect3 = (GameObject)Resources.Load ("Effects/AttackEffect3");
			attackEffect4 = (GameObject)Resources.Load ("Effects/AttackEffect4");
			attackEffect5 = (GameObject)Resources.Load ("Effects/AttackEffect5");

			isSurprise = false;
			// The child named twinklePosition must exist; instantiateTwinkleEffect spawns its
			// effects at that child's position.
			particleSpritePosition = transform.FindChild ("twinklePosition").gameObject;

			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			Invoke ("unFreezePosition",1f);

		
		}
		void Start ()
		{
		
			MissionDefine = false;
			AttackSoundPlay = false;
			CollisionDetect = false;
			frontTurn = true;
			isPreviousStateRun = false;
			jumpState = false;
		
			attackedAnimal = null;
			isAttacked = false;
			isSurprised = false;
			rotationAngle = 70;
			isRotateCamera = false;
			distance = 0;
			isRun = false;
			iscalloutactive = false;

			motor = 0;
			brake = 0;
			rotate = 0;
			// Lowers the center of mass two units below the object's origin, in local space.
			GetComponent<Rigidbody> ().centerOfMass = new Vector3 (0, -2, 0);
			
		
			isLevelFinished = false;
		
			bloodSlats = (GameObject)Resources.Load ("BloodSplat");
			bloodCrush = (GameObject)Resources.Load ("BloodCrush");
			emptyBody = GameObject.Find ("EmptyBody");

			emptyBody.transform.Rotate(emptyBody.transform.rotation.x,emptyBody.transform.rotation.y + 180,emptyBody.transform.rotation.z);

			// Each table is indexed [episode - 1, level - 1] and holds two episodes of nine
			// levels. For example, episode 1, level 2 reads totalFoodPerLevel[0, 1], which is 20.
			Constants.totalFoodPerLevel = new int[,] { { 1, 20, 2, 5, 10, 3, 4, 5, 4 }, { 1, 16, 5, 5, 12, 5, 6, 9, 6 } };
			Constants.specialFoodPerLevel = new int[,] { { 1, 2, 3, 2, 3, 3, 4, 3, 4 }, { 4, 3, 3, 5, 4, 5, 6, 5, 6 } };
			Constants.feedCounter = new int[,] { { 1, 1, 2, 2, 5, 5, 3, 7, 7 }, { 1, 1, 2, 2, 5, 5, 3, 7, 7 } };

			// currentEpisode must be 1 or 2 and currentLevel 1 to 9, both counted from 1. Any
			// other value makes the array lookup throw IndexOutOfRangeException.
			currFood = Constants.totalFoodPerLevel [UserPrefs.currentEpisode - 1, UserPrefs.currentLevel - 1];
			isAlreadyReset = false;

			// This check reads accelerometerFactor before it is forced to 2 below. Start therefore
			// schedules the call-out only if joystick mode was already stored, and after Start
			// every path sees joystick mode.
			if (UserPrefs.accelerometerFactor == 2) {
				Invoke ("CreateCallOut", 0f);
			}
		
			playerAnim.SetBool ("IsAttack", false);
			rightturn = false;
			leftturn = false;
			UserPrefs.accelerometerFactor = 2;
		
			cantakeleftturn = true;
			cantakerightturn = true;
			grassEffectRunInterval = 0.1f;
			grassEffectWalkInterval = 0.4f;
			timeStamp = Time.time;
			isConcrete = false;
			
		}

		public void FeedPlaceCallOut ()
		{
		}

	  	void Update ()
		{
		
			// A tap while the call-out is shown removes it, marks the joystick alive and schedules
			// MissionDescription one second later. On level 1 it also records that the call-out
			// has been seen. MissionDescription checks MissionDefine itself, so this 1 s call and
			// the 5 s call from CreateCallOut raise MISSIONDESCRIPTION only once.
			if(iscalloutactive&&Input.GetMouseButtonDown (0) ){
				if(Input.GetMouseButtonDown (0)){
					Constants.joystickAlive  = true;
				}
				if (CallOut) {
					Destroy (CallOut);
					if(!MissionDefine){
					Invoke("MissionDescription",1f);
					}
					if(UserPrefs.currentLevel==1){
						doneshowcallout=true;
					}
				}
			}
			enableCallOuts();
			// Outside GAMEPLAY, each frame disables the joystick and forces the idle pose. Inside
			// GAMEPLAY, the joystick is re-enabled as soon as FixedUpdate has found it.
			if (UserPrefs.accelerometerFactor == 2 && SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY) {
				if (joyStick != null)
					joyStick.enableJoyStick = false;
				setIdle ();
			} else if (UserPrefs.accelerometerFactor == 2&&joyStick!=null) {
				joyStick.enableJoyStick = true;
			}
			
			// Time-over completes the level only when Constants.levelType is 1: the state moves to
			// CAMERAROTATION and the win pose plays. Other level types only clear
			// isLevelFailOrComplete, so their orbit ends without LEVELCOMPLETE.
			if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.TIMEOVER) {
				if (Constants.levelType == 1) {
					isLevelFailOrComplete = true;
					SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE, GameManager.GameState.CAMERAROTATION);
					if (joyStick != null)
						joyStick.enableJoyStick = false;
					playerAnim.SetBool ("IsIdle", true);
					playerAnim.SetBool ("InMotion", false);
					playerAnim.SetBool ("IsRun", false);
					playerAnim.SetBool ("IsAttack", false);
					playerAnim.SetBool ("IsDeath", false);
					playerAnim.SetBool ("IsWalkBack", false);
					playerAnim.SetBool ("IsHit", false);
					playerAnim.SetBool ("IsWalk", false);
					playerAnim.SetBool ("IsWalkRight", false);
					playerAnim.SetBool ("IsWalkLeft", false);
					playerAnim.SetBool ("IsRightTurn", false);
					playerAnim.SetBool ("IsLeftTurn", false);
					playerAnim.SetBool ("IsWin", true);
				} else
					isLevelFailOrComplete = false;
			
			}
		
			// Each frame adds rotationAngle * deltaTime to rotate and orbits EmptyBody and the
			// camera by the same amount. SmoothFollow is switched off so it cannot pull the camera
			// back. At 70 degrees per second, 500 degrees takes about 7.1 s; at 30 after gameEnd,
			// about 16.7 s.
			if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.CAMERAROTATION) {
				if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.BGSOUND) {
					SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BGSOUND);
				}
			
				if (Camera.main.GetComponent<SmoothFollow> ().enabled == true)
					Camera.main.GetComponent<SmoothFollow> ().enabled = false;
			
				if (rotate < 500) {
					SmoothFollow.height=7f;
					rotate = rotate + rotationAngle * Time.deltaTime;
					emptyBody.transform.Rotate (Vector3.down * Time.deltaTime * rotationAngle);
					Camera.main.transform.RotateAround (emptyBody.transform.position, Vector3.up, rotationAngle * Time.deltaTime);
				} else {
					isCompleteRotation = true;
				}
				// && binds tighter than ||, so this reads as (tap and not isRotateCamera) or
				// isCompleteRotation, and a tap ends the orbit early. The LEVELCOMPLETE check
				// stops the 50 coins from being added again on later frames.
				if (Input.GetMouseButtonDown (0) &&!isRotateCamera || isCompleteRotation) {
					if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.LEVELCOMPLETE) {
						if (isLevelFailOrComplete) {
							SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
							SingeltonBase<GameManager>.Instance.AddCoins (50);
						}
					}
					
				}
			}
		}

		/// <summary>
		/// Sets IsIdle and clears the motion, attack, turn and surprise bools. IsWin and IsFail are
		/// left untouched, so end poses set elsewhere survive it.
		/// </summary>
		void setIdle(){
			playerAnim.SetBool ("IsIdle", true);
			playerAnim.SetBool ("InMotion", false);
			playerAnim.SetBool ("IsRun", false);
			playerAnim.SetBool ("IsAttack", false);
			playerAnim.SetBool ("IsDeath", false);
			playerAnim.SetBool ("IsWalkBack", false);
			playerAnim.SetBool ("IsHit", false);
			playerAnim.SetBool ("IsWalk", false);
			playerAnim.SetBool ("IsWalkRight", false);
			playerAnim.SetBool ("IsWalkLeft", false);
			playerAnim.SetBool ("IsRightTurn", false);
			playerAnim.SetBool ("IsLeftTurn", false);
			playerAnim.SetBool ("IsSurprise",false);
		}

		/// <summary>
		/// Once the joystick reports alive in joystick mode, removes objects tagged JumpCallOut.
		/// Both lookups use that same tag, so up to two such objects go per frame.
		/// </summary>
		void enableCallOuts(){
			if (joyStick != null) {
			if (joyStick.isJoyStickAlive) {
					if (UserPrefs.accelerometerFactor == 2) {
						GameObject JumpbtnCallOut = GameObject.FindGameObjectWithTag ("JumpCallOut");
						if (JumpbtnCallOut != null) {
							Destroy (JumpbtnCallOut);
						}
					}
					if (UserPrefs.accelerometerFactor == 2) {
						GameObject AttackbtnCallOut = GameObject.FindGameObjectWithTag ("JumpCallOut");
						if (AttackbtnCallOut != null) {
							Destroy (AttackbtnCallOut);
						}
					}
				
			}
		}
		}
		/// <summary>
		/// Finds the joystick by its Joystick tag the first time it is needed. The tagged object
		/// must carry EasyMobileJoystick and exist during play, or the GetComponent call throws.
		/// </summary>
		void FixedUpdate ()
		{

			if (joyStick == null && UserPrefs.accelerometerFactor == 2 && !isLevelFinished) {
				joyStick = GameObject.FindGameObjectWithTag ("Joystick").GetComponent<EasyMobileJoystick> ();
			} else if (isLevelFinished) {
				Destroy (GameObject.FindGameObjectWithTag ("Joystick"));
			}
				// PlayerMovement checks accelerometerFactor again on its own, so both the joystick
				// and tilt values reach the same method.
				if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY &&
			    !isAttacked && !isSurprised && !isLevelFinished && !isSurprise) {
					
				if (UserPrefs.accelerometerFactor == 2) {					
							PlayerMovement ();
							}	 
				else if (UserPrefs.accelerometerFactor == 1) {
					PlayerMovement ();
				}
					else if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.CRASHED) {
								
				}
				}
			// Runs on every physics step outside GAMEPLAY, so in joystick mode joyStick must
			// already be set by then.
			if(UserPrefs.accelerometerFactor == 2 && SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY){
				joyStick.enableJoyStick = false;
			}

		}

	

		/// <summary>
		/// Ends the level as a failure. It marks the level finished, so FixedUpdate stops movement
		/// and removes the joystick, and sets the IsFail pose. It changes no GameManager state.
		/// </summary>
		public void SetLevelFail(){
			
			isLevelFailOrComplete = false;
			isLevelFinished = true;
			playerAnim.SetBool ("IsIdle", true);
			playerAnim.SetBool ("InMotion", false);
			playerAnim.SetBool ("IsRun", false);
			playerAnim.SetBool ("IsAttack", false);
			playerAnim.SetBool ("IsDeath", false);
			playerAnim.SetBool ("IsWalkBack", false);
			playerAnim.SetBool ("IsHit", false);
			playerAnim.SetBool ("IsWalk", false);
			playerAnim.SetBool ("IsWalkRight", false);
			playerAnim.SetBool ("IsWalkLeft", false);
			playerAnim.SetBool ("IsRightTurn", false);
			playerAnim.SetBool ("IsLeftTurn", false);
			playerAnim.SetBool ("IsFail", true);
			playerAnim.SetBool ("IsSurprise", false);
		}

		

		/// <summary>
		/// Stores the current tilt as the zero point for tilt mode; until this runs, refVal is 0.
		/// On episode 1, level 1 it also shows the tutorial call-out.
		/// </summary>
		public void setAccelerometerReference ()
		{
			refVal = Input.acceleration.y;
			if (UserPrefs.currentLevel == 1 && UserPrefs.currentEpisode == 1) {
				CreateCallOut();
			}

		}

		/// <summary>
		/// Acts only in GAMEPLAY. Touching the object named Plane001 ends the jump state, and
		/// entering a Concrete trigger turns grass effects off.
		/// </summary>
		void OnTriggerEnter (Collider collisionInfo)
	  {
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY) {
						if (collisionInfo.gameObject.name == "Plane001") {
								jumpState = false;
						}

			if (collisionInfo.CompareTag ("Concrete") && !isConcrete) {
				isConcrete = true;
			}
				}
	  }

	  	void OnTriggerStay(Collider collisionInfo)
		{

		}	

		/// <summary>
		/// Unlike the enter handler, this does not check the game state, so leaving concrete
		/// restores grass effects at any time.
		/// </summary>
		void OnTriggerExit (Collider collisionInfo)
	  {
		if(collisionInfo.transform.CompareTag("Concrete") && isConcrete){	
			isConcrete = false;
		}
		}

	  	void setSurpriseFalse(){
		isSurprise = false;
		}

		void OnCollisionEnter (Collision collisionInfo)
		{

		}
	
		void CheckCollision ()
		{
				CollisionDetect = false;

		}

		
		void bulletHit ()
		{
				Invoke ("resetIdle", 0.5f);
		}
		
		void resetIdle ()
		{
				if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY) {
				}
		}
		
		/// <summary>
		/// Only an object named exactly Prey plays the scream sound; any other name does nothing.
		/// </summary>
		void playSound (GameObject collider)
		{
				switch (collider.name) {
				case "Prey":
						SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.SCREAMSOUND);
						break;
				}
		}
		
		/// <summary>
		/// Starts the failure ending: crash sound, the CAMERAROTATION state, a slower 30
		/// degrees-per-second orbit, and a kinematic body that physics no longer moves. GameOver
		/// runs one second later and clears isLevelFailOrComplete, so the orbit ends without
		/// LEVELCOMPLETE.
		/// </summary>
		public void gameEnd ()
		{
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.VEHICLECRASHSOUND, GameManager.GameState.CAMERAROTATION);
				rotationAngle = 30;

				GetComponent<Rigidbody> ().isKinematic = true;
				Invoke ("GameOver", 1f);
		}

		/// <summary>
		/// LevelComplete runs 1.6 s later through Invoke, which needs the method name string to
		/// match.
		/// </summary>
		public void GameLevelComplete(){
		Invoke ("LevelComplete", 1.6f);
		}
		
		public void GameLevelFail ()
		{
				
				gameEnd ();
		}
		
		public void GameOver ()
		{
				isLevelFailOrComplete = false;
				isLevelFinished = true;
				
		}
		
		void changeCamState ()
		{
				GameObject.FindGameObjectWithTag ("MainCamera").SendMessage ("SetLionCamera");
		}
		
		/// <summary>
		/// Marks the level won and starts the orbit with no sound. When the orbit completes or is
		/// tapped, Update raises LEVELCOMPLETE and adds 50 coins.
		/// </summary>
		public void LevelComplete ()
		{
				isLevelFailOrComplete = true;
				isLevelFinished = true;
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE, GameManager.GameState.CAMERAROTATION);
		}

	public void PlayerMovementNew ()
	{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android 
		    || Application.platform == RuntimePlatform.OSXEditor ||Application.platform == RuntimePlatform.WindowsEditor) {
				if (UserPrefs.accelerometerFactor == 2 && !Constants.isWhip) {
				
				}
		
			}
	}
		/// <summary>
		/// The joystick and tilt controls apply only on iPhone, Android and the macOS or Windows
		/// editor; other platforms use the Vertical and Horizontal input axes. In the mobile
		/// branch, Constants.isWhip takes priority over both control modes and forces a run.
		/// </summary>
		public void PlayerMovement ()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android 
			    || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {

				if (UserPrefs.accelerometerFactor == 2 && !Constants.isWhip) {
					// Joystick y is tested in bands, in order. The near-zero band covers -0.1 to
					// 0.01, where horizontal input alone runs and turns in place, and no input goes
					// idle.
					if (joyStick.position.y >= -0.1 && joyStick.position.y <= 0.01) {
						if (joyStick.position.x > 0.01f || joyStick.position.x < -0.01f) {
							if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.RUNSOUND) {
								SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RUNSOUND);
							}
							playerAnim.SetBool ("IsIdle", false);
							playerAnim.SetBool ("IsSurprise",false);
							playerAnim.SetBool ("IsWalk", false);
							playerAnim.SetBool ("IsRun", true);
							playerAnim.SetBool ("IsAttack", false);
							playerAnim.SetBool ("IsDeath", false);
							playerAnim.SetBool ("IsWalkBack", false);
							playerAnim.SetBool ("IsHit", false);
							playerAnim.SetBool ("IsRightTurn", false);
							playerAnim.SetBool ("IsLeftTurn", false);
							wolfTransLate ();
							wolfTurn ();
						} else {
							playerAnim.SetBool ("IsIdle", true);
							playerAnim.SetBool ("IsSurprise",false);
							playerAnim.SetBool ("IsRun", false);
							playerAnim.SetBool ("IsAttack", false);
							playerAnim.SetBool ("IsDeath", false);
							playerAnim.SetBool ("IsWalk", false);
							playerAnim.SetBool ("IsRightTurn", false);
							playerAnim.SetBool ("IsLeftTurn", false);
							playerAnim.SetBool ("IsWin", false);
							playerAnim.SetBool ("IsFail", false);
						}
					} else if (joyStick.position.y > 0.01 && joyStick.position.y < 0.02) {
						playerAnim.SetBool ("IsIdle", false);
						playerAnim.SetBool ("IsSurprise",false);
						playerAnim.SetBool ("IsWalk", true);
						playerAnim.SetBool ("IsRun", false);
						playerAnim.SetBool ("IsAttack", false);
						playerAnim.SetBool ("IsDeath", false);
						playerAnim.SetBool ("IsWalkBack", false);
						playerAnim.SetBool ("IsHit", false);
						playerAnim.SetBool ("IsRightTurn", false);
						playerAnim.SetBool ("IsLeftTurn", false);
						if (UserPrefs.currentEpisode == 2 && !isConcrete &&  Time.time > grassEffectWalkInterval + timeStamp) {
							Instantiate (grassEffect, transform.position, Quaternion.identity);
							timeStamp = Time.time;
						}
						wolfTransLate ();
						wolfTurn ();
					} else if (joyStick.position.y >= 0.02) {

						if (isfirsttime && UserPrefs.currentLevel == 1) {
							isfirsttime = false;
						}
						if (isfirsttime && UserPrefs.currentLevel == 2) {
							isfirsttime = false;
						}

						playerAnim.SetBool ("IsIdle", false);
						playerAnim.SetBool ("IsSurprise",false);
						playerAnim.SetBool ("IsWalk", false);
						playerAnim.SetBool ("IsRun", true);
						playerAnim.SetBool ("IsAttack", false);
						playerAnim.SetBool ("IsDeath", false);
						playerAnim.SetBool ("IsRightTurn", false);
						playerAnim.SetBool ("IsLeftTurn", false);
						if (UserPrefs.currentEpisode == 2 && !isConcrete && Time.time > grassEffectRunInterval + timeStamp) {
								Instantiate (grassEffect, transform.position, Quaternion.identity);
							timeStamp = Time.time;
						}
						isPreviousStateRun = true;
						wolfTransLate ();
						wolfTurn ();
			} else if (joyStick.position.y < 0f && joyStick.position.y > -0.1) {
					
					}	else if (joyStick.position.y < -0.1 && joyStick.position.y > -0.25) {							
							playerAnim.SetBool ("IsIdle", false);
						playerAnim.SetBool ("IsSurprise",false);
							playerAnim.SetBool ("IsWalk", false);
							playerAnim.SetBool ("IsRun", true);
							playerAnim.SetBool ("IsAttack", false);
							playerAnim.SetBool ("IsDeath", false);
							playerAnim.SetBool ("IsRightTurn", false);
							playerAnim.SetBool ("IsLeftTurn", false);
							wolfTransLate ();
							wolfTurn ();
			} else if (joyStick.position.y < -0.25) {
							if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.RUNSOUND) {
									SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RUNSOUND);
								}
							playerAnim.SetBool ("IsIdle", false);
						playerAnim.SetBool ("IsSurprise",false);
							playerAnim.SetBool ("IsWalk", false);
							playerAnim.SetBool ("IsRun", true);
							playerAnim.SetBool ("IsAttack", false);
							playerAnim.SetBool ("IsDeath", false);
							playerAnim.SetBool ("IsRightTurn", false);
							playerAnim.SetBool ("IsLeftTurn", false);
						if (UserPrefs.currentEpisode == 2 && !isConcrete && Time.time > grassEffectRunInterval + timeStamp) {
							Instantiate (grassEffect, transform.position, Quaternion.identity);
							timeStamp = Time.time;
						}
							isPreviousStateRun = true;
							wolfTransLate ();
							wolfTurn ();					
						}

				} else if (UserPrefs.accelerometerFactor == 1 && !Constants.isWhip) {
					// Tilt mode. From -0.01 to 0.12 the character holds still, above 0.12 it moves
					// forward, and below -0.02 backward; exactly 0.12 or values from -0.02 to
					// -0.01 match nothing. For example, refVal 0.3 and a reading of 0.5 give 0.2,
					// which falls in the 0.12 to 0.2 band.
					calculatedSpeed = Input.acceleration.y - refVal;
					if (calculatedSpeed > -0.01 && calculatedSpeed < 0.12) {
					} else if (calculatedSpeed > 0.12 && calculatedSpeed <= 0.2) {
						wolfTransLate ();
						wolfTurn ();
					} else if (calculatedSpeed > 0.2) {
						
						isPreviousStateRun = true;
						wolfTransLate ();
						wolfTurn ();
					} else if (calculatedSpeed < -0.02) {
						wolfTransLate ();
						wolfTurn ();
					}
				} else if (Constants.isWhip) {
				if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.RUNSOUND) {
					SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RUNSOUND);
				}
					playerAnim.SetBool ("IsIdle", false);
					playerAnim.SetBool ("IsSurprise",false);
					playerAnim.SetBool ("IsWalk", false);
					playerAnim.SetBool ("IsRun", true);
					playerAnim.SetBool ("IsAttack", false);
					playerAnim.SetBool ("IsDeath", false);
					playerAnim.SetBool ("IsRightTurn", false);
					playerAnim.SetBool ("IsLeftTurn", false);
					wolfTransLate ();
			}
			
				
			} else {	

			// Vertical-axis bands: 0.01 to 0.1 walks, above 0.1 runs, below -0.1 walks backward,
			// and anything else idles. Each moving band makes the body non-kinematic again; the
			// idle band does not.
			if (!(isAttacked)) {
				if(Input.GetAxis("Vertical") > 0.01f && Input.GetAxis("Vertical") < 0.1f&&!Constants.isWhip)
				{
				
					GetComponent<Rigidbody>().isKinematic = false;
					if(!playerAnim.GetBool("IsWalk")){
					playerAnim.SetBool("IsWalk", true);
					}
					playerAnim.SetBool("IsRun",false);
					playerAnim.SetBool("IsSurprise",false);
					playerAnim.SetBool("IsAttack",false);
					playerAnim.SetBool("IsIdle",false);
					playerAnim.SetBool("IsDeath",false);
					playerAnim.SetBool("IsLeftTurn",false);
					playerAnim.SetBool("IsRightTurn",false);
					playerAnim.SetBool("IsWalkBack",false);
					playerAnim.SetBool("IsAttackOnPress",false);
			
					wolfTransLate();
				}
				else if(Input.GetAxis("Vertical") > 0.1f&&!Constants.isWhip)
				{	
				
				if(playerAnim.GetBool("IsIdle")){
					
				}	
					GetComponent<Rigidbody>().isKinematic = false;
					if(!playerAnim.GetBool("IsRun")){
						playerAnim.SetBool("IsRun", true);
					}
					if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.RUNSOUND) {
						SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RUNSOUND);
					}
						
					playerAnim.SetBool("IsWalk", false);
					playerAnim.SetBool("IsSurprise",false);
					playerAnim.SetBool("IsAttack",false);
					playerAnim.SetBool("IsIdle",false);
					playerAnim.SetBool("IsDeath",false);
					playerAnim.SetBool("IsLeftTurn",false);
					playerAnim.SetBool("IsRightTurn",false);
					playerAnim.SetBool("IsWalkBack",false);
					playerAnim.SetBool("IsAttackOnPress",false);
						
					isPreviousStateRun = true;
					wolfTransLate();
				}
				else if(Input.GetAxis("Vertical") < -0.1f&&!Constants.isWhip)	
				{
					GetComponent<Rigidbody>().isKinematic = false;
					if(!playerAnim.GetBool("IsWalkBack")){
						playerAnim.SetBool("IsWalkBack", true);
					}
					
						playerAnim.SetBool ("IsIdle", false);
						playerAnim.SetBool ("IsWalk", false);
						playerAnim.SetBool ("IsAttack", false);
						playerAnim.SetBool ("IsHit", false);
						playerAnim.SetBool ("IsDeath", false);
						playerAnim.SetBool ("IsRollingDeath", false);
						playerAnim.SetBool ("IsRun", false);
						playerAnim.SetBool ("IsRunFast", false);
						playerAnim.SetBool ("IsAttackOnPress", false);
				
					isPreviousStateRun = true;
					wolfTransLate();
			
				}
				else if(!Constants.isWhip)	
				{
					if(!playerAnim.GetBool("IsIdle")){
						playerAnim.SetBool("IsIdle",true);
					}
					playerAnim.SetBool("IsWalk", false);
					playerAnim.SetBool("IsRun", false);
					playerAnim.SetBool("IsAttack",false);
					playerAnim.SetBool("IsHit",false);
					playerAnim.SetBool("IsDeath",false);
					playerAnim.SetBool("IsRollingDeath",false);
					playerAnim.SetBool("IsWalkBack",false);
					playerAnim.SetBool("IsAttackOnPress",false);
				
				}
				
					 // While moving forward, Horizontal steers at 40 degrees per second times the
					 // axis value; for example, -0.5 over a 0.02 s step turns -0.4 degrees. When
					 // not moving forward, a Horizontal push beyond 0.1 snaps a turn and schedules
					 // resetTurn 0.5 s later.
					 if(Input.GetAxis("Vertical") > 0.001f) {
									
					if (Input.GetAxis("Horizontal") < -0.1) {
						transform.Rotate (new Vector3 (0, Input.GetAxis("Horizontal") * 40 * Time.deltaTime, 0));
					} else if (Input.GetAxis("Horizontal") > 0.1) {
						transform.Rotate (new Vector3 (0, Input.GetAxis("Horizontal") * 40 * Time.deltaTime, 0));
					} 
				}else if(Input.GetAxis("Horizontal") < -0.1 && !playerAnim.GetBool("IsLeftTurn"))
				{
					Invoke ("resetTurn", 0.5f);
					gameObject.transform.Rotate(gameObject.transform.rotation.x,gameObject.transform.rotation.y - 20,gameObject.transform.rotation.z);
				}
				else if(Input.GetAxis("Horizontal") > 0.1 && !playerAnim.GetBool("IsRightTurn"))
				{
					gameObject.transform.Rotate(gameObject.transform.rotation.x,gameObject.transform.rotation.y + 20,gameObject.transform.rotation.z);
					Invoke ("resetTurn", 0.5f);
				}
			
			}
			
		}
	}
		/// <summary>
		/// Clears all four turn and side-walk bools; it runs 0.5 s after each snap turn.
		/// </summary>
		void resetTurn(){
		playerAnim.SetBool ("IsRightTurn", false);
		playerAnim.SetBool ("IsLeftTurn", false);
		playerAnim.SetBool ("IsWalkRight", false);
		playerAnim.SetBool ("IsWalkLeft", false);
		}

		void setwolfRunTest ()
		{
		}
		
		void resetWolfRunTest ()
		{
				playerAnim.SetBool("IsRun", false);
		}

		/// <summary>
		/// Moves the body forward along its own z axis. In joystick mode, a stick pushed past 0.5
		/// sideways while pointing forward starts a turn animation and schedules setRun, 0.32 s
		/// later for right and 0.38 s for left. The move is still applied that step at 25.6 units
		/// per second, for example 0.512 units over 0.02 s.
		/// </summary>
		void wolfTransLate ()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android 
			    || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				if (UserPrefs.accelerometerFactor == 2&&!GetComponent<Animator>().GetBool("IsDrop")&&!Constants.isWhip) {
					if (joyStick.position.x > 0.5f && joyStick.position.y > 0 && cantakerightturn) {
						takeRightTurn ();
						Invoke ("setRun", 0.32f);

					} else if (joyStick.position.x < -0.5f && joyStick.position.y > 0 && cantakeleftturn) {

						takeLeftTurn ();
						Invoke ("setRun", 0.38f);
					}
						
					transform.Translate (new Vector3 (0, 0, 25.6f * Time.deltaTime));
						boost = false;
				}else if(Constants.isWhip){
					if (!boost) {
							boost = true;
					}
					transform.Translate (new Vector3 (0, 0, 44 * Time.deltaTime));
					if (UserPrefs.currentEpisode == 1 && joyStick.position.y != 0) {
						// In episode 1 the yaw is -atan2(y, x), so a stick straight up (x 0, y 1) faces
						// -90 degrees.
						transform.eulerAngles = new Vector3 (transform.eulerAngles.x,-Mathf.Atan2 (joyStick.position.y, joyStick.position.x) * Mathf.Rad2Deg, transform.eulerAngles.z);
					} else if (UserPrefs.currentEpisode == 2 && joyStick.position.y != 0) {
			// Episode 2 with y_rotation 0 measures yaw from +y toward +x, with y offset by 0.1.
			// For a stick at (0.5, 0.4) that is atan2(0.5, 0.5), or 45 degrees.
			if (y_rotation == 0) {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Mathf.Atan2 (joyStick.position.x, joyStick.position.y + 0.1f) * Mathf.Rad2Deg, -transform.eulerAngles.z);
						}
			if (y_rotation == 90) {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Mathf.Atan2 (joyStick.position.y, -joyStick.position.x) * Mathf.Rad2Deg, transform.eulerAngles.z);
						}
					 }
				}else {
					Camera.main.fieldOfView = 35;
					if (calculatedSpeed > 0.12) {
						transform.Translate (new Vector3 (0, 0, (Input.acceleration.y - refVal) * Constants.walkSpeed * 2f * Time.deltaTime));
					} else if (calculatedSpeed < -0.02) {
						transform.Translate (new Vector3 (0, 0, calculatedSpeed * 7f * Time.deltaTime));
					}
				
				}
			}
		}

		/// <summary>
		/// Sets the yaw straight from the stick direction, with no smoothing. In episode 1 the yaw
		/// is -atan2(y, x), so stick right (1, 0) faces 0 degrees and stick left (-1, 0) faces
		/// -180. In episode 2 with y_rotation 0 it is atan2(x, y), so straight up is 0 and right is
		/// 90; with y_rotation 90 it is atan2(y, -x).
		/// </summary>
		void wolfTurn ()
		{
		if (UserPrefs.currentEpisode == 1) {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x,-Mathf.Atan2 (joyStick.position.y, joyStick.position.x) * Mathf.Rad2Deg, transform.eulerAngles.z);
			} else if (UserPrefs.currentEpisode == 2) {
			if (y_rotation == 0) {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Mathf.Atan2 (joyStick.position.x, joyStick.position.y) * Mathf.Rad2Deg, -transform.eulerAngles.z);
						}
			if (y_rotation == 90) {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Mathf.Atan2 (joyStick.position.y, -joyStick.position.x) * Mathf.Rad2Deg, transform.eulerAngles.z);
					}
		}

			if (UserPrefs.accelerometerFactor == 2) {
			}
		}

		/// <summary>
		/// Sets isAlreadyReset and snaps a turn by device tilt: acceleration.x below -0.1 turns one
		/// way, anything else the other, and resetTurn follows 0.5 s later. Both control modes run
		/// the same steps; any other accelerometerFactor only sets the flag.
		/// </summary>
		void turnWhileStanding ()
		{
				isAlreadyReset = true;
				if (UserPrefs.accelerometerFactor == 2) {
						if (Input.acceleration.x < -0.1f) {
								gameObject.transform.Rotate (gameObject.transform.rotation.x, gameObject.transform.rotation.y - 20, gameObject.transform.rotation.z);
								Invoke ("resetTurn", 0.5f);
						} else {
								gameObject.transform.Rotate (gameObject.transform.rotation.x, gameObject.transform.rotation.y + 20, gameObject.transform.rotation.z);
								Invoke ("resetTurn", 0.5f);
						}
				} else if (UserPrefs.accelerometerFactor == 1) {
						if (Input.acceleration.x < -0.1f) {
								gameObject.transform.Rotate (gameObject.transform.rotation.x, gameObject.transform.rotation.y - 20, gameObject.transform.rotation.z);
								Invoke ("resetTurn", 0.5f);
						} else {
								gameObject.transform.Rotate (gameObject.transform.rotation.x, gameObject.transform.rotation.y + 20, gameObject.transform.rotation.z);
								Invoke ("resetTurn", 0.5f);
						}
				}
		}

		/// <summary>
		/// Gravity stays on for 2 s, then is switched off. A new call drops the reset still
		/// queued, so gravity stays on until 2 s after the latest call.
		/// </summary>
		public void setGravity ()
		{
				GetComponent<Rigidbody>().useGravity = true;
				CancelInvoke ("resetGravity");
				Invoke ("resetGravity", 2f);
		}
		
		void resetGravity ()
		{
				GetComponent<Rigidbody>().useGravity = false;
		}
		
		void RemovePhysics ()
		{
		}
		
		void AddPhysics ()
		{
		}

		/// <summary>
		/// Vehicle numbers other than 1, 2 and 3 leave motor_max as it was.
		/// </summary>
		void SharkSpeed ()
		{
				switch (UserPrefs.currentVehicle) {
				case 1:
						motor_max = 64;
						break;
				case 2:
						motor_max = 22;
						break;
				case 3:
						motor_max = 25;
						break;
				}
		}
		
		/// <summary>
		/// Sets the isSurprised lock for 1.5 s. Calls made while it is locked are ignored, so the
		/// timer does not restart.
		/// </summary>
		void surprised(){
			if(!isSurprised){
				isSurprised = true;
				Invoke("resetSurprise",1.5f);
			}

		}
		/// <summary>
		/// Clears the lock only in GAMEPLAY. If the state differs at that moment, isSurprised stays
		/// true and movement stays blocked until resetSurprise is called again.
		/// </summary>
		public void resetSurprise(){
				if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY) {
					isSurprised = false;
				}
		}

		void ResetAttackSound ()
		{
				AttackSoundPlay = false;
		}

		/// <summary>
		/// Locks movement for 0.2 s and plays the attack pose. AttackSoundPlay limits the attack
		/// sound and is cleared by ResetAttackSound 2 s later, so presses inside that window are
		/// silent.
		/// </summary>
		public void AttackOnPress ()
		{
				if (!(isAttacked)) {
						isAttacked = true;

			if (!AttackSoundPlay) {
					SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.ATTACKSOUND);
					AttackSoundPlay = true;
					Invoke ("ResetAttackSound", 2f);
			}
								playerAnim.SetBool ("IsAttack", true);
			playerAnim.SetBool ("IsWalk", false);
			playerAnim.SetBool ("IsRun", false);
			playerAnim.SetBool ("IsDeath", false);
			playerAnim.SetBool ("IsWalkBack", false);
			playerAnim.SetBool ("IsHit", false);
			playerAnim.SetBool ("IsRightTurn", false);
			playerAnim.SetBool ("IsLeftTurn", false);
			playerAnim.SetBool ("IsWalkRight", false);
			playerAnim.SetBool ("IsWalkLeft", false);
			playerAnim.SetBool ("IsIdle", false);
			playerAnim.SetBool ("InMotion", false);
			playerAnim.SetBool ("IsLeftTurn", false);
			playerAnim.SetBool ("IsRightTurn", false);
			playerAnim.SetBool ("IsWalkLeft", false);
			playerAnim.SetBool ("IsWalkRight", false);
	
								Invoke ("resetAttack", 0.2f);
				}
		}

		/// <summary>
		/// Applies the same lock for 0.5 s, plus the attack pose and the RATDEATH sound on every
		/// accepted call. Calls are ignored while an earlier attack still holds isAttacked.
		/// </summary>
		public void Attack ()
		{
				if (!(isAttacked)) {
						isAttacked = true;
			playerAnim.SetBool ("IsWalk", false);
			playerAnim.SetBool ("IsRun", false);
			playerAnim.SetBool ("IsAttack", true);
			playerAnim.SetBool ("IsDeath", false);
			playerAnim.SetBool ("IsWalkBack", false);
			playerAnim.SetBool ("IsHit", false);
			playerAnim.SetBool ("IsRightTurn", false);
			playerAnim.SetBool ("IsLeftTurn", false);
			playerAnim.SetBool ("IsWalkRight", false);
			playerAnim.SetBool ("IsWalkLeft", false);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RATDEATH);
								Invoke ("resetAttack", 0.5f);
						}
		}
		
		/// <summary>
		/// Adds an instant velocity change of 5 up and 7 forward in the body's local frame,
		/// independent of mass.
		/// </summary>
		void ApplyForceJump ()
		{
				Vector3 forceTransform = new Vector3 (0, 5f, 7f);
				GetComponent<Rigidbody>().AddRelativeForce (forceTransform, ForceMode.VelocityChange);
		}

		void resetAttack ()
		{
				isAttacked = false;
		}
	
		/// <summary>
		/// Marks the jump, turns gravity on for 2 s through setGravity, and silences the sound
		/// state. jumpState is cleared again on touching Plane001 during GAMEPLAY.
		/// </summary>
		void Jump ()
		{
				jumpState = true;
				setGravity ();
				if (SingeltonBase<GameManager>.Instance.GetSoundState() != GameManager.SoundState.NONE) {
					SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE);
				}
		}
		
		/// <summary>
		/// Launches with a local velocity change of 10.75 up and 5.5 forward, then sets a large
		/// downward ConstantForce. The object must carry a ConstantForce component.
		/// </summary>
		void ApplyForce ()
		{
				Vector3 forceTransform = new Vector3 (0, 10.75f, 5.5f);

				GetComponent<Rigidbody>().AddRelativeForce (forceTransform, ForceMode.VelocityChange);
				gameObject.GetComponent<ConstantForce>().force = new Vector3 (0f, -100000f, 0f);
		}
		
		void fishBleeed ()
		{
		}
		
		void JumpWaterSplashBleeed ()
		{
		}

		/// <summary>
		/// Acts only on level 1. Joystick mode shows the TouchCallOut prefab, schedules
		/// MissionDescription 5 s later and arms the tap handling in Update; tilt mode shows
		/// TiltCallOut without those steps. Either way, a tutorial design event is logged.
		/// </summary>
		public void  CreateCallOut ()
		{

			if (UserPrefs.currentLevel == 1	) {
					if (UserPrefs.accelerometerFactor == 2) {
							CallOut = (GameObject)Instantiate (Resources.Load ("TouchCallOut"));
						Invoke("MissionDescription",5f);

							iscalloutactive = true; 
							isdefendcalloutactive = true;
					} else {
							Instantiate (Resources.Load ("TiltCallOut"));
					}   

				SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:Tutorial");
			}
		}
		/// <summary>
		/// Destroys the call-out and raises MISSIONDESCRIPTION the first time only; MissionDefine
		/// blocks repeats from the tap path and from the timer.
		/// </summary>
		void MissionDescription(){
			Destroy (CallOut);

			if(!MissionDefine){
				MissionDefine = true;
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.MISSIONDESCRIPTION);
			}
		}
		void backToIdle ()
		{
		}


		/// <summary>
		/// Puts the Animator back from a turn into running. Invoke names are case-sensitive, so the
		/// setRun scheduled by wolfTransLate is a different method from this one.
		/// </summary>
		void SetRun ()
		{
		    gameObject.GetComponent<Animator>().SetBool ("IsLeftTurn", false);
								gameObject.GetComponent<Animator>().SetBool ("IsRun", true);
			gameObject.GetComponent<Animator>().SetBool("IsRightTurn",false);
				if (leftturn) {
						 rightturn = false;
				}
		
				if (rightturn) {
						leftturn = false;
				}
		}
		/// <summary>
		/// Sets iscalloutactive whatever the value of doneshowcallout.
		/// </summary>
		void createLevelMissionCallOut(){
			if (!doneshowcallout) {

			}
			iscalloutactive = true;
		}
		
		void SetWalk ()
		{

			gameObject.GetComponent<Animator>().SetBool ("IsWalk", true);
			gameObject.GetComponent<Animator>().SetBool ("IsWalkLeft", false);
			gameObject.GetComponent<Animator>().SetBool ("IsWalkRight", false);
						 if (leftturn) {
								 rightturn = false;
				}
		
				if (rightturn) {
						leftturn = false;
				}
		}

	void setIsLeft(){
		leftturn = true;
	}

	void setIsRight(){
		rightturn = true;
	}
		/// <summary>
		/// Unlike setIsLeft, this also clears the opposite flag.
		/// </summary>
		void setLeftTurn(){
		leftturn = true;
			rightturn = false;

		}
		void setRightTurn(){
		rightturn = true;
		leftturn = false;

	}
		void instantiateDustEffect ()
		{
		}
		void instantiateFuriousEffect ()
		{
		}
		
		/// <summary>
		/// The angle must lie strictly between 0 and 90 degrees: at 0 the height term divides by
		/// tan 0, and at 90 sin(180) is near zero. If the distance after the height correction is
		/// negative, the square root gives NaN. For example, a target 10 units ahead at the same
		/// height with 45 degrees and gravity 9.81 gives sqrt(98.1), about 9.9, split into about
		/// 7.0 up and 7.0 forward.
		/// </summary>
		public Vector3 ballisticVel (Transform target, float angle)
		{
				Vector3 dir = target.position - transform.position;
				// get Target Direction
				float hghtDiff = dir.y;
				// get height difference
				dir.y = 0; 
				// retain only the horizontal direction
				float dist = dir.magnitude;
				// get horizontal distance
				float a = angle * Mathf.Deg2Rad; 
				// convert angle to radians
				dir.y = dist * Mathf.Tan (a);
				// set dir to the elevation angle
				dist += hghtDiff / Mathf.Tan (a);
				// Calculate the distance
				
				float vel = Mathf.Sqrt (dist * Physics.gravity.magnitude / Mathf.Sin (2 * a));
				// Calculate the velocity magnitude
				return vel * dir.normalized; // Return a Normalized vector.
		}

		/// <summary>
		/// Clears IsRun so the turn animation plays; setRun restores running after the delay set in
		/// wolfTransLate.
		/// </summary>
		void takeRightTurn ()
		{			
			playerAnim.SetBool("IsRun", false);
			playerAnim.SetBool("IsRightTurn",true);
			cantakerightturn = false;
			cantakeleftturn = true;
		}
		
		void takeLeftTurn ()
		{
			playerAnim.SetBool("IsRun", false);
			playerAnim.SetBool("IsLeftTurn",true);
			cantakeleftturn = false;
			cantakerightturn = true;
		}

		/// <summary>
		/// Starts the run sound if it is not playing and sets the run pose, clearing both turn
		/// bools.
		/// </summary>
		void setRun ()
		{
				if (SingeltonBase<GameManager>.Instance.GetSoundState () != GameManager.SoundState.RUNSOUND) {
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.RUNSOUND);
				}
			playerAnim.SetBool ("IsIdle", false);
			playerAnim.SetBool ("IsWalk", false);
			playerAnim.SetBool ("IsRun", true);
			playerAnim.SetBool ("IsAttack", false);
			playerAnim.SetBool ("IsDeath", false);
			playerAnim.SetBool ("IsRightTurn", false);
			playerAnim.SetBool ("IsLeftTurn", false);

		}
		/// <summary>
		/// Differs from setIdle only by case. It sets IsWalk and clears the side-walk bools, using
		/// the same turn-flag rule as SetRun.
		/// </summary>
		void SetIdle(){
			gameObject.GetComponent<Animator>().SetBool ("IsWalk", true);
			gameObject.GetComponent<Animator>().SetBool ("IsWalkLeft", false);
			gameObject.GetComponent<Animator>().SetBool ("IsWalkRight", false);
			if (leftturn) {
				rightturn = false;
			}
			
			if (rightturn) {
				leftturn = false;
			}

		}

		/// <summary>
		/// Random.Range with int bounds excludes the maximum, so effectIndex runs from 0 to 4,
		/// giving each of the five prefabs an equal chance; index 4 takes the final else.
		/// </summary>
		void instantiateTwinkleEffect ()
		{
			int effectIndex = UnityEngine.Random.Range (0, 5);
			if (effectIndex == 0){
				Instantiate(attackEffect1, particleSpritePosition.transform.position, Quaternion.identity);
			}
			else if (effectIndex == 1) {
				Instantiate(attackEffect2, particleSpritePosition.transform.position, Quaternion.identity);
			}else if (effectIndex == 2) {
				Instantiate(attackEffect3, particleSpritePosition.transform.position, Quaternion.identity);
			}else if (effectIndex == 3) {
				Instantiate(attackEffect4, particleSpritePosition.transform.position, Quaternion.identity);
			}else
				Instantiate(attackEffect5, particleSpritePosition.transform.position, Quaternion.identity);
		}

	/// <summary>
	/// Releases the position locks set in Awake but keeps all rotation frozen, so physics can move
	/// the body while only this script turns it.
	/// </summary>
	void unFreezePosition(){
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; 
	}
}
