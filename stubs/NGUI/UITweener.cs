// Stand-in for NGUI's UITweener: times its duration while enabled, then switches off and runs onFinished; moves nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;

	float elapsed;
	// Not copied by Instantiate: a clone starts with its own empty list.
	List<EventDelegate> finishedList = new List<EventDelegate>();

	public List<EventDelegate> onFinished {
		get { return finishedList; }
	}

	public void Play(bool forward) {
		elapsed = 0f;
		enabled = true;
	}

	void OnEnable() {
		elapsed = 0f;
	}

	void Update() {
		elapsed += Time.deltaTime;
		// The small margin absorbs float rounding, so 60 frames of 1/60 s make one second.
		if (elapsed + 0.0001f >= duration) {
			enabled = false;
			EventDelegate.Execute(finishedList);
		}
	}
}
