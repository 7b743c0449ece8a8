/*
 * Counts down a lifetime taken from Parameter, then loads the "title" scene once it drops below
 * zero.
 */
using UnityEngine;

public class co_logo_main : MonoBehaviour
{
	private float lifeTime;
	
	void Start ()
	{
		lifeTime = ResourceSingletonBehavior<Parameter>.Instance.lifeTime;	
	}
	
	void Update ()
	{


		//一定時間立ったら切り替え
		lifeTime -= Time.deltaTime;
		if (lifeTime < 0.0f)
		{
			lifeTime = 0.0f;
			Application.LoadLevel("title");				

		}
	}
}
