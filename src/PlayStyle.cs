/*
 * Shows a nine-page help pager. Start caches the scene objects, renders page 1 and fills the
 * zero-padded page total. showPage redraws everything for one page: it hides the optional apple
 * icons and subtitle, sets the number, picture, title sprite and caption, then re-enables the
 * extras that page uses. Every page view is logged as a KPI event. The previous and next buttons
 * move the page within 1..maxPage.
 */
using UnityEngine;

public class PlayStyle : MonoBehaviour
{
	private int page;
	private GameObject abc;
	private UILabel pageLabel;
	private UILabel maxPageLabel;
	private UILabel subTitleLabel;
	/// <summary>
	/// Page count, fixed at 9, which matches the cases handled in showPage.
	/// </summary>
	private int maxPage = 9;
	private bool showSound;
	private GameObject subPlayStyleTitle;
	private GameObject titleLabelObject;
	private UISprite titleLabel;
	private UISprite playStyleSprite;
	private GameObject apple;
	private GameObject apple1;
	private GameObject apple2;
	
	// Use this for initialization
	public void Start()
	{
		page = 1;
		apple = GameObject.Find( "apple" );
		apple1 = GameObject.Find( "apple1" );
		apple2 = GameObject.Find( "apple2" );
		
		titleLabelObject = GameObject.Find( "titleLabel" );
		titleLabel = titleLabelObject.GetComponent<UISprite>();
		subPlayStyleTitle = GameObject.Find( "subPlayStyleLabel" );
		pageLabel = GameObject.Find( "pageLabel" ).GetComponent<UILabel>();
		maxPageLabel = GameObject.Find( "maxPageLabel" ).GetComponent<UILabel>();
		subTitleLabel = GameObject.Find( "subTitleLabel" ).GetComponent<UILabel>();
		playStyleSprite = GameObject.Find( "playStyleSprite" ).GetComponent<UISprite>();
		
		// Called before showSound is set, so the first page appears without the click sound; later
		// page turns play it.
		showPage( page );
		
		showSound = true;
		
		// Pads single digits with a leading zero, so 9 is shown as "09".
		if ( maxPage < 10 ) {
			maxPageLabel.text = "0" + maxPage.ToString();
		} else {
			maxPageLabel.text = maxPageLabel.ToString();
		}
	}
	
	/// <summary>
	/// The parameter hides the field of the same name; callers pass the field after changing it.
	/// </summary>
	public void showPage( int page )
	{
		if ( showSound ) {
			ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
		} 
		
		// All optional elements are hidden first, so only the current page's case turns its own
		// extras back on.
		apple.SetActive( false );
		apple1.SetActive( false );
		apple2.SetActive( false );
		subPlayStyleTitle.SetActive( false );
		
		// The same zero-padded string is both the label text and the picture sprite name. Example:
		// page 3 gives "03" for both.
		if ( page < 10 ) {
			pageLabel.text = "0" + page.ToString();
			playStyleSprite.spriteName = "0" + page.ToString();
		} else {
			pageLabel.text = page.ToString();
			playStyleSprite.spriteName = page.ToString();
		}
		
		// Also tags the event "help_head0" plus the page, the same string used as the title sprite
		// name.
		S3Manager.Instance.kpiOperation( this.gameObject, new string[]{"PlayStyle","showPage"}, 1, "help_head0"+page.ToString());
		
		switch ( page ) {
			case 1:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = "タップすると消えるよ！";
				break;
				
			case 2:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = ("クッキーやチョコを消しながら\n");
				
				apple.SetActive( true );
				break;
				
			case 3:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = ("    を６つ集めると\nフィーバータイム発生！");
				
				apple1.SetActive( true );
				break;
				
			case 4:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = "フィーバー中は\nなぞるだけで消えるよ！";
				break;
				
			case 5:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = "高いところから落ちると\nうごけなくなるよ！";
				break;
				
			case 6:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = "うごけなくなったら\n助けてあげよう！";
				break;
				
			case 7:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = "うごけなくなったとき\nじつはゲージが１コたまるよ！";
				break;
				
			case 8:
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = "ゲージがぜんぶたまったら\nタップしてみよう！";
				break;
				
			case 9:
				subPlayStyleTitle.SetActive( true );
				titleLabel.spriteName = "help_head0" + page.ToString();
				subTitleLabel.text = ("君にぴったりのスキルをみつけて\n    をあつめよう！");
				
				apple2.SetActive( true );
				break;
				
			default:
				break;
			
		}
		
		// Each page uses a different title sprite, so the widget is resized to the new sprite's
		// native size.
		titleLabel.MakePixelPerfect();
		
		
	}
	
	public void buttonBefore()
	{
		if ( page > 1 ) {
			// Pre-decrement changes the field before drawing. On page 1 nothing happens.
			showPage( --page );
		}
	}
	
	public void buttonNext()
	{
		if ( page < maxPage ) {
			// On the last page, 9, nothing happens.
			showPage( ++page );
		}
	}
	
	public void close()
	{
		Destroy( this.gameObject );
	}
	
	public void buttonSE()
	{
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}
	
}
