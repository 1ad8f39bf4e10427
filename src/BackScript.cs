/*
 * Picks the background sprite and its character set from GameControllerScript.numOfGetPage, and
 * spawns wandering background characters. SetStartBack must run once first. Later, changeBackImage
 * fades the brightness from 0.9 to 0, and setBackImageFade swaps the sprite and character set,
 * then fades back up. backNo is the index shown now and indexes both backImage and backCharSet, so
 * each needs at least four entries. createBackCharMove reschedules itself with Invoke, so one call
 * keeps it running.
 */
using UnityEngine;

public class BackScript : MonoBehaviour
{
    public Sprite[] backImage;
    public GameObject[] backCharMovePrefab;
    /// <summary>
    /// Travel time for each entry of backCharMovePrefab, read with the same random charNo, so both
    /// arrays must be the same length.
    /// </summary>
    public float[] backMoveTime;
    public GameObject[] backCharSet;
    public GameObject mainCamera;
    public GameObject gameController;
    private GameObject soundController;

    private int backNo;
    private GameObject currentBackChar;

    // Use this for initialization
    void Start()
    {
        this.soundController = GameObject.Find("SoundController");
    }

    // Update is called once per frame
    void Update()
    {

    }

    //始めの背景をセット
    public void SetStartBack()
    {
        setBackImage();
        setBackChar();
        createBackCharMove();
    }

    //移動する背景キャラクター生成処理
    public void createBackCharMove()
    {
        // Characters spawn only while the camera event is ZOOMUP; otherwise the check repeats
        // every 10 seconds.
        if(mainCamera.GetComponent<MainCameraScript>().eventName == MainCameraScript.EVENT_NAME.ZOOMUP) {
            int charNo = Random.Range(0, this.backCharMovePrefab.GetUpperBound(0) + 1);
            GameObject backChar = Instantiate(this.backCharMovePrefab[charNo]);
            float xPos = 1.0f;
            // Random.Range(0, 100) returns 0 to 99, so values 51 to 99, 49 cases in 100, mirror
            // the character.
            if (Random.Range(0, 100) > 50)
            {
                xPos *= -1;
                backChar.GetComponent<SpriteRenderer>().flipX = true;
            }
            // Negating the prefab's x lets the character start on either side, and the tween below
            // moves it to the opposite x.
            backChar.transform.localPosition = new Vector3(backChar.transform.localPosition.x * xPos, backChar.transform.localPosition.y, 1.0f);
            backChar.SetActive(true);
            iTween.MoveTo(backChar, iTween.Hash(
                    "position", new Vector3(backChar.transform.localPosition.x * -1, backChar.transform.localPosition.y, 1.0f),
                    "time", this.backMoveTime[charNo],
                    "easetype", iTween.EaseType.linear
                    ));

            // Destroyed one second after its move ends, so every spawned character is cleaned up.
            Destroy(backChar, this.backMoveTime[charNo] + 1);

            // The next spawn comes one to two travel times later; a 4-second character schedules
            // the next call 4 to 8 seconds out.
            Invoke("createBackCharMove", this.backMoveTime[charNo] * 1 + Random.Range(0, this.backMoveTime[charNo]));
        }
        else {
            Invoke("createBackCharMove", 10);
        }
    }

    #region 背景イメージ処理
    //フェードアウト->フェードイン呼び出し
    public void changeBackImage()
    {
        int newBackNo = this.getBackNo();
        // No fade runs unless the page count has crossed a threshold since the last change.
        if (this.backNo != newBackNo)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", 0.9f,
                "to", 0.0f,
                "time", 3.0f,
                "onupdate", "backFade",
                "oncomplete", "setBackImageFade",
                "easetype", iTween.EaseType.linear
                ));

            backCharSet[this.backNo].GetComponent<backCharManager>().fadeOutChars();
        }
    }

    //フェードインでの背景呼び出し処理
    private void setBackImageFade()
    {
        // backNo still holds the old index here, so the old set is hidden before backNo is
        // updated.
        backCharSet[this.backNo].SetActive(false);

        // Recomputed instead of reused, so a page count that changed during the 3-second fade is
        // taken into account.
        this.backNo = this.getBackNo();
        this.GetComponent<SpriteRenderer>().sprite = this.backImage[this.backNo];

        iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", 0.0f,
                "to", 0.9f,
                "time", 3.0f,
                "onupdate", "backFade",
                "easetype", iTween.EaseType.linear
                ));

        backCharSet[this.backNo].SetActive(true);
        backCharSet[this.backNo].GetComponent<backCharManager>().fadeInChars();
    }

    //背景イメージセット(起動時のみ使用)
    private void setBackImage()
    {
        this.backNo = this.getBackNo();
        this.GetComponent<SpriteRenderer>().sprite = this.backImage[this.backNo];
    }

    //背景キャラクターセット(起動時のみ使用)
    private void setBackChar()
    {
        for (int i = 0; i < this.backCharSet.GetUpperBound(0) + 1; i++)
        {
            backCharSet[i].SetActive(false);
        }

        this.backNo = this.getBackNo();
        backCharSet[this.backNo].SetActive(true);
    }

    //フェードイン・アウト実処理
    private void backFade(float val)
    {
        // Brightness goes to RGB while alpha stays 1, so the fade darkens the sprite rather than
        // making it transparent.
        this.GetComponent<SpriteRenderer>().color = new Color(val, val, val, 1.0f);
    }

    //背景番号の取得
    private int getBackNo()
    {
        int backNo = 0;
        // Thresholds are exclusive: 51 pages gives 0, 52 gives 1, 88 gives 2 and 121 gives 3.
        if (this.gameController.GetComponent<GameControllerScript>().numOfGetPage > 120)
        {
            backNo = 3;
        }
        else if (this.gameController.GetComponent<GameControllerScript>().numOfGetPage > 87)
        {
            backNo = 2;
        }
        else if (this.gameController.GetComponent<GameControllerScript>().numOfGetPage > 51)
        {
            backNo = 1;
        }
        return backNo;
    }

    #endregion
}
