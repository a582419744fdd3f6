using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Depth-choice button; sends its own object name as the chosen depth.
/// </summary>
public class stratum_script : MonoBehaviour {

    [SerializeField]
    private Button button;

	// Use this for initialization
	void Start () {
        // Looked up once at start; an object named "RestManager" must exist.
        var rest_manager=GameObject.Find("RestManager");
        button.onClick.AddListener (()=> {
            rest_manager.SendMessage("update_now_depth_choice",this.name);
        });
	}
	
	// Update is called once per frame
	void Update () {
	}
}
