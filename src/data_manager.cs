using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Saves the player's progress, the statics of game_manager that a later run must find again, to
/// a file under Application.persistentDataPath, and loads it back.
/// </summary>
public class data_manager : MonoBehaviour {

	/// <summary>
	/// True once this run has loaded the save (or found none).
	/// </summary>
	static bool loaded;

	public class save_date {
		public int[] game_state;
		public int golds;
		public int[] have_foods;
		public int[] can_recipe;
		public int[] seald_recipe;
		public int[] collect_mat;
		public int[] collect_eq;
		public int[] cook_lv;
		public int[] cook_exp;
		public int bonus_day;
		public int[] members;
		public int[] member_slect;
		public int[][] buddys;
		public List<int[]> have_equip_box;
		public int now_depth;
		public int[] quest_counter;
		public int[] can_stratum;
		public int rest_size;
		public List<List<int[]>> workers;
		public int[] workers_rank;
		public int[] workers_personality;
		public DateTime custmer_datetime;
		public int reputation;
		public int now_srv_point;
		public int[] survey_ad;
		public int allcoming;
		public bool sound_mute;
		public int setteing_speed;
		public DateTime stamina_datetime;
	}

	/// <summary>
	/// A table of src/Resources, a list of comma-split rows, read as the other managers read theirs.
	/// </summary>
	public static List<List<string>> read_table(string name){
		List<List<string>> table = new List<List<string>>();
		TextAsset csv = Resources.Load(name) as TextAsset;
		if(csv != null){
			string csv_text = csv.text.Replace("\r\n", "\r").Replace("\n", "\r");
			csv_text = csv_text.Trim('\r');
			foreach(string line in csv_text.Split('\r')){
				table.Add(new List<string>(line.Split(',')));
			}
		}
		return table;
	}

	static string save_path(){
		return Path.Combine(Application.persistentDataPath, "save_date.xml");
	}

	void Start () {
	}

	void Update () {
	}

	void data_save(){
		save_date date = new save_date();
		date.game_state = game_manager.game_state;
		date.golds = game_manager.golds;
		date.have_foods = game_manager.have_foods;
		date.can_recipe = game_manager.can_recipe;
		date.seald_recipe = game_manager.seald_recipe;
		date.collect_mat = game_manager.collect_mat;
		date.collect_eq = game_manager.collect_eq;
		date.cook_lv = game_manager.cook_lv;
		date.cook_exp = game_manager.cook_exp;
		date.bonus_day = game_manager.bonus_day;
		date.members = game_manager.members;
		date.member_slect = game_manager.member_slect;
		date.buddys = game_manager.buddys;
		date.have_equip_box = game_manager.have_equip_box;
		date.now_depth = game_manager.now_depth;
		date.quest_counter = game_manager.quest_counter;
		date.can_stratum = game_manager.can_stratum;
		date.rest_size = game_manager.rest_size;
		date.workers = game_manager.workers;
		date.workers_rank = game_manager.workers_rank;
		date.workers_personality = game_manager.workers_personality;
		date.custmer_datetime = game_manager.custmer_datetime;
		date.reputation = game_manager.reputation;
		date.now_srv_point = game_manager.now_srv_point;
		date.survey_ad = game_manager.survey_ad;
		date.allcoming = game_manager.allcoming;
		date.sound_mute = game_manager.sound_mute;
		date.setteing_speed = game_manager.setteing_speed;
		date.stamina_datetime = game_manager.stamina_datetime;
		XmlSerializer serializer = new XmlSerializer(typeof(save_date));
		using(StreamWriter writer = new StreamWriter(save_path())){
			serializer.Serialize(writer, date);
		}
	}

	/// <summary>
	/// Loads the save into game_manager where there is one. The stat rows are copied into the
	/// arrays buddys already holds, so buddy0 … buddy7 and player stay the same arrays.
	/// </summary>
	static void data_load(){
		loaded = true;
		if(!File.Exists(save_path())){
			return;
		}
		save_date date;
		XmlSerializer serializer = new XmlSerializer(typeof(save_date));
		using(StreamReader reader = new StreamReader(save_path())){
			date = (save_date)serializer.Deserialize(reader);
		}
		game_manager.game_state = date.game_state;
		game_manager.golds = date.golds;
		game_manager.have_foods = date.have_foods;
		game_manager.can_recipe = date.can_recipe;
		game_manager.seald_recipe = date.seald_recipe;
		game_manager.collect_mat = date.collect_mat;
		game_manager.collect_eq = date.collect_eq;
		game_manager.cook_lv = date.cook_lv;
		game_manager.cook_exp = date.cook_exp;
		game_manager.bonus_day = date.bonus_day;
		game_manager.members = date.members;
		game_manager.member_slect = date.member_slect;
		for(int i = 0; i < game_manager.buddys.Length; i++){
			Array.Copy(date.buddys[i], game_manager.buddys[i], game_manager.buddys[i].Length);
		}
		game_manager.have_equip_box = date.have_equip_box;
		game_manager.now_depth = date.now_depth;
		game_manager.quest_counter = date.quest_counter;
		game_manager.can_stratum = date.can_stratum;
		game_manager.rest_size = date.rest_size;
		game_manager.workers = date.workers;
		game_manager.workers_rank = date.workers_rank;
		game_manager.workers_personality = date.workers_personality;
		game_manager.custmer_datetime = date.custmer_datetime;
		game_manager.reputation = date.reputation;
		game_manager.now_srv_point = date.now_srv_point;
		game_manager.survey_ad = date.survey_ad;
		game_manager.allcoming = date.allcoming;
		game_manager.sound_mute = date.sound_mute;
		game_manager.setteing_speed = date.setteing_speed;
		game_manager.stamina_datetime = date.stamina_datetime;
	}

	/// <summary>
	/// The game goes to the background or quits: it is saved, but only once this run has read the
	/// save, so a new game's state never overwrites a save it has not read.
	/// </summary>
	void OnApplicationPause(bool pause){
		if(pause && loaded){
			data_save();
		}
	}

	void OnApplicationQuit(){
		OnApplicationPause(true);
	}

	/// <summary>
	/// The settings' data clear, its confirmation's YES: the save and PlayerPrefs are deleted and
	/// the game ends, so the next start is a new game. The quit's save does not write it back.
	/// </summary>
	void data_clear(){
		File.Delete(save_path());
		PlayerPrefs.DeleteAll();
		loaded = false;
		Application.Quit();
	}

	/// <summary>
	/// The first scene's load: a player who has been to the dungeon once ("first_game", set by
	/// rest_manager) goes to the restaurant, a new one to the opening.
	/// </summary>
	void first_data_load(){
		data_load();
		if(PlayerPrefs.GetInt("first_game") == 1){
			FadeManager.Instance.LoadLevel("Restaurant", 1f);
		}else{
			FadeManager.Instance.LoadLevel("opening", 1f);
		}
	}

	/// <summary>
	/// A scene started without the first scene loads the save here.
	/// </summary>
	void save_data_set(){
		if(!loaded){
			data_load();
		}
	}
}
