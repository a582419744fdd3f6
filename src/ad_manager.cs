using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the banner ad, and a second banner placement in the way-back panel from stage 17.
/// </summary>
public class ad_manager : MonoBehaviour {

	/// <summary>
	/// True while the way-back panel's ad takes the banner's place.
	/// </summary>
	bool banner2_now;

	void Start () {
	}

	void Update () {
	}

	void banner_change(){
		Advertisement.Banner.Show("banner");
	}

	void pop_return_ad(){
		banner2_now = true;
		Advertisement.Banner.Show("banner2");
	}

	/// <summary>
	/// Closes the way-back panel's ad only: the banner comes back in its place.
	/// </summary>
	void close_banner2(){
		if(banner2_now){
			banner2_now = false;
			banner_change();
		}
	}
}
