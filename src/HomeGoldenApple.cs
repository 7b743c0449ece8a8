/*
 * A golden apple: its type is GOLDEN_APPLE and it flies to the golden box, so holdCount starts at
 * 1.
 */
using UnityEngine;


// ホームの金りんご
public class HomeGoldenApple : HomeApple {
	override protected void Initialize() {
		this.type = ItemData.TYPE.GOLDEN_APPLE;
		this.targetBox = SingletonBehaviour<HomeMain>.Instance.goldenAppleBox;
	}
}
