using UnityEngine;

/// <summary>
/// Instance is the T in the scene, or a new one on its own GameObject, kept across scenes.
/// </summary>
public class SingeltonBase<T> : NonPersistantSingeltonBase<T> where T : MonoBehaviour
{
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}
}
