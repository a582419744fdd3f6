using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Runs the battles of the dungeon and of sealed recipes, and shows every battle and recovery line
/// one at a time through its queue. The party (the player and members) and the monsters act in
/// SPD order each round; damage is ATK against DF. The monster table, rest_monsters: 0 id, 1 name,
/// 2 HP, 3 ATK, 4 DF, 5 SPD, 6 drop food, 7 its amount, 8 experience.
/// </summary>
public class battle_manager : MonoBehaviour {

	/// <summary>
	/// The boss's monster id for the next battle, or 999 when it is no boss.
	/// </summary>
	public int boss_monster = 999;
	/// <summary>
	/// The battle's open sub-panel, such as "eat_food"; rounds wait while one is open.
	/// </summary>
	public string now_open = string.Empty;

	public GameObject text_manager;
	public GameObject item_manager;
	public GameObject adventure_manager;
	public GameObject quest_manager;
	[SerializeField] GameObject battle_panel;
	[SerializeField] GameObject monster_content;
	[SerializeField] GameObject monster_pref;
	[SerializeField] GameObject battle_food_panel;

	List<List<string>> monster_dates = new List<List<string>>();
	/// <summary>
	/// Each monster in the battle: {monster id, HP now}, with its object.
	/// </summary>
	List<int[]> monsters = new List<int[]>();
	List<GameObject> monster_objects = new List<GameObject>();
	/// <summary>
	/// Lines waiting to show: {text, effect, se, target, amount}.
	/// </summary>
	Queue<string[]> mass_lines = new Queue<string[]>();
	float timeElapsed;
	/// <summary>
	/// 0 no battle, 1 fighting, 2 won, 3 lost; 2 and 3 end the battle once the lines have shown.
	/// </summary>
	int battle_state;
	bool seald_now;
	bool player_ate;

	void Start () {
		monster_dates = data_manager.read_table("rest_monsters");
	}

	/// <summary>
	/// Seconds between lines: normal, fast or slow by game_manager.setteing_speed.
	/// </summary>
	float pace(){
		float[] paces = {1.0f, 0.5f, 1.5f};
		return paces[game_manager.setteing_speed];
	}

	void Update () {
		if(Time.time - timeElapsed < pace()){
			return;
		}
		if(mass_lines.Count > 0){
			show_line(mass_lines.Dequeue());
		}else if(battle_state == 1 && now_open == string.Empty){
			battle_turn();
		}else if(battle_state == 2 || battle_state == 3){
			battle_end();
		}
	}

	/// <summary>
	/// Plays SE se, then effect 20, 21 or 22 restores HP, SP or both of target 0 (the player), 1
	/// or 2 (members[0], members[1]) by amount, up to the maximum; target 99 is a line alone.
	/// </summary>
	void show_line(string[] mass){
		timeElapsed = Time.time;
		text_manager.SendMessage("message_pop", mass[0]);
		SoundManager.Instance.PlaySE(int.Parse(mass[2]));
		int target = int.Parse(mass[3]);
		if(target == 99 || (target != 0 && game_manager.members[target - 1] == 999)){
			return;
		}
		int[] stat = party_stat(target);
		int amount = int.Parse(mass[4]);
		if(mass[1] == "20" || mass[1] == "22"){
			stat[3] = System.Math.Min(stat[3] + amount, stat[4]);
		}
		if(mass[1] == "21" || mass[1] == "22"){
			stat[8] = System.Math.Min(stat[8] + amount, stat[13]);
		}
	}

	/// <summary>
	/// Party slot 0 is the player, 1 and 2 members[0] and members[1].
	/// </summary>
	int[] party_stat(int slot){
		if(slot == 0){
			return game_manager.player;
		}
		return game_manager.buddys[game_manager.members[slot - 1]];
	}

	/// <summary>
	/// The party's slots in order, or only those still standing.
	/// </summary>
	List<int> party(bool standing){
		List<int> slots = new List<int>();
		for(int slot = 0; slot < 3; slot++){
			if((slot == 0 || game_manager.members[slot - 1] != 999) && (!standing || party_stat(slot)[3] > 0)){
				slots.Add(slot);
			}
		}
		return slots;
	}

	string party_name(int slot){
		if(slot == 0){
			return game_manager.member_names[8];
		}
		return game_manager.member_names[game_manager.members[slot - 1]];
	}

	void mass_count(string[] mass){
		mass_lines.Enqueue(mass);
	}

	void push_scena(string scena){
		mass_lines.Enqueue(new string[]{scena, "0", "0", "99", "0"});
	}

