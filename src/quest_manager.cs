using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Runs the quests from the rest_quests table: 0 id, 1 stage (game_state[0]) or "f" for a
/// companion's request, 2 title, 3 text, 4 condition kind, 5 its target, 6 its amount, 7 to 10
/// two rewards (kind, value), 11 the offer's talk story, 12 the clear's talk story.
/// </summary>
public class quest_manager : MonoBehaviour {

	public GameObject talk_manager;
	public GameObject text_manager;
	public GameObject data_manager;
	public GameObject operation_manager;
	public GameObject unity_ads_manager;
	[SerializeField] GameObject quest_panel;
	[SerializeField] GameObject main_quest_alert;
	[SerializeField] GameObject friend_quest_alert;
	[SerializeField] GameObject accept_button;
	[SerializeField] GameObject movie_button;
	[SerializeField] Text quest_title;
	[SerializeField] Text quest_body;
	[SerializeField] Text quest_progress;

	List<List<string>> quest_dates = new List<List<string>>();
	/// <summary>
	/// The quest the panel shows.
	/// </summary>
	List<string> panel_quest;
	bool ending_now;

	void Start () {
		quest_dates = global::data_manager.read_table("rest_quests");
	}

	void Update () {
	}

	List<string> quest_row(int column, string value){
		foreach(List<string> quest in quest_dates){
			if(quest[column] == value){
				return quest;
			}
		}
		return null;
	}

	/// <summary>
	/// The stage's main quest: the one accepted, or the next one to take; null after the last.
	/// </summary>
	List<string> main_quest(){
		return quest_row(1, game_manager.game_state[0].ToString());
	}

	List<string> friend_quest(){
		return quest_row(0, game_manager.game_state[5].ToString());
	}

	/// <summary>
	/// How far the quest's condition is, counted towards its amount.
	/// </summary>
	int progress(List<string> quest){
		int target = quest[5] == string.Empty ? 0 : int.Parse(quest[5]);
		if(quest[4] == "trip"){
			return PlayerPrefs.GetInt("first_game");
		}else if(quest[4] == "recipe"){
			return game_manager.can_recipe[target] >= 1 ? 1 : 0;
		}else if(quest[4] == "custmer"){
			return game_manager.allcoming;
		}else if(quest[4] == "food"){
			return game_manager.have_foods[target];
		}else if(quest[4] == "member"){
			return game_manager.members[0] == target || game_manager.members[1] == target ? 1 : 0;
		}else if(quest[4] == "boss"){
			return game_manager.quest_counter[2];
		}else if(quest[4] == "friend_boss"){
			return game_manager.quest_counter[5];
		}else if(quest[4] == "gold"){
			return game_manager.golds;
		}
		return int.Parse(quest[6]);
	}

	bool condition_met(List<string> quest){
		return progress(quest) >= int.Parse(quest[6]);
	}

	bool accepted(List<string> quest){
		if(quest[1] == "f"){
			return game_manager.quest_counter[4] != 0;
		}
		return game_manager.game_state[4] != 999;
	}

	void first_quest_set(){
		List<string> quest = main_quest();
		main_quest_alert.SetActive(quest != null && (!accepted(quest) || condition_met(quest)));
		friend_quest_alert.SetActive(game_manager.game_state[5] != 999);
	}

	/// <summary>
	/// The quest giver's icon: offers the next quest by its talk, clears an accepted one whose
	/// condition is met, else shows what is still needed.
	/// </summary>
	void quest_check(){
		check(main_quest());
	}

	/// <summary>
	/// The companion's request alert, as quest_check.
	/// </summary>
	void friend_quest_check(){
		check(friend_quest());
	}

	void check(List<string> quest){
		if(quest == null){
			return;
		}
		SoundManager.Instance.PlaySE(0);
		panel_quest = quest;
		if(!accepted(quest)){
			talk(quest, 11, 1);
		}else if(condition_met(quest)){
			quest_clear(quest);
		}else{
			quest_panel_open();
		}
	}

	/// <summary>
	/// The quest's talk story in that column: mode 1 opens its panel at the end, 2 closes it.
	/// </summary>
	void talk(List<string> quest, int column, int mode){
		if(quest[1] == "f"){
			talk_manager.SendMessage("friend_quest_talk", new int[]{int.Parse(quest[column]), mode, int.Parse(quest[0])});
		}else{
			talk_manager.SendMessage("quest_talk", new int[]{int.Parse(quest[column]), mode});
		}
	}

	void event_panel_open(int event_id){
		panel_quest = quest_row(0, event_id.ToString());
		quest_panel_open();
	}

