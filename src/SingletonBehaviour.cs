/*
 * Caches the first scene object of type T found on first access.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;
	public static T Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType(typeof(T)) as T;
			}
			return instance;
		}
	}
}
