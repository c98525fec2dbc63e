/*
 * Moves an animal around a loop of waypoints by physics: each frame it pushes the rigidbody
 * forward, adds a turning torque toward the current waypoint and faces it, moves on to the next
 * waypoint within 5 units and wraps to the first after the last. Touching the Player sends it an
 * Attack message during GAMEPLAY and switches the animal's animator to death once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NavigateAnimals : MonoBehaviour
{
	private bool chkAttack;
	public GameObject wayPoint;
	private int currentWaypoint;
	private float distance;
	private List< Transform > transformArray = new List<Transform>();

	void Start ()
	{
		chkAttack = false;
		// Waypoints are the children of wayPoint, in hierarchy order, without the parent; with no
		// children the list is empty and MoveAlongWaypoints throws.
		CopyTranformsPoints (wayPoint);
		currentWaypoint = 0;
	}

	void Update ()
	{		
		MoveAlongWaypoints ();
	}

	private float calculateDistance ()
	{
		float distance = 0;

		if (GameObject.FindGameObjectWithTag ("Player") != null)
		{
			distance = Vector3.Distance (GameObject.FindGameObjectWithTag ("Player").transform.position, transform.position);
		}

		return distance;
	}

	private void CopyTranformsPoints (GameObject obj)
	{
		Transform[] transformColletion = obj.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < transformColletion.Length; i++)
		{
			if (transformColletion [i] != wayPoint.transform)
			{
				transformArray.Add (transformColletion [i]);
			}
		}
	}

	private void MoveAlongWaypoints ()
	{
		Transform nextWayPoint = transformArray [currentWaypoint];
		// The waypoint is taken at this animal's height in local space, so x / magnitude is the
		// sine of its bearing: a waypoint 90 degrees to the right gives 1 and a torque of 150
		// about y, one straight ahead gives 0.
		Vector3 relativePos = transform.InverseTransformPoint (new Vector3 (nextWayPoint.position.x, transform.position.y, nextWayPoint.position.z));
		GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * 30);
		GetComponent<Rigidbody> ().AddTorque (0f, (relativePos.x / relativePos.magnitude) * 150, 0f, ForceMode.VelocityChange);
		transform.LookAt (nextWayPoint);
		distance = Vector3.Distance (nextWayPoint.position, transform.position);
		if (distance < 5)
		{
			currentWaypoint++;
			if (currentWaypoint == transformArray.Count)
			{
				currentWaypoint = 0;
			}
		}
	}

	private void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			chkAttack = true;
			if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY)
			{
				Resources.UnloadUnusedAssets ();
				GameObject.FindGameObjectWithTag ("Player").SendMessage ("Attack");
			}
			// Once IsDeath is set, later contacts leave the animator flags alone.
			if (!GetComponent<Animator> ().GetBool ("IsDeath"))
			{

				GetComponent<Animator> ().SetBool ("IsRun", false);
				GetComponent<Animator> ().SetBool ("IsIdle", false);
				GetComponent<Animator> ().SetBool ("IsDeath", true);
			}
		}
	}

	private void kill ()
	{
		Destroy (this.gameObject, 3.5f);
	}
}
