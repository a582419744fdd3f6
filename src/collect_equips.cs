using UnityEngine;
using UnityEngine.UI;

public class collect_equips : MonoBehaviour {
	
	[SerializeField]
	private Button button;

	public GameObject equip_manager = null;
	
	// Use this for initialization
	void Start () {

		// The object name must be an integer string; int.Parse throws otherwise and the listener
		// never attaches.
		int title = int.Parse(name);  

		button.onClick.AddListener(() => {
			equip_manager.SendMessage("detail_panel_open", title);

        });

		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
