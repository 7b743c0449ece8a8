using UnityEngine;

/// <summary>
/// Shows the score padded to six digits, so 42 reads 000042.
/// </summary>
public class ScoreLabel : MonoBehaviour {
    UILabel label;

    public void setScore(int in_score) {
        label.text = string.Format("{0:D6}", in_score);
    }

	// Use this for initialization
	void Start()
	{
        label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
