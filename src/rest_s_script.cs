using UnityEngine;

/// <summary>
/// Panel that, once it has settled, plays its "out" animation on the next click; the animation is
/// expected to call close_this at its end.
/// </summary>
public class rest_s_script : MonoBehaviour {

    private bool staying;

	// Use this for initialization
	void Start () {	    
	}
	
	// Update is called once per frame
	void Update () {
	    if(staying && Input.GetMouseButtonDown(0)){
            gameObject.GetComponent<Animator>().SetTrigger("out");
        }
	}

    /// <summary>
    /// Meant as an animation event: taps are ignored until the panel reports it is in place.
    /// </summary>
    void now_stay(){
        staying=true;
    }

    void close_this(){
        staying=false;
        gameObject.SetActive(false);
    }
}
