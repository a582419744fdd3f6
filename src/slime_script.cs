using UnityEngine;

/// <summary>
/// Holds what a spawned slime needs to report its own death.
/// </summary>
public class slime_script : MonoBehaviour {

    public GameObject slime_manager;
    public GameObject slime_movebox;
    public int slime_cc;
    
	// Use this for initialization
	void Start(){ 
	}
	
	// Update is called once per frame
	void Update(){ 
	}

    /// <summary>
    /// Called at the end of the death animation: pay out first, then hide the point so it never
    /// respawns, then remove the slime.
    /// </summary>
    void death_this_slime(){
        slime_manager.SendMessage("slime_tap_it",slime_cc);
        slime_movebox.gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
