/*
 * Raises a sprite by half the height its vertical scale adds, measured from its starting local
 * position, each frame while enable is set.
 */
using UnityEngine;

public class FootAdjustSprite : MonoBehaviour {

	private Vector3 initPosition;
	private Vector3 spriteSize = Vector3.zero;
	public bool enable { get; set; }

	private void Awake(){
		UISprite sprite = GetComponent<UISprite>();
		if(sprite){
			spriteSize = sprite.localSize;
		}
		else{
			UI2DSprite sprite2 = GetComponent<UI2DSprite>();
			if(sprite2){
				spriteSize = sprite2.localSize;
			}
		}
		initPosition = transform.localPosition;
		enable = true;
	}

	private void Update(){
		if(enable){
			float rate = transform.localScale.y;
			Vector3 newPosition = initPosition;
			// For example, a sprite 100 tall at y scale 1.2 rises by 10.
			newPosition.y += (rate-1.0f)*spriteSize.y*0.5f;
			transform.localPosition = newPosition;
		}
	}
}
