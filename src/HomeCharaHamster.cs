/*
 * Uses the base random idle with the triggers normal, tired, dive and hungry.
 */
using UnityEngine;
using System.Collections.Generic;


// ホームのハムスター
public class HomeCharaHamster : HomeChara {
	override protected void Initialize() {
		triggerList = new List<string>();
		triggerList.Add( "normal" );
		triggerList.Add( "tired" );
		triggerList.Add( "dive" );
		triggerList.Add( "hungry" );
	}
}
