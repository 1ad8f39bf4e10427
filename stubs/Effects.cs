// Stand-ins for the GIF player plug-in (UniGifTexture, a renderer: it records the GIF's path and
// whether it plays) and the two effect helpers of the particle pack (CFX3_AutoStopLoopedEffect
// stops a looped effect after its duration; CFX_AutoDestructShuriken destroys the effect object
// once its particles are done).
using System.Collections;
using UnityEngine;

public class UniGifTexture : MonoBehaviour
{
	public string path;
	public bool isPlaying;

	public void Stop() { isPlaying = false; }
	public void Resume() { isPlaying = true; }

	public IEnumerator SetGifFromUrlCoroutine(string url, bool autoPlay)
	{
		path = url;
		isPlaying = autoPlay;
		yield break;
	}
}

public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;

	void Update()
	{
		effectDuration -= Time.deltaTime;
		if (effectDuration > 0) return;
		GetComponent<ParticleSystem>().Stop();
		foreach (Transform child in transform) child.GetComponent<ParticleSystem>()?.Stop();
	}
}

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	void Update()
	{
		if (!GetComponent<ParticleSystem>().IsAlive()) Destroy(gameObject);
	}
}
