/*
 * Golden version of the apple item. It sets its type after base.Awake so that the golden scoring
 * path is used.
 */
using UnityEngine;

public class ItemGoldenAppleCtrl : ItemAppleCtrl {
    public override void Awake() {
		base.Awake();
        type = ItemData.TYPE.GOLDEN_APPLE;
    }
}
