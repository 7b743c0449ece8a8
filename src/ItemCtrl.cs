/*
 * Base class for stage items. It holds the type, radius and per-frame flags that subclasses set in
 * Awake and read in Update.
 */
using UnityEngine;

public class ItemCtrl : MonoBehaviour {
	public ItemData.TYPE type{ get; protected set; }
	public float radius{ get; set; }
	public bool pause{ get; set; }

	public bool ifFeverClear;
	public bool ifTouched;
	public bool ifFevered;

	public virtual void Awake()
	{
		type = ItemData.TYPE.NONE;
		radius = 0;
	}

	public virtual void Start() {
		
	}

	public virtual void Update () {
		
	}
	
	/// <summary>
	/// Circle overlap test on the distance between centres. A disabled item never hits, and
	/// touching counts: a distance of 3 with radii 1 and 2 is a hit.
	/// </summary>
	public virtual bool hitCheck(Vector2 in_center, float in_radius){
		if(!enabled){ return false; }
		
		Vector2 pos2D = transform.position;
		float length = (in_center - pos2D).magnitude;
		if(length <= in_radius + radius){
			return true;
		}else{
			return false;
		}
	}
}
