/*
 * Drives a prey rat in Unity. On start it picks its speeds from the game mode and level, takes a
 * waypoint path from the scene's path finder, and each frame pushes its rigidbody along that path
 * while gameplay runs, idling and freezing the body otherwise. Once the player comes within 10
 * units it switches for good to escape mode, picks the nearest hole tagged DestPos and translates
 * straight at it. The player or a mouse trap kills it, and touching a hole after a 3-second delay
 * removes it. The run, idle and eat animator flags are set together, so only one is on at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RatAI : MonoBehaviour
{
    private Transform player;
    private Animator ratAnim;
    /// <summary>
    /// Filled once in Start from the path finder and then copied into transformArray, which is the
    /// list the movement code actually indexes.
    /// </summary>
    private List<Transform> points = new List<Transform>();
    private Rigidbody rb;
    private Transform ratTransform;

    /// <summary>
    /// Index into transformArray of the waypoint being steered to; it advances once the rat comes
    /// within 3 units of that waypoint.
    /// </summary>
    private int currentWaypoint;
    private float distance;
    private List<Transform> transformArray = new List<Transform>();
    /// <summary>
    /// Set only by the hole-picking methods. Once true, Update drives StartMovement instead of the
    /// waypoints, and the 10-unit proximity check stops firing.
    /// </summary>
    private bool pathChange;
    /// <summary>
    /// death keeps the death effect from being scheduled twice on repeated hits; ActualPath true
    /// means waypoint following is active.
    /// </summary>
    private bool death, ActualPath;
    private GameObject Destination;
    private bool NewPathCalled;

    /// <summary>
    /// Magnitude of the force added each frame in MoveAlongWaypoints.
    /// </summary>
    private int ratSpeed;

    /// <summary>
    /// Escape speed in units per second used by StartMovement; it comes from the rolled speed
    /// before the level bonus is added.
    /// </summary>
    private float ratTranslateFactor;

    private PreyPathFinder paths;
    private GameObject ratDeathEffect;
    /// <summary>
    /// Stays false for the first 3 seconds (see AllowExit), so hole collisions in that window are
    /// ignored.
    /// </summary>
    private bool shouldExit;

    // Animator hash values
    int runBoolHash;
    int idleBoolHash;
    int eatBoolHash;
    int deathTriggerHash;

    private bool isfirsttime = true;

    /// <summary>
    /// Divisors that turn the rolled force speed into an escape translation speed.
    /// </summary>
    private const float casualToEscapeSpeedRatioEasy = 160;
    private const float casualToEscapeSpeedRatioHard = 170;
    
    #region PublicMethods

    /// <summary>
    /// Caching the parameter hashes lets the per-frame animator calls skip string lookups.
    /// </summary>
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        runBoolHash = Animator.StringToHash("IsRun");
        idleBoolHash = Animator.StringToHash("IsIdle");
        eatBoolHash = Animator.StringToHash("IsEat");
        deathTriggerHash = Animator.StringToHash("IsDeath");
    }

    private void Start()
    {
        // Needs an object tagged Player in the scene; FindWithTag returns null otherwise, and
        // reading .transform would throw.
        player = GameObject.FindWithTag("Player").transform;
        ratAnim = GetComponent<Animator>();
        ratTransform = transform;
        ratDeathEffect = (GameObject)Resources.Load("Effects/RatDeathEffect");

        // Random.Range with ints excludes the max, so easy mode rolls 600–799. For example, 700 /
        // 160 gives an escape speed of 4.375 units per second; hard mode rolls 800–999.
        if (UserPrefs.gameMode == 0) {
            ratSpeed = Random.Range(600, 800);
            ratTranslateFactor = ratSpeed / casualToEscapeSpeedRatioEasy;
        } else {
            ratSpeed = Random.Range(800, 1000);
            ratTranslateFactor = ratSpeed / casualToEscapeSpeedRatioHard;
        }

        // The level bonus only raises the waypoint force, e.g. level 5 adds 20, because the
        // translate factor was already computed.
        ratSpeed = ratSpeed + UserPrefs.currentLevel * 4;

        NewPathCalled = false;
        ActualPath = true;
        
        pathChange = false;
        // Needs an object tagged PreyPaths; the path is chosen by Constants.currentPos.
        paths = GameObject.FindGameObjectWithTag("PreyPaths").GetComponent<PreyPathFinder>();
        points = paths.getPath(Constants.currentPos);
        CopyTranformsPoints(points);
        currentWaypoint = 0;

        if (!ratAnim.GetBool(runBoolHash)) {
            ratAnim.SetBool(runBoolHash, true);
            ratAnim.SetBool(idleBoolHash, false);
            ratAnim.SetBool(eatBoolHash, false);
        }

        // Calls AllowExit by name after 3 seconds.
        Invoke("AllowExit", 3f);
    }

  

    private void AllowExit()
    {
        shouldExit = true;
    }

    private void Update()
    {
        // Escape movement only advances during GAMEPLAY. Otherwise the rat shows idle, but unlike
        // the waypoint branch its body is not made kinematic.
        if (pathChange) {
            if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY) {
                StartMovement();
            } else {
                if (!ratAnim.GetBool(idleBoolHash)) {
                    ratAnim.SetBool(idleBoolHash, true);
                    ratAnim.SetBool(runBoolHash, false);
                    ratAnim.SetBool(eatBoolHash, false);
                }
            }
        }

        // Calculates distance between player and rat 10m radius.if value goes in this radius this if condition will execute.
        if (CalculateDistance() < 10 && !pathChange) {
            // Guarded by !pathChange, so the nearest hole is chosen on the first close frame only.
            // After that ActualPath is false and the else branch does nothing.
            ActualPath = false;
            GetClosestHole();
        } else {
            // Movement of the rat...
            if (ActualPath) {
                if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY) {
                    // Back in gameplay after a pause, the body is released and the run resumes.
                    if (rb.isKinematic) {
                        rb.isKinematic = false;
                        ratAnim.SetBool(runBoolHash, true);
                        ratAnim.SetBool(idleBoolHash, false);
                    }
                    // The run flag is false after death and after the last waypoint, which stops
                    // the pushing during the delayed Destroy.
                    if (ratAnim.GetBool(runBoolHash))
                    {
                        MoveAlongWaypoints();
                    }
                } else {
                    if (!ratAnim.GetBool(idleBoolHash)) {
                        ratAnim.SetBool(idleBoolHash, true);
                        ratAnim.SetBool(runBoolHash, false);
                        ratAnim.SetBool(eatBoolHash, false);
                        // A kinematic body ignores forces while the game is paused; the branch
                        // above releases it again.
                        rb.isKinematic = true;
                    }
                }
            }
        }
    }
    #endregion

    #region PrivateMethods

    /// <summary>
    /// Linear scan for the nearest DestPos hole that also turns on escape mode. There must be at
    /// least one hole, or testHole[0] throws. Example: holes at 8, 5 and 12 units pick the second.
    /// </summary>
    private void GetClosestHole()
    {
        pathChange = true;

        GameObject[] testHole;
        float distanceToHole;
        testHole = GameObject.FindGameObjectsWithTag("DestPos");
        Destination = testHole[0];

        if (!ratTransform) {
            ratTransform = transform;
        }

        if (testHole == null) {
            testHole = GameObject.FindGameObjectsWithTag("DestPos");
        }

        distanceToHole = Vector3.Distance(ratTransform.position, testHole[0].transform.position);

        for (int i = 1; i < testHole.Length; i++) {
            float currentDistance;
            currentDistance = Vector3.Distance(ratTransform.position, testHole[i].transform.position);
            if (currentDistance < distanceToHole) {
                distanceToHole = currentDistance;
                Destination = testHole[i];
            }
        }
    }

    /// <summary>
    /// Turns on escape mode, scans the holes tracking the largest distance in j, then rolls 0–2. A
    /// roll of 0 takes hole j; rolls of 1 and 2 both take hole k.
    /// </summary>
    private void GetNewHole()
    {
        pathChange = true;

        GameObject[] testHole;
        testHole = GameObject.FindGameObjectsWithTag("DestPos");
        Destination = testHole[0];

        float distance1 = Vector3.Distance(ratTransform.position, testHole[0].transform.position);
        float distance2 = Vector3.Distance(ratTransform.position, testHole[0].transform.position);
        float distance3 = Vector3.Distance(ratTransform.position, testHole[0].transform.position);

        int j = 0, k = 0, l = 0;
        for (int i = 1; i < testHole.Length; i++) {
            float currentDistance;
            float previousDistance;
            currentDistance = Vector3.Distance(ratTransform.position, testHole[i].transform.position);

            if (distance1 < currentDistance) {
                previousDistance = distance1;
                distance1 = currentDistance;
                distance2 = previousDistance;
                j = i;
            } else if (distance2 < currentDistance && distance1 > currentDistance) {
                distance2 = currentDistance;
                distance3 = currentDistance;
                k = i;
            } else if (distance3 < currentDistance && distance2 > currentDistance) {
                distance3 = currentDistance;
                l = i;
            }
        }

        // The integer overload returns 0, 1 or 2.
        int randomPos = Random.Range(0, 3);

        switch (randomPos) {
            case 0:
                Destination = testHole[j];
                break;

            case 1:
                Destination = testHole[k];
                break;

            case 2:
                Destination = testHole[k];

                break;
        }
    }

    /// <summary>
    /// Compared against the 10-unit escape trigger in Update.
    /// </summary>
    private float CalculateDistance()
    {
        return Vector3.Distance(player.position, ratTransform.position);
    }

    /// <summary>
    /// Appends rather than replaces, so calling it twice would duplicate the waypoints.
    /// </summary>
    private void CopyTranformsPoints(List<Transform> obj)
    {
        for (int i = 0; i < obj.Count; i++) {
            transformArray.Add(obj[i]);
        }
    }

    /// <summary>
    /// The force is added along the rat's current forward before LookAt turns it, so each push uses
    /// the previous frame's facing.
    /// </summary>
    private void MoveAlongWaypoints()
    {
        // Needs a non-empty path; an empty list throws here on the first frame.
        Transform targetPoint = transformArray[currentWaypoint];
        rb.AddRelativeForce(Vector3.forward * ratSpeed);
        transform.LookAt(targetPoint);

        distance = Vector3.Distance(targetPoint.position, transform.position);

        // Reaching the last waypoint sets idle, which clears the run flag. Update then stops
        // calling this, so currentWaypoint == Count is never indexed during the 0.2-second destroy
        // delay.
        if (distance < 3f) {
            currentWaypoint++;
            if (currentWaypoint == transformArray.Count) {
                if (!ratAnim.GetBool(idleBoolHash)) {
                    ratAnim.SetBool(idleBoolHash, true);
                    ratAnim.SetBool(runBoolHash, false);
                    ratAnim.SetBool(eatBoolHash, false);
                }
                Destroy(gameObject, 0.2f);
            }
        }
    }

    private void OnCollisionEnter(Collision collisionInfo)
    {
        // After the first contact with an "eat" object, physics ignores that collider pair,
        // provided both colliders are enabled.
        if (collisionInfo.gameObject.CompareTag("eat")) {
            Collider thisCollider = GetComponent<Collider>();
            Collider otherCollider = collisionInfo.collider;

            if (thisCollider.enabled && otherCollider.enabled)
                Physics.IgnoreCollision(thisCollider, otherCollider);
        }

        if (collisionInfo.gameObject.CompareTag("Player")) {
            if (UserPrefs.currentLevel == 1 && isfirsttime) {
                isfirsttime = false;
            }

            if (UserPrefs.currentLevel == 2 && isfirsttime) {
                isfirsttime = false;
            }
            // death is checked before it is set, so the effect is scheduled once. In level type 4
            // there is no effect, kill count or destroy, so the rat stays.
            if (!death && Constants.levelType != 4) {
                Invoke("InstantiateDeathEffect", 1.3f);
            }
            death = true;
            ratAnim.SetTrigger(deathTriggerHash);
            ratAnim.SetBool(runBoolHash, false);
            ratAnim.SetBool(eatBoolHash, false);
            ratAnim.SetBool(idleBoolHash, false);
            // Sends the AttackOnPress message to the player object.
            player.gameObject.SendMessage("AttackOnPress");
            if (Constants.levelType != 4) {
                Destroy(gameObject, 2f);
            }
        } else if (collisionInfo.gameObject.CompareTag("MouseTrap")) {
            if (!death && Constants.levelType != 4) {
                Invoke("InstantiateDeathEffect", 1.3f);
            }
            death = true;
            ratAnim.SetTrigger(deathTriggerHash);
            ratAnim.SetBool(runBoolHash, false);
            ratAnim.SetBool(eatBoolHash, false);
            ratAnim.SetBool(idleBoolHash, false);
            if (Constants.levelType != 4) {
                Destroy(gameObject, 2f);
            }
        }

        else if (collisionInfo.gameObject.tag == "DestPos" && shouldExit) {
            // Instantiated prefabs get the "(Clone)" suffix, so this matches a spawned SpecialRat
            // in level type 3 and lowers the escape count.
            if (Constants.levelType == 3 && gameObject.name == "SpecialRat(Clone)") {
                Constants.escapeCount--;
                if (Constants.escapeCount <= 0) {
                }
            }
            // Any rat that reaches a hole after the exit delay is removed 0.1 seconds later.
            Destroy(gameObject, 0.1f);
        }
    }
    /// <summary>
    /// Runs 1.3 seconds after a kill, before the 2-second Destroy. It plays the death sound state,
    /// spawns the effect at the rat's position with the prefab's rotation, and counts the kill.
    /// </summary>
    private void InstantiateDeathEffect()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.RATDEATH);
        Instantiate(ratDeathEffect, ratTransform.position, ratDeathEffect.transform.rotation);
        Constants.ratKilled++;
    }

    public void StartMovement()
    {
        // Freezing rotation stops physics from spinning the body; LookAt still sets the facing
        // directly.
        rb.constraints = RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezeRotationY |
                RigidbodyConstraints.FreezeRotationZ;

        // If no hole is chosen yet, it picks one now and starts moving on the next frame.
        if (Destination == null) {
            GetClosestHole();
        } else {
            // Beyond 1 unit the rat moves at full escape speed. Within 1 unit it slows to 1/1.2 of
            // that, e.g. 4.375 drops to about 3.65, until the hole collision removes it.
            if (CalculateDistanceFromDestination() > 1 && !death) {
                if (!NewPathCalled) {
                    NewPathCalled = true;
                }
                ratTransform.LookAt(Destination.transform);
                transform.Translate(new Vector3(0f, 0f, ratTranslateFactor * Time.deltaTime));

                if (!ratAnim.GetBool(runBoolHash)) {
                    ratAnim.SetBool(runBoolHash, true);
                    ratAnim.SetBool(idleBoolHash, false);
                    ratAnim.SetBool(eatBoolHash, false);
                }
            }
            else {
                if (!death) {
                    ratTransform.LookAt(Destination.transform);
                    transform.Translate(new Vector3(0f, 0f, (ratTranslateFactor / 1.2f) * Time.deltaTime));

                    if (!ratAnim.GetBool(runBoolHash)) {
                        ratAnim.SetBool(runBoolHash, true);
                        ratAnim.SetBool(idleBoolHash, false);
                        ratAnim.SetBool(eatBoolHash, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs Destination to be set; StartMovement checks for null before calling it.
    /// </summary>
    private float CalculateDistanceFromDestination()
    {
        return Vector3.Distance(Destination.transform.position, ratTransform.position);
    }
    #endregion
}
