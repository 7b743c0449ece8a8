using UnityEngine;

/// <summary>
/// Shows the apple count padded to four digits.
/// </summary>
public class AppleNumLabel : MonoBehaviour {
    UILabel label;

    public void setAppleNum(int in_num) {
        // D4 pads to four digits: 7 shows as 0007; larger numbers are not cut.
        label.text = string.Format("{0:D4}", in_num);
    }

	// Use this for initialization
	void Start()
	{
        label = GetComponent<UILabel>();
        setAppleNum(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
