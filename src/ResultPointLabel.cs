using CalenderParameter;
using AssemblyCSharp;
using UnityEngine;

public class ResultPointLabel : MonoBehaviour {
	private UILabel label;
	
	/// <summary>
	/// Ignored until Start has cached the label.
	/// </summary>
	void textSet(string text){
		if (label != null) {
			label.text = text;
		}
	}
	
	// Use this for initialization
	void Start () {
		label = this.GetComponent <UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
}
