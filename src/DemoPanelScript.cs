/*
 * Shows a numbered demo GIF over a dimmed backdrop, fading both in and out with iTween value
 * tweens on this object. StartDemoGif stops the current GIF, loads the new one and queues both
 * fade-ins. The GIF resumes playing only when its delayed fade-in completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DemoPanelScript : MonoBehaviour {
	public GameObject demoGif;
	public GameObject demoBack;

	private int demoNo;


	void Start () {
	}
	
	void Update () {
	}
	
	
	// Public Methods

	public void StartDemoGif(int no) {
		demoGif.GetComponent<UniGifTexture>().Stop();
		demoNo = no;
		StartCoroutine(ViewGifCoroutine());
		GifFadeIn();
		BackFadeIn();
	}

	public void EndDemoGif() {
		// Stopping tweens first cancels any pending fade-in, so its StartAnim callback cannot
		// resume the GIF after closing.
		iTween.Stop(gameObject);
		GifFadeOut();
		BackFadeOut();
	}

	public void GifFadeIn() {
		// Playback starts only after the 3-second delay plus the 1-second fade.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "delay", 3f, "onupdate", "GifFade", "oncomplete", "StartAnim", "easetype", iTween.EaseType.linear));
	}

	public void GifFadeOut() {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "onupdate", "GifFade", "easetype", iTween.EaseType.linear));
	}

	void GifFade(float val) {
		demoGif.GetComponent<SpriteRenderer>().color= new Color(0.5f, 0.5f, 0.5f, val);
	}

	public void BackFadeIn() {
		// The backdrop peaks at half opacity, so BackFadeOut starts from 0.5.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 0.5f, "time", 3f, "onupdate", "BackFade", "easetype", iTween.EaseType.linear));
	}

	public void BackFadeOut() {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0f, "time", 1f, "onupdate", "BackFade", "easetype", iTween.EaseType.linear));
	}
	
	void BackFade(float val) {
		demoBack.GetComponent<SpriteRenderer>().color= new Color(0.5f, 0.5f, 0.5f, val);
	}

	private void StartAnim() {
		demoGif.GetComponent<UniGifTexture>().Resume();
	}

	IEnumerator ViewGifCoroutine() {
		// demoNo is zero-based: for example, 0 loads "DemoGif/demo_01.gif" through the D2 padding.
		yield return StartCoroutine(demoGif.GetComponent<UniGifTexture>().SetGifFromUrlCoroutine("DemoGif/demo_"+(demoNo+1).ToString("D2")+".gif", true));
	}
}
