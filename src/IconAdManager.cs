/*
 * Downloads a comma-separated list of icon ads from textURL, picks a random row, and turns that
 * row's image into a sprite shown with its text. A tap opens the row's Android link. With
 * reflashTime above zero, the ad advances to the next row every reflashTime seconds and wraps at
 * the end. Until iconDataLoad has read a list, numOfLine is -1 and taps open default_Android_URL
 * instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class IconAdManager : MonoBehaviour {

    [System.NonSerialized]
    public  string default_iOS_URL;
    [System.NonSerialized]
	public  string default_Android_URL;

    public  int    reflashTime;
	public  string textURL;
	public  GameObject iconText;
	public  GameObject iconImage;

	private List<IconData> iconData = new List<IconData>();
	private int    iconNo   = -1;
	private int    numOfLine = -1;
	private Sprite iconSprite;
	public struct IconData 
	{
        public string text;
        public string iconURL;
        public string iOSURL;
        public string androidURL;
	};
	
	void Start () {
		StartCoroutine("iconDataLoad");
	}
	
	void Update () {
	}
	
	IEnumerator iconDataLoad()
	{
		// The timestamp query makes every request URL unique, so no cached copy with the same URL
		// is reused.
		WWW www = new WWW(textURL + "?p=" + System.DateTime.Now.ToString ("yyMMddHHmmssfff"));
		yield return www;

        if( www.error == null ){
            numOfLine = 0;
            StringReader reader = new StringReader( www.text );
			
            while ( reader.Peek() > -1 ) {
                // 一行ずつ読み込んでいく
                string line = reader.ReadLine();
                // カンマ区切りを配列に格納する
                string[] values = line.Split( ',' );
                // The first line is a header and is skipped; every later line needs at least four
                // comma-separated fields.
                if( numOfLine > 0 )
                {
                    IconData data;
                    data.text       = values[0];
                    data.iconURL    = values[1];
                    data.iOSURL     = values[2];
                    data.androidURL = values[3];
                    iconData.Add( data );
                }
                numOfLine++;
            }

            // Removing the header from the count leaves the number of ad rows. A header plus 3
            // rows ends the loop at 4, which becomes 3, and Random.Range's exclusive top then
            // gives iconNo 0 to 2.
            numOfLine--;
            if( numOfLine > 0 )
            {
                iconNo = UnityEngine.Random.Range( 0, numOfLine );
                StartCoroutine("iconImageLoad");
            }
		//////////オフライン時/////////////////
		} else {
			// When the download fails, the widgets are shown with whatever they already hold.
			iconImage.SetActive( true );
			iconText.SetActive( true );
		}
	}
	
	IEnumerator iconImageLoad() {
		WWW www = new WWW( iconData[iconNo].iconURL + "?p=" + System.DateTime.Now.ToString ("yyMMddHHmmssfff") );
		yield return www;

		if ( www.error == null ) {
			Texture2D tex = www.texture;
			
			Sprite sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
			// The previous download's texture and sprite are destroyed before being replaced, so
			// repeated refreshes do not pile them up.
			if ( iconSprite != null ) {
				Destroy( iconSprite.texture );
				Destroy( iconSprite );
			}
			iconSprite = sprite;
			iconImage.GetComponent<UI2DSprite>().sprite2D = sprite;

			iconImage.SetActive( true );
		
			// "#" in the ad text stands for a line break, since each ad must fit on one CSV line.
			iconText.GetComponent<UILabel>().text = iconData[iconNo].text.Replace( "#", "\n" );
			iconText.SetActive( true );

			if( reflashTime > 0 )
            {
				Invoke( "changeIconAD", reflashTime );
			}
		//////////オフライン時/////////////////
		} else {
			iconImage.SetActive( true );
			iconText.SetActive( true );
		}
	}

	public void changeIconAD()
	{
		// Rotation needs two or more rows; with 3 rows, iconNo goes 0, 1, 2 and then back to 0.
		if( numOfLine > 1 )
        {
			iconNo++;
			if( iconNo >= numOfLine )
			{
				iconNo = 0;
			}
			
			StartCoroutine("iconImageLoad");
		}
	}

	public void pushIconAD()
	{
		// The default URL is used before a list has loaded or when the list has no rows.
		if( numOfLine < 1 )
		{
			Analytics.changeScreen ( "IconAD Push : " + default_Android_URL );
			Application.OpenURL ( default_Android_URL );
		}
		else
		{
			Analytics.changeScreen ( "IconAD Push : " + iconData[iconNo].androidURL );
			Application.OpenURL ( iconData[iconNo].androidURL );
		}
	}
}
