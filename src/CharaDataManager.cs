/*
 * Lazily created singleton mapping each TYPE to one prebuilt CharaData. Only HAMSTER is
 * registered, so GetData returns null for ERROR or any other unregistered type.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaDataManager {

	public enum TYPE{
		ERROR = 0,
		HAMSTER,
	};
	private Dictionary<TYPE, CharaData> dataList;

	private CharaDataManager(){
		dataList = new Dictionary<TYPE, CharaData>();
		dataList.Add(TYPE.HAMSTER,new CharaDataHamster());
	}
	private static CharaDataManager instance = null;
	public static CharaDataManager Instance{
		get{
			if(instance == null){
				instance = new CharaDataManager();
			}
			return instance;
		}
	}

	public CharaData GetData(TYPE charaID){
		if (dataList.ContainsKey (charaID)) {
			return dataList[charaID];
		}
		return null;
	}
}