	/// <summary>
	/// A dungeon battle: the monsters ids names, and the boss first where boss_monster is set.
	/// </summary>
	void monster_pop(int[] ids){
		List<int> pop_ids = new List<int>(ids);
		if(boss_monster != 999){
			pop_ids.Insert(0, boss_monster);
		}
		battle_start(pop_ids);
	}

	/// <summary>
	/// A sealed recipe's battle in the restaurant against the monsters arg names ('.'-list),
	/// with the party at full HP; customers wait while it lasts.
	/// </summary>
	void seald_battle(string arg){
		List<int> pop_ids = new List<int>();
		foreach(string id in arg.Split('.')){
			pop_ids.Add(int.Parse(id));
		}
		game_manager.recipe_battle_now = true;
		seald_now = true;
		SoundManager.Instance.PlayBGM(1);
		foreach(int slot in party(false)){
			party_stat(slot)[3] = party_stat(slot)[4];
		}
		battle_start(pop_ids);
	}

	void battle_start(List<int> pop_ids){
		battle_panel.SetActive(true);
		monsters.Clear();
		monster_objects.Clear();
		foreach(int id in pop_ids){
			monsters.Add(new int[]{id, int.Parse(monster_dates[id][2])});
			GameObject monster_object = Instantiate(monster_pref);
			monster_object.name = monster_dates[id][1];
			monster_object.transform.SetParent(monster_content.transform, false);
			monster_object.GetComponent<Image>().sprite = Resources.Load<Sprite>("monsters/" + id);
			monster_objects.Add(monster_object);
			push_scena(monster_dates[id][1] + "が現れた！");
		}
		now_open = string.Empty;
		player_ate = false;
		battle_state = 1;
	}

	/// <summary>
	/// One round: everyone still standing acts in SPD order, the party on the first monster
	/// standing, a monster on a random member standing. A player who ate has had the turn.
	/// </summary>
	void battle_turn(){
		if(battle_decided()){
			return;
		}
		List<int[]> actors = new List<int[]>();
		foreach(int slot in party(false)){
			actors.Add(new int[]{0, slot, party_stat(slot)[7]});
		}
		for(int i = 0; i < monsters.Count; i++){
			actors.Add(new int[]{1, i, int.Parse(monster_dates[monsters[i][0]][5])});
		}
		actors.Sort((a, b) => b[2].CompareTo(a[2]));
		foreach(int[] actor in actors){
			if(battle_decided()){
				break;
			}
			if(actor[0] == 0){
				party_attack(actor[1]);
			}else{
				monster_attack(actor[1]);
			}
		}
		player_ate = false;
		battle_decided();
	}

	/// <summary>
	/// At least 1, ATK less half of DF, with up to a quarter of ATK more.
	/// </summary>
	public static int damage_of(int atk, int df){
		int damage = atk + UnityEngine.Random.Range(0, atk / 4 + 1) - df / 2;
		return damage < 1 ? 1 : damage;
	}

	void party_attack(int slot){
		int[] stat = party_stat(slot);
		if(stat[3] <= 0 || (slot == 0 && player_ate)){
			return;
		}
		int target = monsters.FindIndex(m => m[1] > 0);
		List<string> monster = monster_dates[monsters[target][0]];
		int damage = damage_of(stat[5], int.Parse(monster[4]));
		monsters[target][1] -= damage;
		monster_objects[target].SendMessage("damage");
		mass_count(new string[]{party_name(slot) + "の攻撃！" + monster[1] + "に" + damage + "のダメージ", "0", "26", "99", "0"});
		if(monsters[target][1] <= 0){
			monsters[target][1] = 0;
			push_scena(monster[1] + "を倒した！");
		}
	}

	void monster_attack(int index){
		if(monsters[index][1] <= 0){
			return;
		}
		List<int> targets = party(true);
		int target = targets[UnityEngine.Random.Range(0, targets.Count)];
		List<string> monster = monster_dates[monsters[index][0]];
		int[] stat = party_stat(target);
		int damage = damage_of(int.Parse(monster[3]), stat[6]);
		stat[3] -= damage;
		party_picture(target, "2");
		mass_count(new string[]{monster[1] + "の攻撃！" + party_name(target) + "に" + damage + "のダメージ", "0", "27", "99", "0"});
		if(stat[3] <= 0){
			stat[3] = 0;
			push_scena(party_name(target) + "は倒れた…");
		}
	}

