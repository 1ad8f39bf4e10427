/*
 * Builds and animates one page of a fifteen-slot collection window, and handles page navigation
 * and the unlock celebration. createCollectScreen resets the header widgets and buttons, spawns
 * fifteen key holders as children of this object from the game controller's item data, then calls
 * setNavButtons, and prevPage and nextPage rebuild the page after destroyKeyHolders. unlockDemo
 * finds those same children by name, stores their lock sprites in lockPic, and schedules per-slot
 * fades whose iTween callbacks spawn particles through showUnlockEffect. The page index is shared
 * by every method, and hideButtons is undone only by the next createCollectScreen.
 */
using UnityEngine;

public class CollectWindow : MonoBehaviour {

	//標本窓にあるメンバ変数
	public GameObject keyHolderPrefab;
	public GameObject medal;
	public GameObject gameController;
	public GameObject LButton;
	public GameObject RButton;
	public GameObject GButton; //GoodsButton
	public GameObject pageLabel;
	public GameObject titleLabel;
	public GameObject lockNumberPanel;
	public GameObject caupseleIcon;
	public GameObject keyIocn;
	public GameObject counterLabel;
	public GameObject unlockParticle;
	public AudioClip unlockSE;
	public AudioClip trumpetSE;

	private GameObject keyHolder;
	private int page;
	/// <summary>
	/// Lock sprites of the current page's fifteen key holders in child order, filled by unlockDemo
	/// and read by lockFade1 to lockFade15; index n matches lockFade(n+1).
	/// </summary>
	private GameObject[] lockPic = new GameObject[15];
	private string[] collectionTitle = new string[]{
		"標本-1","標本-2","標本-3","標本-4","標本-5","標本-6","標本-7","標本-8","標本-9","標本-10",
		"標本-11","標本-12","標本-13","標本-14","標本-15","標本-16","標本-17","標本-18","標本-19","標本-20",
	};
	private GameObject soundController;

