/*
 * Controls a review prompt that stays at a fixed height and closes itself after either button.
 */
using UnityEngine;

public class ReviewCtr : MonoBehaviour
{
	void Start()
	{
		
	}
	
	void Update()
	{
		// Resets y to 24.7 every frame while keeping x and z.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, 24.7f, this.transform.localPosition.z );
	}

	public void reviewAgree()
	{
		// Opens the store page in the browser, then closes the prompt.
		Application.OpenURL( "https://play.google.com/store/apps/details?id=com.example.tapgame&hl=ja" );
		Destroy( this.gameObject );
	}
	
	public void reviewDisagree()
	{
		Destroy( this.gameObject );
	}
	
	public void ButtonSE()
	{
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
}
