/*
 * Base for tutorial scenes that lays guide markers over the NGUI root. Tap-down, tap-up and hand
 * markers and button glitters are tracked per string key, and at most one popup exists at a time.
 * Each marker kind needs its Use method to load the prefab and create its dictionary before Play
 * or Stop is called. A subclass must set uiRoot, or nothing spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SceneTutorial : MonoBehaviour {
	protected UIRoot uiRoot;

	protected GameObject prefabTapDown;
	protected Dictionary<string, GameObject> tapDowns;
	protected GameObject prefabTapUp;
	protected Dictionary<string, GameObject> tapUps;
	protected GameObject prefabHandTap;
	protected Dictionary<string, GameObject> handTaps;
	protected Dictionary<string, GameObject> prefabButtonGlitters;
	protected Dictionary<string, GameObject> buttonGlitters;
	protected GameObject prefabPopUpUpper;
	protected GameObject prefabPopUpBelow;
	protected GameObject popUp;

	#region Tap Down
	/// <summary>
	/// Calling this again replaces the dictionary, so markers already spawned lose their entries
	/// and can no longer be stopped by key.
	/// </summary>
	protected void UseTapDown(){
		this.prefabTapDown = Resources.Load( "prefab/tutorial/TapDown" ) as GameObject;
		this.tapDowns = new Dictionary<string, GameObject>();
	}
	
	
	public void PlayTapDown( string key, Vector3 position, Vector3 offset, bool isObjectPosition = false ){
		PlayDefault( this.prefabTapDown, this.tapDowns, key, position, offset, isObjectPosition );
	}
	
	
	public void StopTapDown( string key ){
		StopDefault( this.tapDowns, key );
	}
	#endregion

	#region Tap Up
	protected void UseTapUp(){
		this.prefabTapUp = Resources.Load( "prefab/tutorial/TapUp" ) as GameObject;
		this.tapUps = new Dictionary<string, GameObject>();
	}


	public void PlayTapUp( string key, Vector3 position, Vector3 offset, bool isObjectPosition = false, bool withCircle = false ){
		GameObject go = PlayDefault( this.prefabTapUp, this.tapUps, key, position, offset, isObjectPosition );

		// go is null when the key is already in use or when uiRoot or the prefab is missing, so
		// the circles are only enabled on a newly spawned marker. That prefab must contain
		// children named CircleSprite1 and CircleSprite2.
		if( withCircle && go ){
			GameObject circle1 = go.transform.FindChild( "CircleSprite1" ).gameObject;
			circle1.SetActive( true );
			GameObject circle2 = go.transform.FindChild( "CircleSprite2" ).gameObject;
			circle2.SetActive( true );
		}
	}


	public void StopTapUp( string key ){
		StopDefault( this.tapUps, key );
	}
	#endregion

	#region Hand Tap
	public void UseHandTap(){
		this.prefabHandTap = Resources.Load( "prefab/tutorial/HandTap" ) as GameObject;
		this.handTaps = new Dictionary<string, GameObject>();
	}
	
	
	public void PlayHandTap( string key, Vector3 position, Vector3 offset, bool isObjectPosition = false ){
		PlayDefault( this.prefabHandTap, this.handTaps, key, position, offset, isObjectPosition );
	}
	
	
	public void StopHandTap( string key ){
		StopDefault( this.handTaps, key );
	}
	#endregion

	#region Tap Up
	private GameObject PlayDefault( GameObject prefab, Dictionary<string, GameObject> dictionary, string key, Vector3 position, Vector3 offset, bool isObjectPosition = false ){
		// A key that is already present is ignored rather than replaced, so a second Play with the
		// same key leaves the first marker in place and returns null.
		if( !dictionary.ContainsKey( key ) && this.uiRoot && prefab ){
			if( isObjectPosition ){
				// MultiplyVector applies only the rotation and scale of the world-to-local matrix,
				// not its translation, to the given position.
				position = this.uiRoot.transform.worldToLocalMatrix.MultiplyVector( position );
			}

			dictionary.Add( key, NGUITools.AddChild( this.uiRoot.gameObject, prefab ) );
			dictionary[key].transform.localPosition = position + offset;

			return dictionary[key];
		}
		return null;
	}
	

	/// <summary>
	/// An unknown key does nothing, so repeated Stop calls are harmless.
	/// </summary>
	public void StopDefault( Dictionary<string, GameObject> dictionary, string key ){
		if( dictionary.ContainsKey( key ) ){
			GameObject.Destroy( dictionary[key].gameObject );
			dictionary.Remove( key );
		}
	}
	#endregion

	#region Button Glitter
	/// <summary>
	/// Neither glitter dictionary is created in this class, so a subclass must fill both first. A
	/// glitter spawns only for keys that have a registered prefab, and it is parented under the
	/// given object rather than uiRoot.
	/// </summary>
	public void PlayButtonGritter( string key, GameObject parent ){
		if( !this.buttonGlitters.ContainsKey( key ) && this.uiRoot && this.prefabButtonGlitters.ContainsKey( key ) ){
			this.buttonGlitters[key] = NGUITools.AddChild( parent, this.prefabButtonGlitters[key] );
		}
	}
	
	
	public void StopButtonGritter( string key ){
		if( this.buttonGlitters.ContainsKey( key ) ){
			GameObject.Destroy( this.buttonGlitters[key] );
			this.buttonGlitters.Remove( key );
		}
	}
	#endregion
	
	#region PopUp
	public void UsePopUp(){
		this.prefabPopUpUpper = Resources.Load( "prefab/tutorial/PopUpUpper" ) as GameObject;
		this.prefabPopUpBelow = Resources.Load( "prefab/tutorial/PopUpBelow" ) as GameObject;
	}
	
	
	public void PlayPopUp( Vector3 position, Vector3 offset, string text, PartsPopUp.ARROW arrow, bool isObjectPosition = false, bool enableCollider = true ){
		// A call made while a popup is already shown is ignored until StopPopUp clears it.
		if( !this.popUp ){
			
			GameObject prefab = null;
			bool isLeft = false;
			// Top arrows use the below prefab and bottom arrows the upper one. isLeft is set for
			// LEFT_BOTTOM and RIGHT_TOP, and any other value leaves prefab null, so nothing is
			// shown.
			switch( arrow ){
			case PartsPopUp.ARROW.LEFT_TOP:		prefab = prefabPopUpBelow;	break;
			case PartsPopUp.ARROW.LEFT_BOTTOM:	prefab = prefabPopUpUpper;	isLeft = true; break;
			case PartsPopUp.ARROW.RIGHT_TOP:	prefab = prefabPopUpBelow;	isLeft = true; break;
			case PartsPopUp.ARROW.RIGHT_BOTTOM:	prefab = prefabPopUpUpper;	break;
			default:
				break;
			}
			
			
			if( this.uiRoot && prefab ){
				if( isObjectPosition ){
					position = this.uiRoot.transform.worldToLocalMatrix.MultiplyVector( position );
				}
				
				this.popUp = NGUITools.AddChild( this.uiRoot.gameObject, prefab );
				this.popUp.GetComponent<PartsPopUp>().SetUp( position + offset, text, isLeft, enableCollider );
			}
		}
	}
	
	
	public void StopPopUp(){
		if( this.popUp ){
			GameObject.Destroy( this.popUp.gameObject );
			this.popUp = null;
		}
	}
	#endregion
}
