using UnityEngine;

/// <summary>
/// Lazy singleton component: Instance is the live one in the loaded scenes, or a new one made on
/// its own GameObject when there is none. A destroyed instance reads as null, so the next access
/// looks again.
/// </summary>
public class MKSingletonMB<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_Instance;

	public static T Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = (T)Object.FindObjectOfType(typeof(T));
				if (s_Instance == null)
				{
					s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}

			return s_Instance;
		}
	}
}