	/// <summary>
	/// Won when every monster is down, lost when every HP of the party is at 0.
	/// </summary>
	bool battle_decided(){
		if(battle_state != 1){
			return true;
		}
		if(monsters.TrueForAll(m => m[1] <= 0)){
			battle_state = 2;
			push_scena("戦闘に勝利した！");
			List<int[]> drops = new List<int[]>();
			foreach(int[] m in monsters){
				drops.Add(new int[]{int.Parse(monster_dates[m[0]][6]), int.Parse(monster_dates[m[0]][7])});
			}
			item_manager.SendMessage("get_drop_item_set", drops);
			gain_exp();
		}else if(party(true).Count == 0){
			battle_state = 3;
			push_scena("全滅してしまった…");
		}
		return battle_state != 1;
	}

	/// <summary>
	/// The monsters' experience goes to each party member standing, kept in stat row [2]; level ×
	/// 10 of it raises the level by one and the base stats [9] to [13].
	/// </summary>
	void gain_exp(){
		int exp = 0;
		foreach(int[] m in monsters){
			exp += int.Parse(monster_dates[m[0]][8]);
		}
		int[] growth = {10, 2, 1, 1, 5};
		foreach(int slot in party(true)){
			int[] stat = party_stat(slot);
			stat[2] += exp;
			while(stat[2] >= stat[1] * 10){
				stat[2] -= stat[1] * 10;
				stat[1]++;
				for(int i = 0; i < growth.Length; i++){
					stat[9 + i] += growth[i];
				}
				push_scena(party_name(slot) + "のレベルが" + stat[1] + "に上がった！");
			}
		}
	}

	/// <summary>
	/// A party member's picture in the dungeon: "2" while hit, "1" standing. The sealed battle
	/// shows none.
	/// </summary>
	void party_picture(int slot, string pic){
		if(seald_now){
			return;
		}
		string[] changes = {"player_image_change", "member_image_change1", "member_image_change2"};
		adventure_manager.SendMessage(changes[slot], pic);
	}

	/// <summary>
	/// A won boss sets its counter: quest_counter[2] for a main boss (60 to 63), [5] for a
	/// companion's.
	/// </summary>
	void battle_end(){
		bool won = battle_state == 2;
		battle_state = 0;
		foreach(GameObject monster_object in monster_objects){
			Destroy(monster_object);
		}
		battle_panel.SendMessage("close_this");
		foreach(int slot in party(false)){
			party_picture(slot, "1");
		}
		if(won && boss_monster != 999){
			if(boss_monster >= 60 && boss_monster <= 63){
				game_manager.quest_counter[2] = 1;
			}else{
				game_manager.quest_counter[5] = 1;
			}
			quest_manager.SendMessage("alert_clear_check");
		}
		boss_monster = 999;
		if(seald_now){
			seald_now = false;
			if(won){
				item_manager.SendMessage("seald_battle_win");
			}
			item_manager.SendMessage("seald_battle_end");
		}else if(won){
			adventure_manager.SendMessage("battle_is_close");
		}else{
			adventure_manager.SendMessage("return_rest");
		}
	}

	/// <summary>
	/// The battle's food command.
	/// </summary>
	void battle_eat_food(){
		SoundManager.Instance.PlaySE(0);
		now_open = "eat_food";
		game_manager.where_use_food = 0;
		battle_food_panel.SetActive(true);
		item_manager.SendMessage("put_battle_foods");
	}

	/// <summary>
	/// Eating in battle is the player's turn: kinds 2, 6, 10, 12 and 14 restore HP, 15 SP, 16 and
	/// 17 both, for each member standing; any other kind is the eating line alone.
	/// </summary>
	void use_food(string[] food){
		now_open = string.Empty;
		player_ate = true;
		push_scena(food[0] + food[3]);
		string effect = "99";
		string what = string.Empty;
		if(food[2] == "2" || food[2] == "6" || food[2] == "10" || food[2] == "12" || food[2] == "14"){
			effect = "20";
			what = "HP";
		}else if(food[2] == "15"){
			effect = "21";
			what = "SP";
		}else if(food[2] == "16" || food[2] == "17"){
			effect = "22";
			what = "HP/SP";
		}
		if(effect == "99"){
			return;
		}
		foreach(int slot in party(true)){
			mass_count(new string[]{party_name(slot) + "の" + what + "が" + food[1] + "回復", effect, "24", slot.ToString(), food[1]});
		}
	}

	/// <summary>
	/// When the food panel closes: a battle goes on, a meal in the dungeon ends its event.
	/// </summary>
	void now_battle_check_and_event(){
		now_open = string.Empty;
		if(battle_state == 0){
			game_manager.now_event = false;
		}
	}
}
