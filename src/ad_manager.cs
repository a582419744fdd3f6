using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows and hides the banner ad, and an interstitial video on the way back from the dungeon.
/// </summary>
public class ad_manager : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

	void banner_change(){
		Advertisement.Banner.Show("banner");
	}

	void close_banner2(){
		Advertisement.Banner.Hide();
	}

	/// <summary>
	/// Nothing shows when no video is ready.
	/// </summary>
	void pop_return_ad(){
		if(Advertisement.isReady("video")){
			Advertisement.Show("video");
		}
	}
}
