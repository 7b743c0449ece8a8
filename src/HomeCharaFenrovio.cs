/*
 * Idles on normal, sitting, lie or smile. While HomeMain.adDisplayMode is set, it always plays
 * bringLetter instead, and a press also spawns the AdConfirmWin prefab at the origin.
 */
using UnityEngine;
using System.Collections.Generic;


// ホームのたぷたぷ
public class HomeCharaFenrovio : HomeChara {
	override protected void Initialize() {
		triggerList = new List<string>();
		triggerList.Add( "normal" );
		triggerList.Add( "sitting" );
		triggerList.Add( "lie" );
		triggerList.Add( "smile" );
	}
	
	// ランダムでアニメーション
	protected override void RandomAnimation() {
		if( HomeMain.adDisplayMode ) {
			animator.SetTrigger( "bringLetter" );
		}
		else {
			base.RandomAnimation();
		}
	}
	
	// 押しこまれた
	public override void PressDown() {
		base.PressDown();
		
		if( HomeMain.adDisplayMode ) {
			GameObject adConfirmWin = Resources.Load( "prefab/AdConfirmWin" ) as GameObject;
			Instantiate( adConfirmWin, Vector3.zero, Quaternion.identity );
		}
	}
}
