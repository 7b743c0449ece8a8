/*
 * Runs the guided tutorial on the boost item screen. Awake finds the start, home and item buttons
 * under the UI root held by BoostItemMain, so that root must already be set. Start disables every
 * button collider, so only the highlighted control can be tapped. If the bomb is affordable, the
 * player is led to tap it. Update then waits for the manager to report it selected before leading
 * to the start button. Otherwise the player is sent straight to start and shown a closing message.
 */
using UnityEngine;

public class BoostItemTutorial : SceneTutorial
{
	private PartsButton buttonStart;
	private PartsButton buttonHome;
	private BoostItem itemTime;
	private BoostItem itemChoco;
	private BoostItem itemBomb;
	private BoostItem itemSpeed;
	private BoostItem itemSkill;
	private BoostItem itemAD;
	
	/// <summary>
	/// Makes the selection transition in Update run only once.
	/// </summary>
	private bool isSelected;
	
	private void Awake()
	{
		uiRoot = BoostItemMain.Instance.uiRoot;
		Transform transBottomBtns = uiRoot.transform.FindChild( "BottomBtns" );
		GameObject objChild;
		objChild = transBottomBtns.FindChild( "buttonStart" ).gameObject;
		buttonStart = objChild.GetComponent<PartsButton>();
		objChild = transBottomBtns.FindChild( "buttonHome" ).gameObject;
		buttonHome = objChild.GetComponent<PartsButton>();
		
		Transform transItem = uiRoot.transform.FindChild( "items" );
		objChild = transItem.FindChild( "+time" ).gameObject;
		itemTime = objChild.GetComponent<BoostItem>();
		objChild = transItem.FindChild( "-choco" ).gameObject;
		itemChoco = objChild.GetComponent<BoostItem>();
		objChild = transItem.FindChild( "+bomb" ).gameObject;
		itemBomb = objChild.GetComponent<BoostItem>();
		objChild = transItem.FindChild( "+speed" ).gameObject;
		itemSpeed = objChild.GetComponent<BoostItem>();
		objChild = transItem.FindChild( "+skill" ).gameObject;
		itemSkill = objChild.GetComponent<BoostItem>();
		objChild = transItem.FindChild("+ad").gameObject;
		itemAD = objChild.GetComponent<BoostItem>();

		UseTapDown();
		
		// The keys "start" and "item" must match the keys passed to PlayButtonGritter and
		// StopButtonGritter below.
		prefabButtonGlitters = new System.Collections.Generic.Dictionary<string, GameObject>();
		prefabButtonGlitters.Add( "start", Resources.Load( "prefab/tutorial/ButtonGlitter01" ) as GameObject );
		prefabButtonGlitters.Add( "item", Resources.Load( "prefab/tutorial/ButtonGlitter03" ) as GameObject );
		buttonGlitters = new System.Collections.Generic.Dictionary<string, GameObject>();
	}
	
	private void Start()
	{
		buttonStart.boxCollider.enabled = false;
		buttonHome.boxCollider.enabled = false;
		itemTime.boxCollider.enabled = false;
		itemChoco.boxCollider.enabled = false;
		itemBomb.boxCollider.enabled = false;
		itemSpeed.boxCollider.enabled = false;
		itemSkill.boxCollider.enabled = false;
        itemAD.boxCollider.enabled = false;

        // The bomb's price is checked against the current apple credit to decide which tutorial
        // path to take.
        if ( itemBomb.priceCheck( itemBomb.transform.name ) )
        {
            StartTapItem();
        } else
		{
			StartTapStart();
			LastMessage();
		}
	}
	
	private void Update()
	{
		// Polls the manager each frame, because the tap is handled by BoostItem rather than by
		// this class.
		if ( !isSelected && ResourceSingletonBehavior<BoostItemManager>.Instance.getItemSelected( itemBomb.uiButton.name ) ) {
			isSelected = true;
			// Disabling the bomb collider stops the player from deselecting it before pressing
			// start.
			itemBomb.boxCollider.enabled = false;
			
			StopTapDown( "item" );
			StopButtonGritter( "item" );
			StartTapStart();
		}
	}
	
	private void StartTapItem()
	{
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"BoostItemTutorial","StartTapItem"}, 1 );
		
		itemBomb.boxCollider.enabled = true;
		// Raises the tap hand 20 units above the button's position.
		Vector3 tapDownOffset = new Vector3( 0f, 20f, 0f );
		
		PlayButtonGritter( "item", itemBomb.gameObject );
		PlayTapDown( "item", itemBomb.transform.position, tapDownOffset, true );
	}
	
	private void StartTapStart()
	{
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"BoostItemTutorial","StartTapStart"}, 2 );
		
		buttonStart.boxCollider.enabled = true;
		Vector3 tapDownOffset = new Vector3( 0f, 20f, 0f );
		
		PlayButtonGritter( "start", buttonStart.gameObject );
		PlayTapDown( "start", buttonStart.transform.position, tapDownOffset, true );
	}
	
	private void LastMessage()
	{
		ResourceSingletonBehavior<S3Manager>.Instance.kpiTutorial( this.gameObject, new string[]{"BoostItemTutorial","LastMessage"}, 3 );
		
		GameObject objTarget = GameObject.Find( "buttonStart" );
		// Places the popup up and to the left of the start button, pointing toward it with the
		// bottom-left arrow.
		Vector3 popUpOffset = new Vector3( -93f, 160f, 0f );
		
		UsePopUp();
        PlayPopUp(objTarget.transform.position, popUpOffset, "説明はおわりだよ\nもう１回遊んでみてね", PartsPopUp.ARROW.LEFT_BOTTOM, true, true);

        UISprite partsSprite = GameObject.Find("WindowBase/Window").GetComponent<UISprite>();
        // Swaps the popup window frame to a different sprite for this closing message.
        partsSprite.spriteName = "tutorial_waku03";
	}

}
