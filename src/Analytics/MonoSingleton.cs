/*
 * Lazily supplies one instance of T. Instance first searches the scene for one, and otherwise
 * creates a GameObject that is kept across scene loads and has T added to it.
 */
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;
		private static bool s_IsDestroyed;
		public static T Instance
		{
			get
			{
				if (s_IsDestroyed)
				{
					return null;
				}
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if (s_Instance == null)
					{
						GameObject singleton = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(singleton);
						s_Instance = singleton.AddComponent(typeof(T)) as T;
					}
				}
				return s_Instance;
			}
		}
		protected virtual void OnDestroy()
		{
			if (s_Instance)
			{
				Destroy(s_Instance);
			}
			s_Instance = null;
			// This flag is set for good, so Instance returns null from then on instead of building
			// a new object.
			s_IsDestroyed = true;
		}
	}
}
