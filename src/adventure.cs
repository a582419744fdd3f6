/*
 * Runs the dungeon exploration screen: Start loads the "rest_dungeon" CSV into dungeon_dates,
 * refills party HP/SP from stored stats, reads the current depth's equipment, item and room-image
 * lists, then builds the first room through move_next. Each move_next call rolls a room type,
 * instantiates a room prefab under field_panel and renames its objects tagged "dungeon_alert" to
 * Monster, Item, None or Equip. A tapped spot reports its name to tap_alert, which adjusts
 * al_count and the HUD and then starts a battle, grants loot or reveals the rest tent. Work is
 * handed to other managers through SendMessage by method name. Shared state sits in game_manager's
 * static fields, where now_event blocks moving and tapping while a panel or battle is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

using UnityEngine.UI;
using System.Collections.Generic;

public class adventure : MonoBehaviour {

	public GameObject text_manager;
	public GameObject game_manager_object;
	public GameObject battle_manager;
	public GameObject item_manager;
	public GameObject data_manager;
	[SerializeField] GameObject ad_mgr;

	[SerializeField] GameObject equip_manager;

	[SerializeField] GameObject adventure_food_panel;

	[SerializeField] GameObject single_word_panel;
	[SerializeField] GameObject single_word_manager;


	[SerializeField] GameObject field_panel;

	[SerializeField] Image back_panel;

	[SerializeField] GameObject break_panel;
	[SerializeField] GameObject break_particle;
	[SerializeField] GameObject break_agree;
	[SerializeField] GameObject tent;

	[SerializeField] GameObject return_panel;

	public Image player_img;

	public Image member_img1;
	public Image member_img2;
	public Text member_text1;
	public Text member_text2;

	public Text player_lv;
	public Text player_hp;
	public Text player_sp;

	public Text buddy1_lv;
	public Text buddy1_hp;
	public Text buddy1_sp;

	public GameObject buddy1_panel;
	public GameObject buddy2_panel;

	public Text buddy2_lv;
	public Text buddy2_hp;
	public Text buddy2_sp;


	/// <summary>
	/// True only while every spot in the room is a monster (a rand == 0 room).
	/// check_monster_room_end clears it once no active dungeon_alert objects remain. While it is
	/// set, move_next shows a message instead of leaving, and battle_is_close plays BGM 3 rather
	/// than 0.
	/// </summary>
	public bool in_monster_room;

	Vector3 pop_effect_point;

	/// <summary>
	/// Makes return_rest run once, so repeated taps cannot save twice or start a second scene load.
	/// </summary>
	bool return_now;

	[SerializeField] GameObject pop_item_effect;

	[SerializeField] GameObject pop_equip_effect;

	[SerializeField] GameObject adate;
	[SerializeField] Text adate_stamina;
	[SerializeField] Text adate_monster;
	[SerializeField] Text adate_item;
	[SerializeField] Text adate_equip;

	/// <summary>
	/// One row per CSV line, split on commas with empty fields kept. Rows are indexed by
	/// game_manager.now_depth, so row i describes depth i.
	/// </summary>
	List<List<string>> dungeon_dates = new List<List<string>> ();

	/// <summary>
	/// The room instantiated by the last move. The next move destroys it, except on the first trip.
	/// </summary>
	GameObject now_dungeon_field;

	/// <summary>
	/// Prefab names under Resources/dungeon. Each normal room picks one of them at random.
	/// </summary>
	List<string> dungeon_imgs = new List<string> ();

	[SerializeField] GameObject bat_point1;
	[SerializeField] GameObject bat_point2;
	[SerializeField] GameObject bat_point3;
	[SerializeField] GameObject bat_point4;
	[SerializeField] GameObject bat_point5;
	[SerializeField] GameObject bat_point6;
	[SerializeField] GameObject bat_point7;

	[SerializeField] GameObject bat_point_r1;
	[SerializeField] GameObject bat_point_r2;
	[SerializeField] GameObject bat_point_r3;
	[SerializeField] GameObject bat_point_r4;
	[SerializeField] GameObject bat_point_r5;
	[SerializeField] GameObject bat_point_r6;
	[SerializeField] GameObject bat_point_r7;

	[SerializeField] GameObject unity_ad_manager;

	[SerializeField] GameObject dungeon_movie_panel;
	/// <summary>
	/// Once this is nonzero, the 1-in-3 ad offer in move_next and no_stamina_alert is no longer
	/// shown for the rest of this object's life.
	/// </summary>
	int see_movie_count;
	/// <summary>
	/// Keeps the tent to one appearance per visit.
	/// </summary>
	int get_tent_count;
	List<int> can_get_equip_list = new List<int> ();
	List<int> can_get_item_list = new List<int> ();

	/// <summary>
	/// Cleared when a move starts and set again by single_word_panel_close 2.5 seconds later, so
	/// fast repeated move taps cannot build several rooms.
	/// </summary>
	public bool can_next = true;

	/// <summary>
	/// Counts of monster [0], item [1] and equipment [2] spots left in the current room. move_next
	/// sets them, tap_alert decrements them and adate_count_set displays them.
	/// </summary>
	int[] al_count = new int[3];

	/// <summary>
	/// Exclusive upper bound of the spot-type roll in move_next. With 4, a kept spot is a Monster
	/// on 0 (1/4), None on 1 (1/4) and Item on 2 or 3 (1/2).
	/// </summary>
	int item_pop_pro = 4;

	/// <summary>
	/// 999 means no boss. boss_check sets a real id for a boss room, and battle_is_close and
	/// adventure_shokika_set reset it.
	/// </summary>
	int boss_monster_id = 999;

	/// <summary>
	/// Either "equip_panel", "eat_food" or empty. The two open methods use it to toggle their own
	/// panel, or to close the other panel before opening theirs.
	/// </summary>
	string now_open_panel = string.Empty;

	/// <summary>
	/// The first room has no earlier room to destroy. move_next clears this flag after that first
	/// build.
	/// </summary>
	bool first_trip = true;

	void Start (){
		// Loads saved data before any game_manager values below are read.
		data_manager.SendMessage ("save_data_set");

		SoundManager.Instance.PlayBGM (0);
		equip_manager.SendMessage ("first_equip_data");
		// Must run before move_next, because move_next reads the stats and the party slots that
		// this sets up.
		adventure_shokika_set ();
		// Starts the bat loop, which reschedules itself for as long as this object lives.
		active_bat ();
		// Must run before the reads below, since they index dungeon_dates by depth.
		get_dungeon_date_set ();
		// Each row of the dungeon table is a comma-split list. Fields 5, 9, 11 and 12 are read as
		// '.'-separated lists whenever they are filled, so a single value with no '.' is a list of
		// one.
		if (dungeon_dates [game_manager.now_depth] [9] != string.Empty) {
			string[] can_equip_ids =  dungeon_dates [game_manager.now_depth] [9].Split ('.');
			foreach (string can_id in can_equip_ids) {
				// int.Parse throws a FormatException on a non-numeric entry, which would stop
				// Start before any room is built.
				can_get_equip_list.Add(int.Parse(can_id));
			}
		}
		if (dungeon_dates [game_manager.now_depth] [12] != string.Empty) {
			string[] can_imgs = dungeon_dates [game_manager.now_depth] [12].Split ('.');
			foreach (string can_id in can_imgs) {
				dungeon_imgs.Add(can_id);
			}
		}
		if (dungeon_dates [game_manager.now_depth] [11] != string.Empty) {
			string[] can_item_ids = dungeon_dates [game_manager.now_depth] [11].Split ('.');
			foreach (string can_id in can_item_ids) {
				can_get_item_list.Add(int.Parse(can_id));
			}
		}
		// Allows the return-to-restaurant action again for this visit.
		return_now = false;

		move_next ();

		game_manager.tap_delay = false;
		// game_state[4] == 0 shows both tutorial hints together. At 3, Random.Range(0, 2) returns
		// 0 or 1, so exactly one of the two hints is shown.
		if (game_manager.game_state [4] == 0) {
			text_manager.SendMessage ("message_pop", "黄色い四角の箇所をタップするとその場所を調べることができます。" + System.Environment.NewLine + "調べるものがなくなったら下の探索ボタンをタップして移動しましょう。");
		}
		if (game_manager.game_state [4] == 3) {
			int tutorial = Random.Range (0, 2);
			if (tutorial == 0) {
				text_manager.SendMessage ("message_pop", "黄色い四角の箇所をタップするとその場所を調べることができます。");
			} else if (tutorial == 1) {
				text_manager.SendMessage ("message_pop", "調べるものがなくなったら下の探索ボタンをタップして移動しましょう。");
			}
		}
		ad_mgr.SendMessage ("banner_change");
	}

	void Update (){

	}

	/// <summary>
	/// Sets now_event so moves and spot taps are ignored while the rest confirmation is open.
	/// break_agree_agree or close_break_agree then handles the answer.
	/// </summary>
	void pop_break_agree(){
		SoundManager.Instance.PlaySE (0);

		game_manager.now_event = true;
		break_agree.SetActive (true);
	}

	/// <summary>
	/// Hides the tent, so the single tent found this visit cannot start a second rest.
	/// change_str_time is sent here and again in close_break_panel, so the two calls come in pairs.
	/// </summary>
	void break_agree_agree(){
		SoundManager.Instance.PlaySE (0);

		break_panel.SetActive (true);
		tent.SetActive (false);
		break_agree.SetActive (false);
		game_manager_object.SendMessage ("change_str_time");
		text_manager.SendMessage ("message_pop", "休憩するとHP/SPが100ずつ回復し、滞在中のスタミナ回復速度が2倍になります。スタミナは常時回復しますが、HP/SPは休憩終了時に回復します。");
		break_particle.SetActive (true);
		SoundManager.Instance.PlayBGM (10);
	}

	/// <summary>
	/// Ends a rest and queues a heal message for each living party slot. The batmes fields are [0]
	/// the amount "100", [1] to [3] the text for the player and the two slots, and [5] the type
	/// code "22", which use_food also uses for HP/SP foods.
	/// </summary>
	void close_break_panel(){
		SoundManager.Instance.PlaySE (0);

		break_panel.SetActive (false);
		game_manager_object.SendMessage ("change_str_time");
		break_particle.SetActive (false);

		SoundManager.Instance.PlayBGM (0);

		game_manager.now_event = false;
		string[] batmes = new string[]{ "0", "", "", "", "", "" };
		batmes[0] = "100";
		batmes[4] = "0";
		batmes[5] = "22";
		batmes[1] = "バーネットのHPが100回復";
		// A member id of 999 marks an empty slot, so no text is built for it.
		if (game_manager.members [0] != 999) {
			batmes[2] = game_manager.member_names[game_manager.members[0]] + "のHPが100回復";
		}
		if (game_manager.members [1] != 999) {
			batmes[3] = game_manager.member_names[game_manager.members[1]] + "のHPが100回復";
		}
		// mass_count gets {text, type, "24", slot index, amount}. A slot is sent only if its HP
		// field [3] is above zero, so knocked-out members are not healed.
		if (game_manager.player [3] > 0) {
			string[] mass = new string[]{ batmes[1], batmes[5], "24", "0", batmes[0]};
			battle_manager.SendMessage ("mass_count", mass);
		}
		if (game_manager.members [0] != 999 && game_manager.buddys[game_manager.members [0]] [3] > 0) {
			string[] mass = new string[]{ batmes[2], batmes[5], "24", "1", batmes[0]};
			battle_manager.SendMessage ("mass_count", mass);
		}
		if (game_manager.members [1] != 999 && game_manager.buddys[game_manager.members [1]] [3] > 0) {
			string[] mass = new string[]{ batmes[3], batmes[5], "24", "2", batmes[0]};
			battle_manager.SendMessage ("mass_count", mass);		
		}
	}

	void close_break_agree(){
		SoundManager.Instance.PlaySE (0);

		game_manager.now_event = false;
		break_agree.SetActive (false);
	}

	void return_panel_open(){
		SoundManager.Instance.PlaySE (0);

		return_panel.SetActive (true);
		// The return ad is offered only when game_state[0] is 17 or more.
		if (game_manager.game_state [0] >= 17) {
			ad_mgr.SendMessage ("pop_return_ad");
		}
	}

	void return_rest(){
		if (!return_now) {
			return_now = true;
			// Saves first and clears adventure_now, so the state is stored before the 2-second
			// fade to the "Restaurant" scene.
			data_manager.SendMessage ("data_save");
			game_manager_object.GetComponent<game_manager> ().adventure_now = false;
			Resources.UnloadUnusedAssets ();
			FadeManager.Instance.LoadLevel ("Restaurant", 2.0f);
		}
	}

	void delay_now(){
		text_manager.SendMessage ("message_pop", "連打して調査はできません。");
	}

	/// <summary>
	/// Waits the given number of seconds and then calls active_bat, which starts this coroutine
	/// again. Together they form an endless loop.
	/// </summary>
	IEnumerator bat_nume(float next_bat){
		yield return new WaitForSeconds(next_bat);
		active_bat ();
	}
		
	void close_movie_panel(){
		SoundManager.Instance.PlaySE (0);
		dungeon_movie_panel.SetActive (false);
		game_manager.now_event = false;
	}
	/// <summary>
	/// Counts the watched ad, which turns off further offers. It then clears now_event and
	/// refreshes the stamina label from game_state.
	/// </summary>
	void see_movie(){
		see_movie_count += 1;
		 
		unity_ad_manager.SendMessage ("dugeon_movie");
		game_manager.now_event = false;
		dungeon_movie_panel.SetActive (false);
		adate_stamina.text = game_manager.game_state[1].ToString () + " / " + game_manager.game_state[2].ToString ();

	}

	/// <summary>
	/// Rolls 0 to 34. Results 1 to 7 activate bat_point1 to bat_point7, and 8 to 14 activate
	/// bat_point_r1 to bat_point_r7. Any other result does nothing, so each call shows one bat with
	/// a 14/35 chance. Nothing here deactivates a bat.
	/// </summary>
	void active_bat(){
		int bat_rand = UnityEngine.Random.Range (0, 35);
		if (bat_rand == 1) {
			bat_point1.SetActive (true);
		}else if (bat_rand == 2) {
			bat_point2.SetActive (true);
			}else if (bat_rand == 3) {
				bat_point3.SetActive (true);
			}else if (bat_rand == 4) {
				bat_point4.SetActive (true);
			}else if (bat_rand == 5) {
				bat_point5.SetActive (true);
			}else if (bat_rand == 6) {
				bat_point6.SetActive (true);
			}else if (bat_rand == 7) {
				bat_point7.SetActive (true);
			}else if (bat_rand == 8) {
				bat_point_r1.SetActive (true);
			}else if (bat_rand == 9) {
				bat_point_r2.SetActive (true);
			}else if (bat_rand == 10) {
				bat_point_r3.SetActive (true);
			}else if (bat_rand == 11) {
				bat_point_r4.SetActive (true);
			}else if (bat_rand == 12) {
				bat_point_r5.SetActive (true);
			}else if (bat_rand == 13) {
				bat_point_r6.SetActive (true);
			}else if (bat_rand == 14) {
				bat_point_r7.SetActive (true);
			}

		// The float Random.Range includes both ends, so the next roll comes 1 to 10 seconds later.
		// The string form of StartCoroutine lets the loop be stopped by name.
		StartCoroutine ("bat_nume", UnityEngine.Random.Range (1.0f, 10.0f));
	}

	/// <summary>
	/// Blocks taps for one second after a spot result, so one tap cannot be processed twice.
	/// </summary>
	IEnumerator event_nume(){
		game_manager.tap_delay = true;
		yield return new WaitForSeconds(1.0f);
		game_manager.tap_delay = false;
	}

	/// <summary>
	/// Picks three monsters, with repeats allowed, from the depth's field 5, which may hold a
	/// single id.
	/// </summary>
	IEnumerator monster_pop(){
		game_manager.now_event = true;
		yield return new WaitForSeconds (0.75f);
		// A boss id other than 999 means the battle was started from a boss room, so the boss BGM
		// plays.
		if (boss_monster_id == 999) {
			SoundManager.Instance.PlayBGM (1);
		} else {
			SoundManager.Instance.PlayBGM (2);
		}

		if (dungeon_dates [game_manager.now_depth] [5] != string.Empty) {
			var pop_mons = dungeon_dates [game_manager.now_depth] [5].Split ('.');
			Debug.Log (pop_mons [0]);
			int mons_num = pop_mons.Length;
			// The integer Random.Range excludes its upper bound, so every index is valid. Example:
			// with field 5 = "3.5", each of the three slots is 3 or 5 with even odds.
			int[] pop_mons_i =  new []{ int.Parse (pop_mons [UnityEngine.Random.Range (0, mons_num)]), int.Parse (pop_mons [UnityEngine.Random.Range (0, mons_num)]), int.Parse (pop_mons [UnityEngine.Random.Range (0, mons_num)]) };
			battle_manager.SendMessage ("monster_pop", pop_mons_i);
			
		}
	}

	/// <summary>
	/// Restores the exploration state after a battle. It picks the BGM by room type, shows the
	/// counter HUD again, drops the boss id and saves.
	/// </summary>
	void battle_is_close(){
		game_manager.now_event = false;
		if (in_monster_room) {
			SoundManager.Instance.PlayBGM (3);
		} else {
			SoundManager.Instance.PlayBGM (0);
		}
		
		adate.SetActive (true);
		game_manager_object.GetComponent<game_manager> ().adventure_now = true;
		boss_monster_id = 999;
		data_manager.SendMessage ("data_save");
	}

	/// <summary>
	/// The only place that sets can_next back to true after move_next clears it.
	/// </summary>
	IEnumerator single_word_panel_close(){
		yield return new WaitForSeconds(2.5f);
		single_word_panel.SetActive (false);
		can_next = true;
	}

	/// <summary>
	/// Expects can_get_equip_list to hold at least one id; Start fills it from field 9.
	/// equip_manager is asked to build the text for the chosen id.
	/// </summary>
	void get_equip(){
		int get_rand = UnityEngine.Random.Range (0, can_get_equip_list.Count);
		equip_manager.SendMessage ("get_equip_send_text", can_get_equip_list[get_rand]);
	}

	/// <summary>
	/// eq[0] is the equipment id and eq[1] its display text. A roll of 0 to 5 sets the flag in
	/// add_eq[1]: 0 gives 1 and shows the blessing panel (1/6), 1 gives 2 (1/6), and any other roll
	/// leaves 0 (4/6).
	/// </summary>
	void get_equip_receive(List<string> eq){
		int[] add_eq = new int[]{ int.Parse(eq[0]), 0 };
		int bles = Random.Range (0, 6);
		if (bles == 0) {
			add_eq [1] = 1;
			single_word_panel.SetActive (true);
			single_word_manager.SendMessage ("get_blessing");
			StartCoroutine ("single_word_panel_close");

		} else if (bles == 1) {
			add_eq [1] = 2;
		}
		// The box entry is {id, flag}. The id is also marked in collect_eq, and the change is
		// saved at once.
		game_manager.have_equip_box.Add (add_eq);
		text_manager.SendMessage ("equip_pop", eq [1]);
		game_manager.getitem_id = int.Parse (eq [0]);
		game_manager.collect_eq [add_eq [0]] = 1;
		data_manager.SendMessage ("data_save");
	}

	void over_equip_box(){
		text_manager.SendMessage ("message_pop", "装備ボックスが一杯です。不要な装備を捨ててください。");
	}

	/// <summary>
	/// Unity's FindGameObjectsWithTag returns only active objects, so spots that are already used
	/// or hidden do not count. The monster room ends when none remain active.
	/// </summary>
	void check_monster_room_end(){
		GameObject[] al_check_g = GameObject.FindGameObjectsWithTag ("dungeon_alert");
		if (al_check_g.Length == 0 && in_monster_room) {

			SoundManager.Instance.PlayBGM (0);

			in_monster_room = false;
		}
		System.Array.Clear (al_check_g, 0, al_check_g.Length);
	}

	/// <summary>
	/// Adds one of a random allowed food, capped at game_state[3]. Example: with a cap of 99 and 99
	/// held, the count goes to 100 and is set back to 99. The getitem_id set here is the id the
	/// count changes use.
	/// </summary>
	void get_item(){
		int get_rand = UnityEngine.Random.Range (0, can_get_item_list.Count);
		item_manager.SendMessage ("get_item_send_text", can_get_item_list[get_rand]);
		game_manager.getitem_id = can_get_item_list[get_rand];
		game_manager.have_foods [game_manager.getitem_id]++;
		if (game_manager.have_foods[game_manager.getitem_id] > game_manager.game_state[3]) {
			game_manager.have_foods[game_manager.getitem_id] = game_manager.game_state[3];
		}
		data_manager.SendMessage ("data_save");
	}

	void get_item_receive(List<string> eq){
		text_manager.SendMessage ("item_pop", eq [1]);
	}

	/// <summary>
	/// Returns {room roll, prefab name}. The roll comes back unchanged unless a boss room is
	/// chosen, in which case it becomes 31, and the prefab name defaults to "field78".
	/// </summary>
	string[] boss_check(int rs){
		// A boss left behind in the last room is gone with it.
		boss_monster_id = 999;
		string boss_str = "field78";
		int coin = Random.Range (0, 5);
		// Each branch needs coin == 0 (1 in 5), a matching game_state[4], quest_counter[2] == 0
		// and quest_counter[1] equal to the depth's field 7. The && short-circuits, so field 7 is
		// parsed only when the earlier tests pass.
		if (game_manager.game_state [4] == 69 && coin == 0 && game_manager.quest_counter [2] == 0 &&  game_manager.quest_counter [1] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			rs = 31;
			boss_monster_id = 60;

		} else if (game_manager.game_state [4] == 11 && coin == 0 && game_manager.quest_counter [2] == 0 &&  game_manager.quest_counter [1] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			rs = 31;
			boss_monster_id = 61;
			boss_str = "field86";
		} else if (game_manager.game_state [4] == 25 && coin == 0 && game_manager.quest_counter [2] == 0 &&  game_manager.quest_counter [1] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			rs = 31;
			boss_monster_id = 62;
			boss_str = "field94";
		} else if (game_manager.game_state [4] == 40 && coin == 0 && game_manager.quest_counter [2] == 0 &&  game_manager.quest_counter [1] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			rs = 31;
			boss_monster_id = 63;
			boss_str = "field89";
		} 
		// This second chain is checked after the first and can overwrite its result. It also needs
		// the member whose id matches the game_state[5] value to be in one of the two party slots.
		// The boss id is then taken from quest_counter[4].
		if (game_manager.game_state [5] == 74 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 0 || game_manager.members [1] == 0) {
				rs = 31;
				boss_str = "field86";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 79 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 1 || game_manager.members [1] == 1) {
				rs = 31;
				boss_str = "field87";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 84 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 2 || game_manager.members [1] == 2) {
				rs = 31;
				boss_str = "field88";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 89 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 3 || game_manager.members [1] == 3) {
				rs = 31;
				boss_str = "field89";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 94 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 4 || game_manager.members [1] == 4) {
				rs = 31;
				boss_str = "field90";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 99 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 5 || game_manager.members [1] == 5) {
				rs = 31;
				boss_str = "field91";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 104 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 6 || game_manager.members [1] == 6) {
				rs = 31;
				boss_str = "field92";
				boss_monster_id = game_manager.quest_counter [4];
			}
		} else if (game_manager.game_state [5] == 109 && coin == 0 && game_manager.quest_counter [5] == 0 && game_manager.quest_counter [4] == int.Parse (dungeon_dates [game_manager.now_depth] [7])) {
			if (game_manager.members [0] == 7 || game_manager.members [1] == 7) {
				rs = 31;
				boss_str = "field93";
				boss_monster_id = game_manager.quest_counter [4];
			}
		}
		return new string[]{ rs.ToString (), boss_str };

	}

	/// <summary>
	/// Three cases. In a monster room with enough stamina, it only shows message type 10. Below 3
	/// stamina outside a monster room, it warns and may offer an ad. Otherwise it builds a new
	/// room. When now_event is set or can_next is clear, it does nothing.
	/// </summary>
	void move_next(){
		check_monster_room_end ();
		if (!game_manager.now_event && in_monster_room && can_next && game_manager.game_state [1] >= 3) {
			can_next = false;
			single_word_panel.SetActive (true);
			single_word_manager.SendMessage ("receive_type", "10");
			StartCoroutine ("single_word_panel_close");
		} else if (!game_manager.now_event && !in_monster_room && can_next && game_manager.game_state [1] < 3) {
			SoundManager.Instance.PlaySE (35);
			text_manager.SendMessage ("message_pop", "スタミナが足りません。");
			single_word_manager.SendMessage ("receive_type", "10");
			StartCoroutine ("single_word_panel_close");
			// The ad offer needs no earlier watched ad and initialized Unity Ads, then appears on
			// 1 roll in 3.
			if (see_movie_count == 0 && UnityEngine.Advertisements.Advertisement.isInitialized) {
				int p_rs = UnityEngine.Random.Range (0, 3);
				if (p_rs == 0) {
					game_manager.now_event = true;
					dungeon_movie_panel.SetActive (true);
				}
			}
		} else if (!game_manager.now_event && !in_monster_room && can_next && game_manager.game_state [1] >= 3) {
			can_next = false;
			text_manager.SendMessage ("move_dungeon");
			SoundManager.Instance.PlaySE (29);
			// Rolls 0 to 29. 0 gives a monster room (1/30), 1 an item room (1/30), 2 or 3 a normal
			// room with guaranteed equipment (2/30), and the rest a normal room. boss_check can
			// replace the roll with 31.
			int rand = UnityEngine.Random.Range (0, 30);
			string[] boss_room = boss_check (rand);
			rand = int.Parse (boss_room [0]);
			single_word_panel.SetActive (true);
			if (rand == 0) {
				// In the early game (game_state[0] <= 3), a monster roll becomes 7, so it is built
				// as a normal room with no forced equipment.
				if (game_manager.game_state [0] <= 3) {
					rand = 7;
					single_word_manager.SendMessage ("receive_type", "4");
				} else {
					single_word_manager.SendMessage ("receive_type", "5");
				}

			} else if (rand == 1) {
				single_word_manager.SendMessage ("receive_type", "6");
			} else if (rand == 31) {
				single_word_manager.SendMessage ("receive_type", "7");
			} else if (rand == 2 || rand == 3) {
				single_word_manager.SendMessage ("receive_type", "8");
			} else {
				single_word_manager.SendMessage ("receive_type", "4");
			}
			StartCoroutine ("single_word_panel_close");

			int back_rand = UnityEngine.Random.Range (0, 12);
			back_panel.sprite = Resources.Load<Sprite> ("back_imgs/" + back_rand);
			if (first_trip) {
				first_trip = false;
			} else {
				// Destroy takes effect only at the end of the frame. That is why the old room's
				// spots are also deactivated below; otherwise the tag searches after Instantiate
				// would still find them.
				Destroy (now_dungeon_field);
			}

			GameObject[] al_check_g = GameObject.FindGameObjectsWithTag ("dungeon_alert");
			foreach (GameObject alg in al_check_g) {
				alg.SetActive (false);
			}

			int dun_rand = UnityEngine.Random.Range (0, dungeon_imgs.Count);
			string dun_str = dungeon_imgs [dun_rand];
			if (rand == 31) {
				dun_str = boss_room [1];
			}
			// A boss room uses the prefab named by boss_check instead of a random entry from
			// dungeon_imgs.
			GameObject field_object = Instantiate (Resources.Load ("dungeon/" + dun_str)) as GameObject;
			field_object.transform.SetParent (field_panel.transform, false);
			field_object.name = "Dungeon_G";
			now_dungeon_field = field_object;
			GameObject[] al_check = GameObject.FindGameObjectsWithTag ("dungeon_alert");
			al_count [0] = 0;
			al_count [1] = 0;
			al_count [2] = 0;
			// Boss room spots keep the names the prefab gave them, and are only linked back to
			// this manager. The monster count is set to 1.
			if (rand == 31) {
				al_count [0] = 1;
				foreach (GameObject alg in al_check) {
					alg.GetComponent<tap_alert> ().dungeon_manager = this.gameObject;
				}
			} else if (rand == 1) {


				GameObject[] al_check2 = GameObject.FindGameObjectsWithTag ("dungeon_alert");
				al_count [0] = 0;
				al_count [1] = 0;
				al_count [2] = 0;
				foreach (GameObject alg in al_check2) {
					alg.name = "Item";
					alg.GetComponent<tap_alert> ().dungeon_manager = this.gameObject;
					al_count [1] += 1;
				}
			} else {

				// For a normal room, each spot is hidden with 1/3 chance, and each kept spot is
				// typed by the item_pop_pro roll. Example: five spots, one hidden, and the four
				// kept roll Monster, None, Item, Item, giving counts {1, 2, 0}.
				foreach (GameObject alg in al_check) {
					int alcre = Random.Range (0, 3);
					if (alcre == 0) {
						alg.SetActive (false);
					} else {
						alg.GetComponent<tap_alert> ().dungeon_manager = this.gameObject;
						int alcre_2 = Random.Range (0, item_pop_pro);
						if (alcre_2 == 0) {
							alg.name = "Monster";
							al_count [0] += 1;
						} else if (alcre_2 == 1) {
							alg.name = "None";
						} else {
							alg.name = "Item";
							al_count [1] += 1;
						}
					}

				}
			}
			System.Array.Clear (al_check, 0, al_check.Length);
			// A monster room renames every active spot to Monster. in_monster_room is set only if
			// at least one spot exists.
			if (rand == 0) {

				SoundManager.Instance.PlayBGM (3);

				GameObject[] al_check2 = GameObject.FindGameObjectsWithTag ("dungeon_alert");
				al_count [0] = 0;
				al_count [1] = 0;
				al_count [2] = 0;
				foreach (GameObject alg in al_check2) {
					alg.name = "Monster";
					in_monster_room = true;
					al_count [0] += 1;
				}
			} 
			GameObject[] al_check_equip = GameObject.FindGameObjectsWithTag ("dungeon_alert");
			// Rolls 0, 2 and 3 turn one random active spot into Equip, and the count of its old
			// type is reduced. Continuing the example, if an Item spot is picked, {1, 2, 0}
			// becomes {1, 1, 1}.
			if ((rand == 0 || rand == 2 || rand == 3) && al_check_equip.Length > 0) {
				int algeq = Random.Range (0, al_check_equip.Length);

				if (al_check_equip [algeq].name == "Monster") {
					al_count [0] -= 1;
				} else if (al_check_equip [algeq].name == "Item") {
					al_count [1] -= 1;
				}

				al_check_equip [algeq].name = "Equip";
				al_count [2] = 1;
			}
			// Charges the move only after the room is built, then shows the final counts.
			move_point_set ();
			adate_count_set (al_count);
		}
	}

	/// <summary>
	/// The parameter shares its name with the field. move_next and tap_alert both pass the field
	/// itself, so the two are the same array.
	/// </summary>
	void adate_count_set(int[] al_count){
		adate_stamina.text = game_manager.game_state[1].ToString () + " / " + game_manager.game_state[2].ToString ();
		adate_monster.text = ": " + al_count [0].ToString ();
		adate_item.text = ": " + al_count [1].ToString ();
		adate_equip.text = ": " + al_count [2].ToString ();
	}

	/// <summary>
	/// Each move may raise the friendship of both party slots. It also costs 3 stamina, but only
	/// when player[1] (shown as LV) is 10 or more; below that, moves are free.
	/// </summary>
	void move_point_set(){
		friendship_point_set(game_manager.members [0]);
		friendship_point_set(game_manager.members [1]);
		if (game_manager.player [1] >= 10) {
			game_manager.game_state[1] -= 3;
			adate_stamina.text = game_manager.game_state[1].ToString () + " / " + game_manager.game_state[2].ToString ();
		}
	}

	void stamina_update(){
		adate_stamina.text = game_manager.game_state[1].ToString () + " / " + game_manager.game_state[2].ToString ();
	}

	/// <summary>
	/// On a 1-in-7 roll, raises field 26 of the member with the given id by one, capped at 100. An
	/// empty slot id of 999 matches no branch, so nothing changes.
	/// </summary>
	void friendship_point_set(int friend){
		int fri_pup = Random.Range (0, 7);
		if (fri_pup == 0) {
			if (friend == 0) {
				game_manager.buddy0 [26]++;
				if (game_manager.buddy0 [26] > 100) {
					game_manager.buddy0 [26] = 100;
				}
			} else if (friend == 1) {
				game_manager.buddy1 [26]++;
				if (game_manager.buddy1 [26] > 100) {
					game_manager.buddy1 [26] = 100;
				}
			} else if (friend == 2) {
				game_manager.buddy2 [26]++;
				if (game_manager.buddy2 [26] > 100) {
					game_manager.buddy2 [26] = 100;
				}
			} else if (friend == 3) {
				game_manager.buddy3 [26]++;
				if (game_manager.buddy3 [26] > 100) {
					game_manager.buddy3 [26] = 100;
				}
			} else if (friend == 4) {
				game_manager.buddy4 [26]++;
				if (game_manager.buddy4 [26] > 100) {
					game_manager.buddy4 [26] = 100;
				}
			} else if (friend == 5) {
				game_manager.buddy5 [26]++;
				if (game_manager.buddy5 [26] > 100) {
					game_manager.buddy5 [26] = 100;
				}
			} else if (friend == 6) {
				game_manager.buddy6 [26]++;
				if (game_manager.buddy6 [26] > 100) {
					game_manager.buddy6 [26] = 100;
				}
			} else if (friend == 7) {
				game_manager.buddy7 [26]++;
				if (game_manager.buddy7 [26] > 100) {
					game_manager.buddy7 [26] = 100;
				}
			} 
		} 

	}

	void get_popup_point(Vector3 point){
		pop_effect_point = point;
	}

	void no_stamina_alert(){
		SoundManager.Instance.PlaySE (35);
		text_manager.SendMessage ("message_pop", "スタミナが足りません。");
		if (UnityEngine.Advertisements.Advertisement.isInitialized) {
			if (see_movie_count == 0) {
				int p_rs = UnityEngine.Random.Range (0, 3);
				if (p_rs == 0) {
					game_manager.now_event = true;
					dungeon_movie_panel.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Receives the name of a tapped spot. Taps are ignored while now_event is set.
	/// </summary>
	void tap_alert(string dun){
		if (!game_manager.now_event) {
			if (dun == "Monster") {
				al_count [0] -= 1;
				text_manager.SendMessage ("monster_pop");
				SoundManager.Instance.PlaySE (31);
				StartCoroutine ("monster_pop");
				adate.SetActive (false);
				game_manager_object.GetComponent<game_manager> ().adventure_now = false;
			} else if (dun == "Boss") {
				al_count [0] -= 1;
				text_manager.SendMessage ("monster_pop");
				SoundManager.Instance.PlaySE (31);
				battle_manager.GetComponent<battle_manager> ().boss_monster = boss_monster_id;
				StartCoroutine ("monster_pop");
				adate.SetActive (false);
				game_manager_object.GetComponent<game_manager> ().adventure_now = false;
			}else if (dun == "Equip") {
				get_equip ();
				al_count [2] -= 1;
				StartCoroutine ("event_nume");
			}else if (dun == "None") {
				Debug.Log ("nothing");
				SoundManager.Instance.PlaySE (30);
				int tentro = Random.Range (0, 5);
				// A tent appears on a 1-in-5 roll, only once per visit, and only when
				// game_state[0] is 12 or more.
				if (tentro == 0 && get_tent_count == 0 && game_manager.game_state[0] >= 12) {
					text_manager.SendMessage ("message_pop", "休憩できそうな場所を見つけた！休憩する際にはテントをタップしてください。");
					tent.SetActive (true);
					get_tent_count += 1;
				} else {
					text_manager.SendMessage ("message_pop", "ここには何もなさそうだ。");
				}
				StartCoroutine ("event_nume");
			}else if (dun == "Item") {
				get_item ();
				al_count [1] -= 1;
				StartCoroutine ("event_nume");
			}
			// Every tap except an Item costs 1 stamina, again only from player[1] 10 and up.
			if (dun != "Item") {
				if (game_manager.player[1] >= 10) {
					game_manager.game_state[1]--;
					adate_stamina.text = game_manager.game_state [1].ToString() + " / " + game_manager.game_state [2].ToString ();
				}
			}
			adate_count_set (al_count);
		}
	}

	void close_equip_panel(){
		now_open_panel = string.Empty;
		equip_manager.SendMessage ("close_equip_panel");
	}

	void close_food_panel(){
		now_open_panel = string.Empty;
		battle_manager.GetComponent<battle_manager> ().now_open = string.Empty;
		item_manager.SendMessage ("close_food_panel");
	}

	/// <summary>
	/// A second tap on the equipment button closes the panel. If the food panel is open, it is
	/// closed without a sound before the equipment is shown.
	/// </summary>
	void open_equip_panel(){
		if (now_open_panel == "equip_panel") {
			equip_manager.SendMessage ("close_equip_panel");
			now_open_panel = string.Empty;
		} else if (now_open_panel == "eat_food") {
			item_manager.SendMessage ("close_food_panel_non_sound");
			now_open_panel = "equip_panel";
			equip_manager.SendMessage ("put_equips");
		} else {
			now_open_panel = "equip_panel";
			equip_manager.SendMessage ("put_equips");
		}
	}

	/// <summary>
	/// Works like open_equip_panel for the food panel. It also sets now_event and sets
	/// where_use_food to 1 while the panel is open.
	/// </summary>
	void adventure_eat_foods(){
		if (now_open_panel == "eat_food") {
			item_manager.SendMessage ("close_food_panel");
			now_open_panel = string.Empty;
		} else if (now_open_panel == "equip_panel") {
			equip_manager.SendMessage ("close_equip_panel_non_sound");
			now_open_panel = "eat_food";
			SoundManager.Instance.PlaySE (0);
			game_manager.now_event = true;
			game_manager.where_use_food = 1;
			adventure_food_panel.SetActive (true);
			item_manager.SendMessage ("put_battle_foods");
		} else {
			now_open_panel = "eat_food";
			SoundManager.Instance.PlaySE (0);
			game_manager.now_event = true;
			game_manager.where_use_food = 1;
			adventure_food_panel.SetActive (true);
			item_manager.SendMessage ("put_battle_foods");
		}
	}


	/// <summary>
	/// food[0] + food[3] is pushed as scene text, food[1] is the amount and food[2] is a type code.
	/// Codes 2, 6, 10, 12 and 14 heal HP (message type 20), 15 heals SP (21), and 16 and 17 heal
	/// both (22). Any other code only builds a flavour line with an amount of "0".
	/// </summary>
	void use_food(string[] food){
		now_open_panel = string.Empty;
		battle_manager.SendMessage ("push_scena", food[0] + food[3]);
		string[] batmes = new string[]{ "0", "", "", "", "", "" };
		batmes[0] = "0";
		batmes[4] = "99";
		batmes[5] = "20";
		if (food [2] == "2" || food [2] == "6" || food [2] == "10" || food [2] == "12" || food [2] == "14") {
			batmes[0] = food[1];
			batmes[1] = "バーネットのHPが" + food [1] + "回復";
			if (game_manager.members [0] != 999) {
				batmes[2] = game_manager.member_names[game_manager.members[0]] + "のHPが" + food [1] + "回復";
			}
			if (game_manager.members [1] != 999) {
				batmes[3] = game_manager.member_names[game_manager.members[1]] + "のHPが" + food [1] + "回復";
			}
		} else if (food [2] == "15") {
			batmes[0] = food[1];
			batmes[5] = "21";
			batmes[1] = "バーネットのSPが" + food [1] + "回復";
			if (game_manager.members [0] != 999) {
				batmes[2] = game_manager.member_names[game_manager.members[0]] + "のSPが" + food [1] + "回復";
			}
			if (game_manager.members [1] != 999) {
				batmes[3] = game_manager.member_names[game_manager.members[1]] + "のSPが" + food [1] + "回復";
			}
		} else if (food [2] == "16" || food [2] == "17") {
			batmes[0] = food[1];
			batmes[5] = "22";
			batmes[1] = "バーネットのHP/SPが" + food [1] + "回復";
			if (game_manager.members [0] != 999) {
				batmes[2] = game_manager.member_names[game_manager.members[0]] + "のHP/SPが" + food [1] + "回復";
			}
			if (game_manager.members [1] != 999) {
				batmes[3] = game_manager.member_names[game_manager.members[1]] + "のHP/SPが" + food [1] + "回復";
			}
		} else {
			batmes[1] = "バーネットは美味しく" + food[3];
			if (game_manager.members [0] != 999) {
				batmes[2] = game_manager.member_names[game_manager.members[0]] + "は美味しく" + food [3];
			}
			if (game_manager.members [1] != 999) {
				batmes[3] = game_manager.member_names[game_manager.members[1]] + "は美味しく" + food [3];
			}
		}
		// Uses the same mass_count layout and the same living-slot check as close_break_panel.
		if (game_manager.player [3] > 0) {
			string[] mass = new string[]{ batmes[1], batmes[5], "24", "0", batmes[0]};
			Debug.Log (batmes [5]);
			battle_manager.SendMessage ("mass_count", mass);
		}
		if (game_manager.members [0] != 999 && game_manager.buddys[game_manager.members [0]] [3] > 0) {
			string[] mass = new string[]{ batmes[2],batmes[5], "24", "1", batmes[0]};
			battle_manager.SendMessage ("mass_count", mass);
			Debug.Log (batmes [5]);
		}
		if (game_manager.members [1] != 999 && game_manager.buddys[game_manager.members [1]] [3] > 0) {
			string[] mass = new string[]{ batmes[3],batmes[5], "24", "2", batmes[0]};
			battle_manager.SendMessage ("mass_count", mass);		
		}
		game_manager.now_event = false;
	}

	/// <summary>
	/// Refills the party at the start of a visit. The assignment order is needed: [5] holds [9]
	/// only as a step in the chain and is then overwritten by [10]. Example: [9] = 120 and [10] =
	/// 30 give [3] = [4] = 120 and [5] = 30. Moving the [10] line up would copy 30 into HP.
	/// </summary>
	void adventure_shokika_set(){
		game_manager_object.GetComponent<game_manager> ().adventure_now = true;
		game_manager.now_event = false;

		game_manager.player[5] = game_manager.player[9];
		game_manager.player[4] = game_manager.player[5];
		game_manager.player[3] = game_manager.player[4];
		game_manager.player [8] = game_manager.player [13];
		game_manager.player [5] = game_manager.player [10];
		game_manager.player [6] = game_manager.player [11];
		game_manager.player [7] = game_manager.player [12];
		player_lv.text = "LV: " + game_manager.player [1];
		player_hp.text = "HP: " + game_manager.player [4];
		player_sp.text = "SP: " + game_manager.player [8];
		player_img.sprite = Resources.Load<Sprite>("Actors/player/1");

		if (game_manager.members [0] == 999) {
			buddy1_panel.SetActive (false);
		} else {
			member_text1.text = game_manager.member_names [game_manager.members [0]];
			member_img1.sprite = Resources.Load<Sprite>("Actors/" + game_manager.members[0] + "/1");
			game_manager.buddys [game_manager.members [0]] [5] = game_manager.buddys [game_manager.members [0]] [9];
			game_manager.buddys [game_manager.members [0]] [4] = game_manager.buddys [game_manager.members [0]] [5];
			game_manager.buddys [game_manager.members [0]] [3] = game_manager.buddys [game_manager.members [0]] [4];
			// Each buddy row is copied the same way as the player's. The HUD then shows [4] as HP
			// and [8] as SP.
			game_manager.buddys [game_manager.members [0]] [8] = game_manager.buddys [game_manager.members [0]] [13];
			game_manager.buddys [game_manager.members [0]] [5] = game_manager.buddys [game_manager.members [0]] [10];
			game_manager.buddys [game_manager.members [0]] [6] = game_manager.buddys [game_manager.members [0]] [11];
			game_manager.buddys [game_manager.members [0]] [7] = game_manager.buddys [game_manager.members [0]] [12];
			buddy1_lv.text = "LV: " + game_manager.buddys [game_manager.members [0]] [1];
			buddy1_hp.text = "HP: " + game_manager.buddys [game_manager.members [0]] [4];
			buddy1_sp.text = "SP: " + game_manager.buddys [game_manager.members [0]] [8];
		}
		if (game_manager.members [1] == 999) {
			buddy2_panel.SetActive (false);
		} else {
			member_text2.text = game_manager.member_names [game_manager.members [1]];
			member_img2.sprite = Resources.Load<Sprite>("Actors/" + game_manager.members[1] + "/1");
			game_manager.buddys [game_manager.members [1]] [5] = game_manager.buddys [game_manager.members [1]] [9];
			game_manager.buddys [game_manager.members [1]] [4] = game_manager.buddys [game_manager.members [1]] [5];
			game_manager.buddys [game_manager.members [1]] [3] = game_manager.buddys [game_manager.members [1]] [4];
			game_manager.buddys [game_manager.members [1]] [8] = game_manager.buddys [game_manager.members [1]] [13];
			game_manager.buddys [game_manager.members [1]] [5] = game_manager.buddys [game_manager.members [1]] [10];
			game_manager.buddys [game_manager.members [1]] [6] = game_manager.buddys [game_manager.members [1]] [11];
			game_manager.buddys [game_manager.members [1]] [7] = game_manager.buddys [game_manager.members [1]] [12];
			buddy2_lv.text = "LV: " + game_manager.buddys [game_manager.members [1]] [1];
			buddy2_hp.text = "HP: " + game_manager.buddys [game_manager.members [1]] [4];
			buddy2_sp.text = "SP: " + game_manager.buddys [game_manager.members [1]] [8];
		}
		boss_monster_id = 999;
	}

	/// <summary>
	/// Loads the sprite from "Actors/player/&lt;pic&gt;". The member versions load from
	/// "Actors/&lt;member id&gt;/&lt;pic&gt;".
	/// </summary>
	void player_image_change(string pic){
		player_img.sprite = Resources.Load<Sprite>("Actors/player/" + pic);
	}
	void member_image_change1(string pic){
		member_img1.sprite = Resources.Load<Sprite>("Actors/" + game_manager.members[0] + "/" + pic);
	}
	void member_image_change2(string pic){
		member_img2.sprite = Resources.Load<Sprite>("Actors/" + game_manager.members[1] + "/" + pic);
	}



	/// <summary>
	/// Converts CRLF and LF to CR and trims CRs from both ends, so a trailing newline does not add
	/// an empty row. Quotes are not handled, so a comma inside a field splits it. If the asset is
	/// missing, dungeon_dates stays empty.
	/// </summary>
	void get_dungeon_date_set(){
		TextAsset doc = Resources.Load ("rest_dungeon") as TextAsset;

		if (doc != null) {
			string csv_text = doc.text.Replace ("\r\n", "\r").Replace ("\n", "\r");
			csv_text = csv_text.Trim(new char[] {'\r' });
			string[] lines = csv_text.Split ('\r');
			for (int i = 0; i < lines.Length; i++) {
				string[] date_s = lines [i].Split (',');

				List<string> row = new List<string> (date_s);

				dungeon_dates.Add (row);
			}
		}
	}

	/// <summary>
	/// Also closes the second banner that was shown when the panel opened.
	/// </summary>
	void close_return_panel(){
		SoundManager.Instance.PlaySE (0);
		return_panel.SetActive (false);
		ad_mgr.SendMessage ("close_banner2");
	}
}
