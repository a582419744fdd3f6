using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Reads the equipment table (rest_equips: 0 image key, 1 name, 2 type 1 to 8, 3 effect text, 4
/// to 8 ATK, DF, SPD, HP, SP) and shows the equipment box and a piece's details.
/// </summary>
public class equip_manager : MonoBehaviour {

	public GameObject adventure_manager;
	public GameObject rest_manager;
	public GameObject data_manager;
	[SerializeField] GameObject equip_panel;
	[SerializeField] GameObject equip_content;
	[SerializeField] RectTransform equip_pref;
	[SerializeField] GameObject equip_detail_panel;
	[SerializeField] Text equip_detail_name;
	[SerializeField] Text equip_detail_type;
	[SerializeField] Text equip_detail_bls;
	[SerializeField] Text equip_detail_body;
	[SerializeField] Text equip_detail_status;
	[SerializeField] Image equip_detail_img;

	List<List<string>> equip_dates = new List<List<string>>();
	string[] bls_arr = {"[ノーマル]","[祝福]","[呪い]"};
	string[] equip_type = {"装備種類", "武器：剣", "武器：短剣", "武器：槍", "武器：杖","武器：拳", "防具：軽鎧", "防具：重鎧","アクセサリー"};

	void Start () {
	}

	void Update () {
	}

	void first_equip_data(){
		equip_dates = global::data_manager.read_table("rest_equips");
	}

	void get_equip_send_text(int id){
		adventure_manager.SendMessage("get_equip_receive", equip_dates[id]);
	}

	void get_equip_send_rest(int id){
		rest_manager.SendMessage("return_rest_equip_date", equip_dates[id]);
	}

	/// <summary>
	/// One button for each entry of the box, named by its index in the box.
	/// </summary>
	void put_equips(){
		SoundManager.Instance.PlaySE(0);
		equip_panel.SetActive(true);
		equip_detail_panel.SetActive(false);
		foreach(GameObject old_equip in GameObject.FindGameObjectsWithTag("equip")){
			Destroy(old_equip);
		}
		int box_num = 0;
		foreach(int[] have_equip in game_manager.have_equip_box){
			RectTransform equip = Instantiate(equip_pref);
			equip.name = box_num.ToString();
			equip.SetParent(equip_content.transform, false);
			equip.GetComponentInChildren<Text>().text = equip_dates[have_equip[0]][1];
			equip.transform.Find("Itemimg").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("equips/" + equip_dates[have_equip[0]][0]);
			box_num++;
		}
	}

	/// <summary>
	/// name is the entry's index in the box; a blessed piece's stats are ×1.2, a cursed one's ×0.8.
	/// </summary>
	void check_equip(string name){
		SoundManager.Instance.PlaySE(0);
		int[] have_equip = game_manager.have_equip_box[int.Parse(name)];
		float bairitsu = 1.0f;
		if(have_equip[1] == 1){
			bairitsu = 1.2f;
		}else if(have_equip[1] == 2){
			bairitsu = 0.8f;
		}
		show_detail(equip_dates[have_equip[0]], bairitsu);
		equip_detail_bls.text = bls_arr[have_equip[1]];
		GameObject discard = equip_detail_panel.transform.Find("Discard").gameObject;
		discard.SetActive(true);
		Button discard_button = discard.GetComponent<Button>();
		discard_button.onClick.RemoveAllListeners();
		discard_button.onClick.AddListener(() => { SendMessage("discard_equip", name); });
	}

	/// <summary>
	/// The box's detail offers discarding the piece: it leaves the box, which then makes room for
	/// the next piece found.
	/// </summary>
	void discard_equip(string name){
		game_manager.have_equip_box.RemoveAt(int.Parse(name));
		put_equips();
		data_manager.SendMessage("data_save");
	}

	void detail_panel_open(int id){
		SoundManager.Instance.PlaySE(0);
		show_detail(equip_dates[id], 1.0f);
		equip_detail_bls.text = string.Empty;
		equip_detail_panel.transform.Find("Discard").gameObject.SetActive(false);
	}

	void show_detail(List<string> eq, float bairitsu){
		equip_detail_panel.SetActive(true);
		equip_detail_name.text = eq[1];
		equip_detail_type.text = equip_type[int.Parse(eq[2])];
		equip_detail_body.text = eq[3];
		equip_detail_img.sprite = Resources.Load<Sprite>("equips/" + eq[0]);
		string[] status_names = {"ATK","DF","SPD","HP","SP"};
		string status = string.Empty;
		for(int i = 0; i < status_names.Length; i++){
			if(eq[i + 4] != "0"){
				if(status != string.Empty){
					status += "/ ";
				}
				status += status_names[i] + ((int)(float.Parse(eq[i + 4]) * bairitsu)).ToString();
			}
		}
		equip_detail_status.text = status;
	}

	void close_equip_panel(){
		SoundManager.Instance.PlaySE(0);
		close_equip_panel_non_sound();
	}

	void close_equip_panel_non_sound(){
		equip_panel.SetActive(false);
		equip_detail_panel.SetActive(false);
	}
}
