using UnityEngine;

namespace Utils {
	/// <summary>
	/// MonoBehaviourSingleton finds or creates the instance the first time Get is accessed.
	/// An existing component of type T in the scene is used if there is one,
	/// otherwise a new GameObject with the component is created.
	/// </summary>
	public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T instance;

		public static T Get {
			get {
				// Unity's == treats a destroyed component as null, so a replacement is found or
				// created here.
				if(MonoBehaviourSingleton<T>.instance == null) {
					MonoBehaviourSingleton<T>.findOrCreateInstance();
				}
				return MonoBehaviourSingleton<T>.instance;
			}
		}

		private static void findOrCreateInstance() {
			T found = GameObject.FindObjectOfType<T>();

			if (found != null) {
				MonoBehaviourSingleton<T>.instance = found;
				return;
			}
			
			
			// The created object is not marked DontDestroyOnLoad, so it is destroyed when the
			// scene unloads.
			GameObject gobj = new GameObject(typeof(T).ToString());
			MonoBehaviourSingleton<T>.instance = gobj.AddComponent<T>();
		}
	}
}
