using UnityEngine;

/// <summary>
/// Base of the managers: one live instance, found among the loaded objects or made on first use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T instance;

	public static T GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
