using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the object tagged PreyPaths: each child is a path, and its children are the path's waypoints.
/// </summary>
public class PreyPathFinder : MonoBehaviour
{
	public List<Transform> getPath (int index)
	{
		Transform path = transform.GetChild (index);
		List<Transform> points = new List<Transform> ();
		for (int i = 0; i < path.childCount; i++)
		{
			points.Add (path.GetChild (i));
		}
		return points;
	}
}
