/*
 * Hamster record: replaces the base ERROR type and sets resourceName.
 */
using UnityEngine;

public class CharaDataHamster : CharaData {
	public CharaDataHamster(){
		//タイプの設定
		charaType = CharaDataManager.TYPE.HAMSTER;
		//表示するキャラ名
		resourceName = "Hamster";
	}
}
