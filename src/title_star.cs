using UnityEngine;

public class title_star : MonoBehaviour {

	private Vector3 fromVec;//画面内の初めの位置
	private Vector3 toVec;//補正座標用終わりの位置
	private Vector3 direction;
	private float speedDivisor;//スピード計算用数値
	
	void Awake(){
		speedDivisor = 80.0f;
	}
	
	/// <summary>
	/// The position must be set before the target, because RandPosToSet picks a side from
	/// fromVec.x.
	/// </summary>
	void Start () {
		ObjSizeSet();
		RandPosFromSet();
		RandPosToSet();
		direction = toVec - fromVec;
		direction.Normalize();//正規化
	}
	
	void Update () {
		// Moves 1/speedDivisor world units per frame, so about 0.0125 at the default of 80. The speed
		// depends on the frame rate.
		transform.position += direction / speedDivisor;
		transform.Rotate(0, 0, 3);
		// A star is destroyed once it passes above y 700 or outside x ±300.
		if(transform.localPosition.y > 700.00f || transform.localPosition.x <-300.00f || transform.localPosition.x > 300.00f){
			ObjDestroy();
		}
	}
	
	public void RandPosFromSet(){//初めの位置出現座標
		// Random.Range accepts reversed bounds. The int overload excludes the max, so x runs from
		// -149 to 150.
		fromVec = new Vector3(Random.Range(150,-150),Random.Range(-200,-250),1);
		transform.localPosition = fromVec;
	}
	public void RandPosToSet(){//画面外ぎりぎりの位置
		if(fromVec.x <= 0.0){
			toVec = new Vector3(Random.Range(0,-750),Random.Range(550,700),1);
		}else{
			toVec = new Vector3(Random.Range(0,750),Random.Range(550,700),1);			
		}
	}
	public void ObjSizeSet(){
		float size = Random.Range(0.4f,1.0f);
		transform.localScale = new Vector3(size,size,1);
	}
	
	public void SpeedUP(){
		// A smaller divisor of 45 to 50 instead of 80 makes the star about 1.6 to 1.8 times
		// faster.
		speedDivisor = Random.Range(45.00f,50.00f);
	}
	
	public void ObjDestroy(){//破棄
		Destroy (gameObject);
	}
	
}