	void quest_panel_open(){
		if(panel_quest == null){
			panel_quest = main_quest();
		}
		quest_panel.SetActive(true);
		quest_title.text = panel_quest[2];
		quest_body.text = panel_quest[3];
		int amount = int.Parse(panel_quest[6]);
		quest_progress.text = "進行状況 " + System.Math.Min(progress(panel_quest), amount) + "/" + amount;
		accept_button.SetActive(!accepted(panel_quest));
		movie_button.SetActive(accepted(panel_quest) && !condition_met(panel_quest));
	}

	/// <summary>
	/// The panel's accept button. A boss quest names its floor's boss key.
	/// </summary>
	void quest_accept(){
		SoundManager.Instance.PlaySE(0);
		if(panel_quest[1] == "f"){
			game_manager.quest_counter[4] = int.Parse(panel_quest[5]);
			game_manager.quest_counter[5] = 0;
		}else{
			game_manager.game_state[4] = int.Parse(panel_quest[0]);
			main_quest_alert.SetActive(false);
			if(panel_quest[4] == "boss"){
				game_manager.quest_counter[1] = int.Parse(panel_quest[5]);
				game_manager.quest_counter[2] = 0;
			}
		}
		text_manager.SendMessage("message_pop", "クエスト「" + panel_quest[2] + "」を受注しました。");
		quest_panel.SetActive(false);
		data_manager.SendMessage("data_save");
	}

	void close_quest_panel(){
		quest_panel.SetActive(false);
		if(ending_now){
			ending_now = false;
			FadeManager.Instance.LoadLevel("ending", 2f);
		}
	}

	void quest_clear(List<string> quest){
		talk(quest, 12, 2);
		if(quest[1] == "f"){
			game_manager.game_state[5] = 999;
			game_manager.quest_counter[4] = 0;
			game_manager.quest_counter[5] = 0;
			friend_quest_alert.SetActive(false);
		}else{
			game_manager.game_state[0]++;
			game_manager.game_state[4] = 999;
			main_quest_alert.SetActive(main_quest() != null);
		}
		reward(quest[7], quest[8]);
		reward(quest[9], quest[10]);
		operation_manager.SendMessage("rest_info_set");
		SoundManager.Instance.PlaySE(33);
		text_manager.SendMessage("message_pop", "クエスト「" + quest[2] + "」をクリアしました。");
		data_manager.SendMessage("data_save");
	}

	void reward(string kind, string value){
		int num = value == string.Empty ? 0 : int.Parse(value);
		if(kind == "gold"){
			game_manager.golds += num;
		}else if(kind == "stamina"){
			game_manager.game_state[2] += num;
			game_manager.game_state[1] += num;
		}else if(kind == "storage"){
			game_manager.game_state[3] += num;
		}else if(kind == "maid"){
			// The first free slot; workers stays parallel to workers_rank.
			int slot = System.Array.IndexOf(game_manager.workers_rank, 999);
			game_manager.workers_rank[slot] = num;
			game_manager.workers_personality[slot] = UnityEngine.Random.Range(0, 7);
			game_manager.workers.Insert(slot, new List<int[]>());
			operation_manager.SendMessage("reset_worker_pop");
		}else if(kind == "member"){
			game_manager.member_slect[num] = num;
		}else if(kind == "stratum"){
			game_manager.can_stratum[num - 1] = num;
		}else if(kind == "rest_size"){
			game_manager.rest_size = num;
		}else if(kind == "friend"){
			game_manager.game_state[5] = num;
			friend_quest_alert.SetActive(true);
		}else if(kind == "ending"){
			ending_now = true;
		}
	}

	/// <summary>
	/// After cooking, development, each served customer and a won boss.
	/// </summary>
	void alert_clear_check(){
		List<string> quest = main_quest();
		if(quest != null && accepted(quest) && condition_met(quest)){
			main_quest_alert.SetActive(true);
		}
		quest = friend_quest();
		if(quest != null && accepted(quest) && condition_met(quest)){
			friend_quest_alert.SetActive(true);
		}
	}

	/// <summary>
	/// The panel's video button: a full video clears the quest it shows.
	/// </summary>
	void quest_movie_start(){
		SoundManager.Instance.PlaySE(0);
		unity_ads_manager.SendMessage("quest_movie", new string[]{panel_quest[1], panel_quest[0], panel_quest[4], panel_quest[5], panel_quest[6]});
	}

	/// <summary>
	/// acting is {stage or "f", quest id, condition kind, target, amount}; only a quest still
	/// accepted is cleared.
	/// </summary>
	void movie_quest_clear(string[] acting){
		List<string> quest = acting[0] == "f" ? friend_quest() : main_quest();
		if(quest != null && quest[0] == acting[1] && accepted(quest)){
			quest_panel.SetActive(false);
			quest_clear(quest);
		}
	}
}