	/// <summary>
	/// Indexes the twenty-entry title table directly, so a page outside 0 to 19 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public string getpageTitle(int page){
		return collectionTitle[page];
	}
	// Use this for initialization
	void Start () {
		soundController = GameObject.Find("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
	}

	//標本ページを描画する
	public void createCollectScreen(){

		LButton.GetComponent<UIButton>().isEnabled = true;
		RButton.GetComponent<UIButton>().isEnabled = true;
		GButton.GetComponent<UIButton>().isEnabled = true;

		// unlockDemo fades these three widgets to alpha 0 and zooms the counter, so rebuilding a
		// page restores full opacity here and the 0.6 scale below.
		keyIocn.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		caupseleIcon.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		counterLabel.GetComponent<UIWidget>().color = new Color(1,1,1,1);

		counterLabel.transform.localScale = new Vector3(0.6f,0.6f,1);

		//タイトル文字列を標本ページにセット
		titleLabel.GetComponent<UILabel>().text = collectionTitle[page];

		//解錠ゲージ算出
		if(gameController.GetComponent<GameControllerScript>().lockLevel < page){
			// The lock count panel appears only when the page index is above the controller's
			// lockLevel, e.g. lockLevel 0 shows it on page 1 and hides it on page 0.
			lockNumberPanel.SetActive(true);
		}else{
			lockNumberPanel.SetActive(false);
		}
		// Shows the unlock value the game controller returns for this page.
		counterLabel.GetComponent<UILabel>().text = gameController.GetComponent<GameControllerScript>().getUnlockExp(page).ToString();

		//標本を作る
		createKeyHolders();
		//Navボタンを整える。（後でやらないと、キーホルダーの表示が標本の外にはみ出す）
		setNavButtons();

		//updateとstartの処理どっちで行われているのか不明だが、うまく動いているので
		//ここで設定する
		GButton.GetComponent<UIButton>().isEnabled = true;
	}

	//キーホルダーを作って、標本窓のなかに並べる
	//今回は標本一ページ15枚のキーホルダーを作る。
	private void createKeyHolders(){

		// The medal starts visible and is hidden as soon as any slot on the page is unowned, so it
		// stays only when all fifteen items are owned.
		medal.SetActive(true);

		for(int i=0; i<15; i++){

			// Slots map to series items contiguously: page 1, slot 4 gives item 19.
			int itemNo = page*15 + i;
			GameObject newKeyHolder = Instantiate(keyHolderPrefab);
			newKeyHolder.SetActive(false);
			// Parenting under this window is what lets destroyKeyHolders and unlockDemo later find
			// the holders among this object's children.
			newKeyHolder.transform.parent = this.transform;

			//キーホルダー同士をhingejointでつなげる
			//つなげる先のrigydbodyは、collectionWindowに持たせる
			GameObject holderBase = newKeyHolder.transform.FindChild("chainBase").gameObject;
			HingeJoint joint = holderBase.GetComponent<HingeJoint>();
			// Each holder's chainBase swings on a hinge anchored to this window's Rigidbody, so
			// this object needs a Rigidbody component.
			joint.connectedBody = this.GetComponent<Rigidbody>();

			//キーホルダーの持つ、スクリプトにパラメータ食わせる
			//キーホルダーのサイズは事前に固定しておく。
			//キーホルダーの位置は、キーホルダーをつなげる「留め具」の位置で決める
			newKeyHolder.transform.localScale = new Vector3(0.75f,0.75f,0);
			newKeyHolder.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/pinOrange");
			// Placement comes from the per-item posX and posY in the controller's series data, in
			// this window's local space.
			newKeyHolder.transform.localPosition = new Vector3(
				gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNo].posX,
				gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNo].posY,
				0
			);

			GameObject image = newKeyHolder.transform.FindChild("chainBase/KeyHolderBack/KeyHolderPic").gameObject;
			// The picture is loaded by one-based, three-digit item number, e.g. item 16 loads
			// "Dots/017".
			image.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dots/"+ (itemNo+1).ToString("D3"));

			GameObject back = newKeyHolder.transform.FindChild("chainBase/KeyHolderBack").gameObject;
			// The back records its series index so the KeyHolderback script can tell which item it
			// shows.
			back.GetComponent<KeyHolderback>().itemNoInSeries = itemNo;

			//不透明度変化の時の遅延のため、キーホルダーを先に作りきって、動かさないと格好がつかない
			newKeyHolder.SetActive(true);

			GameObject lock_img = newKeyHolder.transform.FindChild("chainBase/KeyHolderBack/lock").gameObject;

			// The series entry's itemNo is the item type, and that type, not the slot index,
			// indexes isHaveItem.
			int itemType = gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNo].itemNo;
			//所持品リストから、所持品かどうか判定する

			//未所持品なら半透明で表示
			if(gameController.GetComponent<GameControllerScript>().isHaveItem[itemType] == 0){
				// Unowned items are drawn as a half-transparent black silhouette and their
				// collider is disabled so the slot cannot be tapped.
				image.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0.5f);
				back.GetComponent<SphereCollider>().enabled = false;
				medal.SetActive(false);

				//鍵出現済み、解錠済みで表示分ける
				if(gameController.GetComponent<GameControllerScript>().lockLevel < page){
					lock_img.SetActive(true);
				}else{
					lock_img.SetActive(false);
				}

			//所持品はポップして表示
			}else{
				// Owned items pop to 1.1 and back, staggered by 0.03 s per slot, e.g. slot 4
				// starts at 0.42 s and returns at 0.62 s.
				iTween.ScaleTo(back, iTween.Hash("scale",new Vector3(1.1f,1.1f,0),"time",0.3f,"delay",0.3f+i*0.03f));
				iTween.ScaleTo(back, iTween.Hash("scale",new Vector3(1f,1f,0),"time",0.3f,"delay",0.5f+i*0.03f));
				lock_img.SetActive(false);
			}
		}
	}

	//解錠演出
	public void unlockDemo(){
		//ラッパ鳴る
		soundController.GetComponent<SoundController>().playSE(trumpetSE);

		// Makes the icons and counter fully opaque before the zoom and the fade that starts 2 s
		// later.
		keyIocn.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		caupseleIcon.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		counterLabel.GetComponent<UIWidget>().color = new Color(1,1,1,1);

		//解錠カウンターをズームイン
		iTween.ScaleTo(counterLabel,iTween.Hash(
			"scale",new Vector3(1.5f,1.5f,1.0f),
			"time",1.5f
		));

		//解錠レベルカウンターをフェード
		iTween.ValueTo(gameObject,iTween.Hash(
			"from",1.0f,
			"to",0.0f,
			"time",1.5f,
			"delay",2.0f,
			"onupdate","lockNumberFade",
			"easetype",iTween.EaseType.linear
		));

		//標本に載っている鍵マーク探す
		int i=0;
		// i counts only key holder children, so it is the slot index used for lockPic, the stagger
		// delay and the choice of fade callback.
		for(int childCount = 0; childCount  < this.transform.childCount; childCount ++){
			// Instantiate names clones after the prefab with "(Clone)" appended, so this match
			// depends on the prefab being named KeyHolder.
			GameObject obj = this.transform.GetChild(childCount).gameObject;
			//標本ケースのステージの航で、標本ケースから「キーホルダー」を探す
			if(obj.name == "KeyHolder(Clone)"){
				//キーホルダーから鍵マークを探す
				GameObject lock_obj = obj.transform.FindChild("chainBase/KeyHolderBack/lock").gameObject;
				// Every holder's lock is stored, locked or not, keeping lockPic indices equal to
				// slot indices.
				lockPic[i] = lock_obj;

				//鍵マークがついてるキーホルダーを探す
				if(lock_obj.activeSelf == true){
					//鍵を拡大しながらフェードで消す演出
					Invoke("playUnlockSE",1.5f+ 0.1f * i);

					//鍵が貼ってあるキーホルダー全てに順番に演出する。
					//演出
					//ズームで飛ばす感じ
					iTween.ScaleTo(lock_obj, iTween.Hash(
						"scale",new Vector3(3.0f,3.0f,1.0f),
						"time",0.3f,
						"delay",1.5f+0.1f*i
					));

					//ゆっくり消すと演出らしく見える
					switch(i){
					// iTween's onupdate callback receives only the tweened value, so each slot has
					// its own named method bound to its lockPic entry; each delay equals the scale
					// delay 1.5 + 0.1 × i.
					case 0:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",1.5f,
							"onupdate","lockFade1",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 1:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",1.6f,
							"onupdate","lockFade2",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 2:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",1.7f,
							"onupdate","lockFade3",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 3:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",1.8f,
							"onupdate","lockFade4",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 4:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",1.9f,
							"onupdate","lockFade5",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 5:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.0f,
							"onupdate","lockFade6",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 6:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.1f,
							"onupdate","lockFade7",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 7:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.2f,
							"onupdate","lockFade8",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 8:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.3f,
							"onupdate","lockFade9",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 9:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.4f,
							"onupdate","lockFade10",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 10:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.5f,
							"onupdate","lockFade11",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 11:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.6f,
							"onupdate","lockFade12",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 12:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.7f,
							"onupdate","lockFade13",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 13:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.8f,
							"onupdate","lockFade14",
							"easetype",iTween.EaseType.linear
						));
						break;
					case 14:
						iTween.ValueTo(gameObject,iTween.Hash(
							"from",1.0f,
							"to",0.0f,
							"time",0.3f,
							"delay",2.9f,
							"onupdate","lockFade15",
							"easetype",iTween.EaseType.linear
						));
						break;
					}
				}

				//キーホルダー標本全体から見た、何番目のキーホルダーかをカウントする
				i++;
			}
		}
	}

	/// <summary>
	/// Called through Invoke once per locked slot, so the sound repeats in step with each lock's
	/// zoom.
	/// </summary>
	private void playUnlockSE(){
		soundController.GetComponent<SoundController>().playSE(unlockSE);
	}

	/// <summary>
	/// Update callback for the 2 s-delayed fade, applying the tweened value from 1 to 0 as alpha on
	/// the key icon, capsule icon and counter.
	/// </summary>
	private void lockNumberFade(float val){
		keyIocn.GetComponent<UIWidget>().color = new Color(1,1,1,val);
		caupseleIcon.GetComponent<UIWidget>().color = new Color(1,1,1,val);
		counterLabel.GetComponent<UIWidget>().color = new Color(1,1,1,val);
	}
	/// <summary>
	/// Fades slot 0's lock from alpha 1 to 0 in grey, and spawns the unlock particles when the
	/// callback receives exactly 1, the tween's starting value.
	/// </summary>
	private void lockFade1(float val){
		lockPic[0].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[0]);
		}
	}
	/// <summary>
	/// Same as lockFade1 for slot 1, and each following method moves on one slot up to slot 14.
	/// </summary>
	private void lockFade2(float val){
		lockPic[1].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[1]);
		}
	}
	private void lockFade3(float val){
		lockPic[2].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[2]);
		}
	}
	private void lockFade4(float val){
		lockPic[3].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[3]);
		}
	}
	private void lockFade5(float val){
		lockPic[4].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[4]);
		}
	}
	private void lockFade6(float val){
		lockPic[5].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[5]);
		}
	}
	private void lockFade7(float val){
		lockPic[6].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[6]);
		}
	}
	private void lockFade8(float val){
		lockPic[7].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[7]);
		}
	}
	private void lockFade9(float val){
		lockPic[8].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[8]);
		}
	}
	private void lockFade10(float val){
		lockPic[9].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[9]);
		}
	}
	private void lockFade11(float val){
		lockPic[10].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[10]);
		}
	}
	private void lockFade12(float val){
		lockPic[11].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[11]);
		}
	}
	private void lockFade13(float val){
		lockPic[12].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[12]);
		}
	}
	private void lockFade14(float val){
		lockPic[13].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[13]);
		}
	}
	private void lockFade15(float val){
		lockPic[14].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1){
			showUnlockEffect(lockPic[14]);
		}
	}

	//演出を出す
	private void showUnlockEffect(GameObject obj){
		// The particle copy is placed at the lock's world position, not parented, so it stays put
		// when the page is rebuilt.
		GameObject newEffect = Instantiate(unlockParticle);
		newEffect.transform.position = new Vector3(
			obj.transform.position.x,
			obj.transform.position.y,
			obj.transform.position.z
		);
		newEffect.SetActive(true);

		//エフェクト再生
		for(int childCount = 0; childCount < newEffect.transform.childCount; childCount++){
			GameObject c = newEffect.transform.GetChild(childCount).gameObject;

			c.SetActive(true);

			//パーティクルのソーティングを制御する
			ParticleSystem ps = c.GetComponent<ParticleSystem>();
			// Putting every child system and the root system on the "GUI" sorting layer draws the
			// particles in the same layer as the collection window.
			ps.GetComponent<Renderer>().sortingLayerName = "GUI";
		}

		//パーティクルのソーティングを制御する
		ParticleSystem emitparts = newEffect.GetComponent<ParticleSystem>();
		emitparts.GetComponent<Renderer>().sortingLayerName = "GUI";

		//ループ演出について、自動解除は無理らしい
		if (emitparts != null && emitparts.loop) {
			// These two components are added only when the root system loops.
			emitparts.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			emitparts.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}

	}

	//キーホルダーを削除する
	public void destroyKeyHolders(){
		// Destroy is deferred to the end of the frame, so the child count and indices do not
		// change while this loop runs.
		for(int childCount = 0; childCount  < this.transform.childCount; childCount ++){
			GameObject obj = this.transform.GetChild(childCount).gameObject;
			if(obj.name == "KeyHolder(Clone)"){
				Object.DestroyObject(obj);
			}
		}
	}

	//ナビ画像を描画する
	public void setNavButtons(){

		//まずはそれぞれのナビボタンをオフにセットする
		LButton.SetActive(false);
		RButton.SetActive(false);

		//Lナビの描画判断する
		//アイテム数を一ページ数で割り、端数があれば1ページ足す
		int maxPage = (gameController.GetComponent<GameControllerScript>().itemDataInSeries.GetUpperBound(0)+1)/15;
		int amari;
		if((gameController.GetComponent<GameControllerScript>().itemDataInSeries.GetUpperBound(0)+1)%15!=0){
			amari = 1;
		}else{
			amari = 0;
		}
		int val = maxPage + amari;

		// L shows on every page but the first, and R on every page before the last; prevPage and
		// nextPage do no bounds check, so these buttons are what keep page in range.
		if(page+1 >1){
			LButton.SetActive(true);
		}
		if(page+1 < val){
			RButton.SetActive(true);
		}



		//ページ数を算出
		pageLabel.GetComponent<UILabel>().text = (page + 1).ToString();
	}

	//移動処理実行中はボタンを半透明化して、押せなくする
	public void hideButtons(){
		// Disabling rather than deactivating leaves the buttons visible but unpressable until
		// createCollectScreen enables them again.
		LButton.GetComponent<UIButton>().isEnabled = false;
		RButton.GetComponent<UIButton>().isEnabled = false;
		GButton.GetComponent<UIButton>().isEnabled = false;
	}

	public void setPage(int val){
		// Only stores the index, so createCollectScreen must be called afterwards for the page to
		// be drawn.
		page = val;
	}

	//Lボタン押したときの標本ページ処理
	public void prevPage(){
		//ページを動かす
		page--;

		//キーホルダー削除する
		destroyKeyHolders();
		//キーホルダをつける -> navボタンを描画
		createCollectScreen();
	}
	//Rボタン押したときの標本ページ処理
	public void nextPage(){
		//ページを動かす
		page++;

		//キーホルダー削除する
		destroyKeyHolders();
		//キーホルダをつける -> navボタンを描画
		createCollectScreen();
	}
}
