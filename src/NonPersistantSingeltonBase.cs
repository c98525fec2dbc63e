using UnityEngine;

/// <summary>
/// Instance is the T in the scene, or a new one on its own GameObject, gone with the scene.
/// </summary>
public class NonPersistantSingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T> ();
				if (instance == null)
				{
					instance = new GameObject (typeof (T).Name).AddComponent<T> ();
				}
			}
			return instance;
		}
	}
}
