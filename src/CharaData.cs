/*
 * Abstract character record whose type and resource name only subclasses set.
 */
using UnityEngine;

public abstract class CharaData {
	public CharaData(){
		charaType = CharaDataManager.TYPE.ERROR;
	}
	public CharaDataManager.TYPE charaType{ get; protected set;}
	public string resourceName{ get; protected set;}
}
