using UnityEngine;

/// <summary>
/// Fades a background character sprite in or out over three seconds with iTween, and charFade
/// applies each tweened alpha. RGB is fixed at 0.5 grey, so any other tint on the renderer is
/// replaced.
/// </summary>
public class BackCharFader : MonoBehaviour
{
    private float alpha;

    // Use this for initialization
    void Start ()
    {
	
	}

    // Update is called once per frame
    void Update ()
    {
	    
	}

    //背景キャラクターフェードイン
    public void fadeIn()
    {
        // The current alpha is saved as the fade-in target before it is zeroed, so calling fadeIn
        // on an already transparent sprite gives a target of 0 and the sprite stays invisible.
        this.alpha = this.GetComponent<SpriteRenderer>().color.a;
        this.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0.0f,
            "to", this.alpha,
            "time", 3.0f,
            "onupdate", "charFade",
            "easetype", iTween.EaseType.linear
            ));
    }

    //背景キャラクターフェードアウト
    public void fadeOut()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", this.GetComponent<SpriteRenderer>().color.a,
            "to", 0.0f,
            "time", 3.0f,
            "onupdate", "charFade",
            "easetype", iTween.EaseType.linear
            ));
    }

    //フェード処理呼び出し
    private void charFade(float val)
    {
        this.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
    }
}
