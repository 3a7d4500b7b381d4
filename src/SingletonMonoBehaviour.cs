using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components. Instance finds the object in the scene on first
/// use, and again after it was destroyed, so a subclass that declares its own Awake is found as
/// well. Each subclass's private AwakeSingleton runs once, before the instance is first used.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	private static T instance;
	private bool hasAwokenSingleton;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					Debug.LogError("No " + typeof(T).Name + " in the scene.");
					return null;
				}
				instance.InitSingleton();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
		InitSingleton();
	}

	private void InitSingleton()
	{
		if (!hasAwokenSingleton)
		{
			hasAwokenSingleton = true;
			SendMessage("AwakeSingleton", SendMessageOptions.DontRequireReceiver);
		}
	}
}
