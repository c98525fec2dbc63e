using UnityEngine;

/// <summary>
/// Instance is the T in the scene, or a new one on its own GameObject, kept across scenes.
/// </summary>
public class SingeltonBase<T> : NonPersistantSingeltonBase<T> where T : MonoBehaviour
{
	public static new T Instance
	{
		get
		{
			T instance = NonPersistantSingeltonBase<T>.Instance;
			DontDestroyOnLoad (instance.gameObject);
			return instance;
		}
	}
}
