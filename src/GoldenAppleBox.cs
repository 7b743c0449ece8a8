/*
 * Same box behaviour as AppleBox, but Initialize loads the golden apple count, the golden prefab
 * and the golden basket sprites.
 */
using UnityEngine;

// ホームの黄金りんごボックス
public class GoldenAppleBox : AppleBox {
	public override void Initialize() {
		// 初期りんご数の設定
		this.count = ResourceSingletonBehavior<UserData>.Instance.Common.goldenApple;
		this.prefab = SingletonBehaviour<HomeMain>.Instance.prefabGoldenApple;
		
		this.emptySpriteName = "kago_golden";
		this.fillSpriteName = "kago_golden_apple";
		this.pickedMax = 10;
	}
}
