using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the game's state as statics, read and written by every manager; data_manager saves and
/// loads them. Initial values are a new game's. 999 marks an empty slot or none.
/// </summary>
public class game_manager : MonoBehaviour {

	/// <summary>
	/// [0] stage, [1] stamina, [2] its maximum, [3] storage limit per item, [4] the accepted main
	/// quest or 999, [5] the friend quest or 999.
	/// </summary>
	public static int[] game_state = {0,30,30,50,999,999};
	public static int golds = 300;
	/// <summary>
	/// Indexed by food id as rest_foods' rows: 0 to 67 dishes, 68 on materials.
	/// </summary>
	public static int[] have_foods = new int[100];
	/// <summary>
	/// 1 once dish 0 to 67 is developed.
	/// </summary>
	public static int[] can_recipe = new int[68];
	/// <summary>
	/// 1 while a recipe is sealed; cut apple (24) is sealed in a new game.
	/// </summary>
	public static int[] seald_recipe = seald_start();
	public static int[] collect_mat = new int[100-68];
	public static int[] collect_eq = new int[20];
	/// <summary>
	/// Level and exp of each technique: seasoning, steam, grill, simmer.
	/// </summary>
	public static int[] cook_lv = {1,1,1,1};
	public static int[] cook_exp = {0,0,0,0};
	public static int bonus_day;

	/// <summary>
	/// The two party slots, companion ids 0 to 7 or 999.
	/// </summary>
	public static int[] members = {999,999};
	public static string[] member_names = {"ガルド","リーナ","サラ","ボルト","エマ","ルル","ダン","ミリン","バーネット"};
	/// <summary>
	/// Companions that can be hired: entry n is n once companion n has joined the town, else 999.
	/// </summary>
	public static int[] member_slect = {0,999,999,999,999,999,999,999,999};

	/// <summary>
	/// Stat rows: [1] level, [3] HP now, [4] HP, [5] ATK, [6] DF, [7] SPD, [8] SP, [9] base HP,
	/// [10] ATK, [11] DF, [12] SPD, [13] SP, [14]/[15] skill ids, [16]/[18]/[20]
	/// weapon/armour/accessory ids, [24]/[25] aptitude equipment types, [26] friendship.
	/// </summary>
	public static int[] buddy0 = {0,1,0,120,120,14,8,6,20,120,14,8,6,20,1,2,1,0,6,0,999,0,0,0,1,6,0};
	public static int[] buddy1 = {1,1,0,90,90,10,6,9,40,90,10,6,9,40,3,4,4,0,6,0,999,0,0,0,4,2,0};
	public static int[] buddy2 = {2,3,0,100,100,12,7,10,30,100,12,7,10,30,5,6,2,0,6,0,999,0,0,0,2,6,0};
	public static int[] buddy3 = {3,5,0,160,160,18,12,5,20,160,18,12,5,20,7,8,3,0,7,0,999,0,0,0,3,7,0};
	public static int[] buddy4 = {4,7,0,130,130,16,10,11,50,130,16,10,11,50,9,10,4,0,6,0,12,0,0,0,4,6,0};
	public static int[] buddy5 = {5,9,0,140,140,20,11,14,60,140,20,11,14,60,11,12,2,0,6,0,12,0,0,0,2,5,0};
	public static int[] buddy6 = {6,11,0,200,200,24,16,8,30,200,24,16,8,30,13,14,5,0,7,0,13,0,0,0,5,7,0};
	public static int[] buddy7 = {7,1,0,80,80,9,5,12,50,80,9,5,12,50,15,16,2,0,6,0,999,0,0,0,2,4,0};
	public static int[] player = {8,1,0,150,150,15,10,8,30,150,15,10,8,30,0,17,1,0,6,0,999,0,0,0,1,6,0};
	/// <summary>
	/// Index 8 is the player; the entries are the arrays above, not copies.
	/// </summary>
	public static int[][] buddys = {buddy0,buddy1,buddy2,buddy3,buddy4,buddy5,buddy6,buddy7,player};

	/// <summary>
	/// Found equipment, {equip id, blessing 0 normal, 1 blessed, 2 cursed}.
	/// </summary>
	public static List<int[]> have_equip_box = new List<int[]>();
	public static int getitem_id;
	public static int now_depth = 1;
	/// <summary>
	/// [1] the boss key of the main quest's floor, [2] 1 once its boss is beaten, [4] the
	/// companion request's boss, [5] 1 once it is beaten.
	/// </summary>
	public static int[] quest_counter = {0,0,0,0,0,0};
	/// <summary>
	/// Floors that can be visited: entry n is floor n+1 once open, else 0.
	/// </summary>
	public static int[] can_stratum = {1,0,0,0,0};
	public static int rest_size = 1;

	/// <summary>
	/// Each hired maid's dish sets, {recipe id, servings left, recipe rank}, parallel to
	/// workers_rank and workers_personality.
	/// </summary>
	public static List<List<int[]>> workers = new List<List<int[]>>();
	public static int[] workers_rank = {999,999,999};
	public static int[] workers_personality = {999,999,999};
	public static DateTime custmer_datetime = DateTime.Now;
	public static int custmer_satisfaction;
	public static int reputation;
	public static int now_srv_point;
	public static int[] survey_ad = new int[10];
	public static int allcoming;

	public static int where_use_food;
	public static bool sound_mute;
	public static int setteing_speed;
	public static bool master_mode;
	/// <summary>
	/// When stamina last recovered; saved so the time away counts at the next start.
	/// </summary>
	public static DateTime stamina_datetime = DateTime.Now;

	// Flags that live for one scene.
	public static bool now_event;
	public static bool tap_delay;
	public static bool story_now;
	public static bool friend_story_now;
	public static bool recipe_battle_now;

	/// <summary>
	/// True while a dungeon visit runs; each stamina point recovered then shows on its stamina line.
	/// </summary>
	public bool adventure_now;
	public GameObject dungeon_manager;

	/// <summary>
	/// Seconds for one point of stamina; halved while resting at the dungeon's tent.
	/// </summary>
	public const float stamina_interval = 60f;
	bool str_time_double;
	float timeElapsed;

	static int[] seald_start(){
		int[] seald = new int[100];
		seald[24] = 1;
		return seald;
	}

	void Start () {
		timeElapsed = Time.time;
	}

	void Update () {
		float interval = stamina_interval;
		if(str_time_double){
			interval = stamina_interval / 2f;
		}
		if(Time.time - timeElapsed >= interval){
			timeElapsed = Time.time;
			stamina_up(1);
			stamina_datetime = DateTime.Now;
			if(adventure_now){
				dungeon_manager.SendMessage("stamina_update");
			}
		}
	}

	void stamina_up(int up){
		game_state[1] += up;
		if(game_state[1] >= game_state[2]){
			game_state[1] = game_state[2];
		}
	}

	void change_str_time(){
		str_time_double = !str_time_double;
	}

	/// <summary>
	/// Adds the stamina recovered since it was last counted, then restarts the clock.
	/// </summary>
	void first_date_get(){
		double passed = (DateTime.Now - stamina_datetime).TotalSeconds;
		if(passed > 0 && game_state[1] < game_state[2]){
			stamina_up((int)(passed / stamina_interval));
		}
		stamina_datetime = DateTime.Now;
		timeElapsed = Time.time;
	}
}
