/*
 * Loads the MenuRoot prefab in Start; goMenu logs the tap, spawns the menu at the origin and plays
 * SE_009.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{

	Object prefabMenuRoot;

	// Use this for initialization
	void Start ()
	{
		prefabMenuRoot = Resources.Load ("prefab/MenuRoot");
	}

	public void goMenu ()
	{
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation (this.gameObject, new string[2] { "MenuButton", "goMenu" }, 1, null);
		Instantiate (prefabMenuRoot, Vector3.zero, Quaternion.identity);
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay ("SE_009");
	} 
}
