using UnityEngine;

/// <summary>
/// Fills the name label once at wake-up with a fixed string.
/// </summary>
public class NameGauge : MonoBehaviour
{
    UILabel nameLabel;

    // Use this for initialization
    void Awake()
    {
        // Throws if the child "nameLabel" is missing.
        nameLabel = this.transform.FindChild("nameLabel").GetComponent<UILabel>();
        nameLabel.text = "たぷたぷ";
    }

    // Use this for initialization
    void Start()
    {}

    // Update is called once per frame
    void Update()
    {}
}
