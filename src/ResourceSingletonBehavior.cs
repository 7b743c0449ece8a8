/*
 * Lazily resolves one shared T: the cached instance, else the first scene object of type T, else
 * one instantiated from Resources at "prefab/common/" plus the type name; otherwise null.
 */
using UnityEngine;

// Singleton Patternを 継承したクラスに実装可能 MonoBehaviorのObjectにしたいClassに使える
public class ResourceSingletonBehavior<T> : MonoBehaviour where T : MonoBehaviour {
	
	// 共有所
	private static  T instance = null;
	public static T Instance{
		get{
			// もう取得されてないかチェック
			if(instance == null){
				// ここで探す
				instance = (T)FindObjectOfType(typeof(T));
				if(instance == null){
					// ここでResourceこら取得
					Object obj = Resources.Load("prefab/common/"+typeof(T).Name);
					if(obj){
						GameObject gameObj = Object.Instantiate(obj) as GameObject;
						if(gameObj){
							instance = gameObj.GetComponent<T>();
						}
					}
				}
			}
			return instance;
		}
	}


}
