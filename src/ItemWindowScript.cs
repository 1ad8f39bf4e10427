/*
 * Fills the item window from the game controller's data in one of two modes. SetItemWindow(-1)
 * shows story pages from scenarioData, opening on the newest unlocked page, and PageNextDesc and
 * PagePrevDesc page through them via PageControll. Any other value shows that entry of
 * itemDataInSeries with its name, description, rarity, sprite and animated GIF. Each call also
 * picks the share button caption. isBonusON, which this class can clear, is read by
 * GetItem.itemWindowOpen to decide whether to schedule the bonus pop.
 */
using UnityEngine;
using System.Collections;

public class ItemWindowScript : MonoBehaviour {

	public GameObject mainCamera;
	public GameObject itemNameLabel;
	public GameObject itemDescLabel;
	public GameObject rareStar;
	public GameObject rareLabel;
	public GameObject itemPic;
	public GameObject bonusMesLabel;
	public GameObject gameController;
	public GameObject shreButton;
    public GameObject pagePrevButton;
    public GameObject pageNextButton;
    public GameObject pageLabel;

	public GameObject newLabel;

	public GameObject numLabel;
	public GameObject itemNameLabel2;

	/// <summary>
	/// Read at the start of every item-mode call; this class only ever sets it to false.
	/// </summary>
	public bool isBonusON;
	private int itemNo;
    private int currentPage;

    /// <summary>
    /// The four outline sprites, all swapped to the alien image in page mode.
    /// </summary>
    public GameObject[] outline = new GameObject[4];

	private string[] additionalMes = new string[]{
		"シェアそれは愛！",
		"友達にシェアしよう！",
		"もふもふをシェア",
		"カワイすぎてシェア",
		"友だちにも見せる",
		"ぺそぎんをシェア",
		"シェアしない？",
	};

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetItemWindow( int itemNoInSeries )
    {
		// Stops any GIF still playing from the previous item before the picture changes.
		itemPic.GetComponent<UniGifTexture> ().Stop ();

		if( itemNoInSeries == -1 )
        {
			shreButton.SetActive( false );
			bonusMesLabel.SetActive( false );

			// maxPage is the smaller of numOfGetPage and MAX_PAGE, so with 5 pages unlocked the
			// window opens on page 5.
			int maxPage = gameController.GetComponent<GameControllerScript>().numOfGetPage >
							GameControllerScript.MAX_PAGE ? GameControllerScript.MAX_PAGE :
							gameController.GetComponent<GameControllerScript>().numOfGetPage;
			currentPage = maxPage;
			PageControll();

			// Page mode shows the alien image in the picture and in all four outlines, and clears
			// the rarity labels.
			itemPic.GetComponent<SpriteRenderer>().sprite =
				(Sprite)Resources.Load( "Image/alien", typeof(Sprite) );
			outline[0].GetComponent<UI2DSprite>().sprite2D =
				(Sprite)Resources.Load( "Image/alien", typeof(Sprite) );
			outline[1].GetComponent<UI2DSprite>().sprite2D =
				(Sprite)Resources.Load( "Image/alien", typeof(Sprite) );
			outline[2].GetComponent<UI2DSprite>().sprite2D =
				(Sprite)Resources.Load( "Image/alien", typeof(Sprite) );
			outline[3].GetComponent<UI2DSprite>().sprite2D =
				(Sprite)Resources.Load( "Image/alien", typeof(Sprite) );
			rareStar.GetComponent<UILabel>().text = string.Empty;
			rareLabel.GetComponent<UILabel>().text = string.Empty;
            
			newLabel.SetActive( false );
			numLabel.SetActive( false );
		}
		else
		{
			shreButton.SetActive( true );
			bonusMesLabel.SetActive( true );

            pageNextButton.SetActive( false );
            pagePrevButton.SetActive( false );
            pageLabel.SetActive( false );

            itemNameLabel.GetComponent<UILabel>().text = "◆" + gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].itemName +"◆";
            itemNameLabel2.GetComponent<UILabel>().text = "◆" + gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].itemName +"◆";

