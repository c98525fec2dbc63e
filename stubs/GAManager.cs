// Stand-in for the analytics service's GAManager: the service isn't rebuilt, so a design event is
// written to the log.
using UnityEngine;

public class GAManager : MonoBehaviour
{
	public void LogDesignEvent (string eventName)
	{
		Debug.Log ("GA design event: " + eventName);
	}
}
