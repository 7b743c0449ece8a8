// Stand-in for NGUI's UI2DSpriteAnimation: a component that can be switched on and off; animates nothing.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour {
}
