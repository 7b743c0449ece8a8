/*
 * Shows whole seconds. At 10 or below it copies each new value to the child effect label and fires
 * the effect trigger once per change, not once per frame.
 */
using UnityEngine;

public class TimeLabel : MonoBehaviour {
	Animator animator;
    UILabel label;
    UILabel childLabel;

    public void setTime(float in_time) {
        // The cast truncates, so 10.9 shows as 10 and already triggers the effect.
        int time = (int)in_time;
		label.text = time.ToString();
		
		if(time <= 10 && childLabel.text != label.text) {
			childLabel.text = label.text;
			animator.SetTrigger("effect");
		}
    }

    /// <summary>
    /// The lookups run in Awake, so they are ready before any setTime call made from another
    /// object's Update.
    /// </summary>
    void Awake() {
		animator = GetComponent<Animator>();
		
        label = GetComponent<UILabel>();
		
		childLabel = transform.FindChild("TimeLabelEffect").gameObject.GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
