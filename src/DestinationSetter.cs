/*
 * Passes an animal along a route: when a non-idle "eat"-tagged object with an enabled NavMeshAgent
 * enters this trigger, its destination becomes nextPoint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DestinationSetter : MonoBehaviour
{
	public GameObject nextPoint;

	void Start ()
	{}

	void Update ()
	{}

	private void OnTriggerEnter (Collider collision)
	{ 	
		if (collision.gameObject.tag == "eat" &&!collision.gameObject.GetComponent<Animator> ().GetBool ("isIdle")) {
			if (collision.gameObject.GetComponent<NavMeshAgent>().enabled)
			{
				collision.gameObject.GetComponent<NavMeshAgent> ().SetDestination (nextPoint.transform.position);
			}
		
		}
	}
}
