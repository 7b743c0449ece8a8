using CalenderParameter;
using AssemblyCSharp;
using UnityEngine;

public class nameLabel : MonoBehaviour {
	public UILabel label;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only sets the label text; label must be assigned in the inspector.
	/// </summary>
	private void nameSet(string setname) {
		label.text = setname;
	}
}
