/*
 * Holds one float per sound effect and jingle, filled in the inspector, on a single persistent
 * object; any second instance destroys itself in Awake.
 */
using UnityEngine;

public class SEParameter : ResourceSingletonBehavior<SEParameter> {

	public float SE_000;
	public float SE_001;
	public float SE_002;
	public float SE_003;
	public float SE_004;
	public float SE_005;
	public float SE_006;
	public float SE_007;
	public float SE_008;
	public float SE_009;
	public float jingle_result;
	public float jingle_badresult;
	public float jingle_top;

	public void Awake()
	{
		if( Instance != this ){
			Destroy( gameObject );
			return;
		}

		DontDestroyOnLoad( gameObject );
	}

}