            // In the collection scene the NEW and count labels stay hidden; anywhere else, the
            // owned count in isHaveItem decides which one appears.
            if( mainCamera.GetComponent<MainCameraScript>().scene ==
                MainCameraScript.SCENE_NAME.COLLECTION )
            {
                newLabel.SetActive( false );
                numLabel.SetActive( false );
            }
            else
            {
                int haveItemNo = gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].itemNo;
                // isHaveItem counts copies owned before this one, so 0 shows NEW and 2 prepares
                // "（3個目）".
                if(  gameController.GetComponent<GameControllerScript>().isHaveItem[haveItemNo] == 0 )
                {
                    newLabel.SetActive( true );
                    numLabel.SetActive( false );
                }
                else
                {
                    newLabel.SetActive( false );
                    numLabel.SetActive( false );
                    int numHaveItem = gameController.GetComponent<GameControllerScript>().isHaveItem[haveItemNo] + 1;
                    numLabel.GetComponent<UILabel>().text = "（" + numHaveItem + "個目）";
                    // The count label and the second name label appear 2 s later via
                    // HazureLabelOn.
                    Invoke( "HazureLabelOn", 2.0f );
                }
            }

            string description = gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].itemDescription;
            description = description.Replace( "#", "\n" );
            itemDescLabel.GetComponent<UILabel>().text = description;
            itemNo = itemNoInSeries;
            // Sprite and GIF names use the 1-based item number padded to three digits, so itemNo 6
            // gives "Dots/007" and "Prize/007.gif".
            itemPic.GetComponent<SpriteRenderer>().sprite =
                (Sprite)Resources.Load( "Dots/" + (itemNo + 1).ToString("D3"), typeof(Sprite) );
            StartCoroutine( ViewGifCoroutine() );
            
            // Rarity codes R, SR and UR give one, two or three stars; any other code leaves both
            // labels blank.
            if ( gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].rarelyty == "R") {
                rareStar.GetComponent<UILabel>().text = "　　★";
                rareLabel.GetComponent<UILabel>().text = "　　　　　　レア";
            } else if( gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].rarelyty == "SR" ) {
                rareStar.GetComponent<UILabel>().text = "　★★";
                rareLabel.GetComponent<UILabel>().text = "　　　スーパーレア";
            } else if( gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].rarelyty == "UR" ) {
                rareStar.GetComponent<UILabel>().text = "★★★";
                rareLabel.GetComponent<UILabel>().text = "ウルトラレア";
            } else  {
                rareStar.GetComponent<UILabel>().text = string.Empty;
                rareLabel.GetComponent<UILabel>().text = string.Empty;
            }
		}
		
		// The default caption, which the rolls below may replace.
		bonusMesLabel.GetComponent<UILabel>().text = "シェアする";
		if( itemNoInSeries != -1 )
		{
			if( isBonusON )
			{
				// Random.Range(0, 101) on ints returns 0 to 100 inclusive, so shareRate 30 passes
				// on 31 of 101 rolls and shareRate 100 always passes.
				if( gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].shareRate
				    >= UnityEngine.Random.Range( 0, 101 ) )
				{
					// Even after a passed roll, the coin caption appears only outside review mode
					// and after the tutorial, yet isBonusON stays true in every case.
					if( gameController.GetComponent<GameControllerScript>().isInReview != true &&
                        gameController.GetComponent<GameControllerScript>().tutorialStage == GameControllerScript.TUTORIAL_NAME.TUTORIAL_FINISHED )
					{
						bonusMesLabel.GetComponent<UILabel>().text = "●今ならコインGET！●";
					}
				}
				else
				{
					// A failed bonus roll turns the bonus off for this item, and a second,
					// independent roll may then show a random slogan instead.
					isBonusON = false;
					if( gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].shareRate
                        >= UnityEngine.Random.Range( 0, 101 ) )
					{
						bonusMesLabel.GetComponent<UILabel>().text = 
							additionalMes[ UnityEngine.Random.Range( 0, additionalMes.Length ) ];
					}
				}
			}
			else
			{
				// Without a bonus, one roll against shareRate decides between a slogan and the
				// default caption.
				if( gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInSeries].shareRate 
				    >= UnityEngine.Random.Range( 0, 101 ) )
				{
					bonusMesLabel.GetComponent<UILabel>().text = 
						additionalMes[ UnityEngine.Random.Range( 0, additionalMes.Length ) ];
				}
			}
		}
		else
		{
			// Page mode never offers a share bonus.
			isBonusON = false;
		}
    }

    void HazureLabelOn()
    {
        numLabel.SetActive( true );
        itemNameLabel2.SetActive(true);
    }

    IEnumerator ViewGifCoroutine ()
    {
		// Uses the itemNo set by SetItemWindow just before this coroutine starts, and waits until
		// the GIF load finishes.
		yield return StartCoroutine ( itemPic.GetComponent<UniGifTexture>().SetGifFromUrlCoroutine ("Prize/" + (itemNo + 1).ToString("D3") + ".gif" , true));
    }

    public void PageNextDesc()
    {
        // Wraps from MAX_PAGE to 1; PageControll then hides the buttons that would lead to pages
        // not yet unlocked.
        currentPage = currentPage < GameControllerScript.MAX_PAGE ? currentPage + 1 : 1;
        PageControll();
    }

    public void PagePrevDesc()
    {
        // Wraps from 1 back to MAX_PAGE.
        currentPage = currentPage > 1 ? currentPage - 1 : GameControllerScript.MAX_PAGE;
        PageControll();
    }

    private void PageControll()
    {
        // scenarioData is indexed directly by page number, so page 1 reads element 1.
        itemNameLabel.GetComponent<UILabel>().text = "◆" + gameController.GetComponent<GameControllerScript>().scenarioData[currentPage].scenarioDate + "◆";
        string description = gameController.GetComponent<GameControllerScript>().scenarioData[currentPage].scenarioText;
        description = description.Replace( "#", "\n" );
        itemDescLabel.GetComponent<UILabel>().text = description;
        
        string pageText = string.Empty;
        switch( currentPage )
        {
        // On page 1, Next appears only when more than one page is unlocked, and Prev never
        // appears.
        case 1:
            if(gameController.GetComponent<GameControllerScript>().numOfGetPage == 1){
                pageNextButton.SetActive( false );
                pagePrevButton.SetActive( false );
            }else{
                pageNextButton.SetActive( true );
                pagePrevButton.SetActive( false );
            }
            pageText = currentPage.ToString();
            break;
            
        // Page 153 shows "Fin" instead of its number and offers only Prev.
        case 153:
            pageNextButton.SetActive( false );
            pagePrevButton.SetActive( true );
            pageText = "Fin";
            break;
            
        default:
            // Middle pages offer Next only while a later page is unlocked; the last unlocked page
            // offers only Prev.
            if( currentPage < gameController.GetComponent<GameControllerScript>().numOfGetPage )
            {
                pageNextButton.SetActive( true );
                pagePrevButton.SetActive( true );
            }
            else
            {
                pageNextButton.SetActive( false );
                pagePrevButton.SetActive( true );
            }
            pageText = currentPage.ToString();
            break;
        }

        pageLabel.SetActive( true );
        pageLabel.GetComponent<UILabel>().text = pageText;
    }
}
