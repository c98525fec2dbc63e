/*
 * Sets the animal walking or, on the levels checkRunStatus picks, running toward initialPosition
 * through its NavMeshAgent, and switches the animator out of idle first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AnimalNavigation : MonoBehaviour
{
	public GameObject initialPosition;

	void Start ()
	{
		if (checkRunStatus ()==false)
		{
			gameObject.GetComponent<Animator> ().SetBool ("isWalk",true);
			gameObject.GetComponent<Animator> ().SetBool ("isIdle",false);
			NavMeshAgent navMesh = GetComponent<NavMeshAgent> ();
			navMesh.SetDestination (initialPosition.transform.position);
		}
		else
		{
			gameObject.GetComponent<Animator> ().SetBool ("isForwardRun",true);
			gameObject.GetComponent<Animator> ().SetBool ("isIdle",false);
			NavMeshAgent navMesh = GetComponent<NavMeshAgent> ();
			navMesh.SetDestination (initialPosition.transform.position);
		}
	}

	void Update ()
	{
	}

	private bool checkRunStatus ()
	{
		// Running is chosen for episode 2, level 4 and for every episode 3 level except 2; every
		// other case walks.
		if (UserPrefs.currentEpisode == 2)
		{
			switch (UserPrefs.currentLevel)
			{
			case 4:
				return true;
			
			default:
				return false;
			}
		}
		else if (UserPrefs.currentEpisode == 3)
		{
			switch (UserPrefs.currentLevel)
			{
			case 2:
				return false;
			
			default:
				return true;
			}
		}
		return false;
	}
}
