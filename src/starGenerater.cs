/*
 * Spawns rising title stars. GeneraterStart instantiates a burst of 40 stars: 10 normal and 10
 * sped-up pairs of yellow and blue. It then turns on Update, which adds one more pair whenever the
 * timer runs out. The timer starts at 0.09 seconds and resets to 0.08 after each spawn.
 */
using UnityEngine;

public class starGenerater : MonoBehaviour {
	
	public GameObject star_yellow;
	public GameObject star_blue;
	private float timer;
	
	private bool isGenerating
	{
		get; set;
	}
		
	void Start(){
		isGenerating = false;
		timer = 0.09f;
	}
	
	void Update () {
		if(isGenerating){
			timer -= Time.deltaTime;
			// The timer is reset rather than reduced by the overshoot, so spawns are at least 0.08
			// seconds apart, rounded up to whole frames.
			if(timer < 0.00f){
				StarCreate();
				timer = 0.08f;
			}
		}	
	}

	//スター登場
	public void GeneraterStart(){
		for(int i = 0; i < 10; i++){
			StarCreate();
			StarCreateFast();
		}
		// Later calls still spawn a new burst, but they do not reset the timer.
		if(!isGenerating)isGenerating = true;
	}

	private void StarCreate(){
		Instantiate( star_yellow, new Vector3 (0, -400, 1), Quaternion.identity);
		Instantiate( star_blue, new Vector3 (0, -400, 1), Quaternion.identity);
	}

	private void StarCreateFast(){//スター生成
		GameObject spiner1 = Instantiate( star_yellow, new Vector3 (0, -400, 1), Quaternion.identity) as GameObject;
		spiner1.GetComponent<title_star>().SpeedUP();

		GameObject spiner2 = Instantiate( star_blue, new Vector3 (0, -400, 1), Quaternion.identity) as GameObject;
		spiner2.GetComponent<title_star>().SpeedUP();
	}
}
