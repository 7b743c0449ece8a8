using UnityEngine;

/// <summary>
/// Shows the golden apple count padded to four digits.
/// </summary>
public class GoldAppleNumLabel : MonoBehaviour {
    UILabel label;

    public void setAppleNum(int in_num) {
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
