using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Fades a full-screen image out over the interval, then loads the scene. Created on first use
/// where the scene has none, and kept across scene loads.
/// </summary>
public class FadeManager : MonoBehaviour {

	static FadeManager instance;
	Image fade_image;

	public static FadeManager Instance {
		get {
			if(instance == null){
				GameObject go = new GameObject("FadeManager");
				instance = go.AddComponent<FadeManager>();
				DontDestroyOnLoad(go);
				instance.fade_image = new GameObject("FadeImage").AddComponent<Image>();
				instance.fade_image.transform.SetParent(go.transform, false);
				instance.fade_image.enabled = false;
			}
			return instance;
		}
	}

	public void LoadLevel(string scene, float interval){
		StartCoroutine(fade_out_load(scene, interval));
	}

	/// <summary>
	/// fillAmount stands for the image's opacity, from clear to black.
	/// </summary>
	IEnumerator fade_out_load(string scene, float interval){
		fade_image.enabled = true;
		float time = 0;
		while(time < interval){
			fade_image.fillAmount = time / interval;
			yield return null;
			time += Time.deltaTime;
		}
		fade_image.fillAmount = 1f;
		SceneManager.LoadScene(scene);
		fade_image.enabled = false;
	}
}
