/*
 * Turns map events into movie_manager messages, choosing between the opening and ending sequence
 * from mapnum and movie_select. Start sets movie_select to 0 when game_state[0] is 0 and to 1
 * otherwise, so the same object drives the opening on a new game and the ending afterwards. For
 * map n, push_event1 sends movie number 2n-1 and push_event2 sends 2n, so each map covers two
 * consecutive steps.
 */
using UnityEngine;

public class map_moving : MonoBehaviour {

	/// <summary>
	/// A mapnum outside 1 to 4 matches no branch in either push method, so nothing is sent.
	/// </summary>
	public int mapnum=1;
	[SerializeField] GameObject movie_manager;
	public int movie_select;

	void Start () {
		if(game_manager.game_state[0] == 0){
			movie_select = 0;
		}else{
			movie_select = 1;
		}
	}

	void Update () {
	
	}

	/// <summary>
	/// For example, mapnum 3 with movie_select 1 sends "ending_movie5"; push_event2 would then send
	/// "ending_movie6".
	/// </summary>
	void push_event1(){
				if(mapnum == 1 && movie_select == 0){
					movie_manager.SendMessage("opening_movie1");
				}else if(mapnum == 2 && movie_select == 0){
					movie_manager.SendMessage("opening_movie3");
				}else if(mapnum == 3 && movie_select == 0){
					movie_manager.SendMessage("opening_movie5");
				}else if(mapnum == 4 && movie_select == 0){
					movie_manager.SendMessage("opening_movie7");
				}else if(mapnum == 1 && movie_select == 1){
					movie_manager.SendMessage("ending_movie1");
				}else if(mapnum == 2 && movie_select == 1){
					movie_manager.SendMessage("ending_movie3");
				}else if(mapnum == 3 && movie_select == 1){
					movie_manager.SendMessage("ending_movie5");
				}else if(mapnum == 4 && movie_select == 1){
					movie_manager.SendMessage("ending_movie7");
				}
	}

	void push_event2(){
				if(mapnum == 1 && movie_select == 0){
					movie_manager.SendMessage("opening_movie2");
				}else if(mapnum == 2 && movie_select == 0){
					movie_manager.SendMessage("opening_movie4");
				}else if(mapnum == 3 && movie_select == 0){
					movie_manager.SendMessage("opening_movie6");
				}else if(mapnum == 4 && movie_select == 0){
					movie_manager.SendMessage("opening_movie8");
				}else if(mapnum == 1 && movie_select == 1){
					movie_manager.SendMessage("ending_movie2");
				}else if(mapnum == 2 && movie_select == 1){
					movie_manager.SendMessage("ending_movie4");
				}else if(mapnum == 3 && movie_select == 1){
					movie_manager.SendMessage("ending_movie6");
				}else if(mapnum == 4 && movie_select == 1){
					movie_manager.SendMessage("ending_movie8");
				}
	}

	/// <summary>
	/// Both branches send the same message, so only a movie_select other than 0 or 1 changes the
	/// outcome, and then nothing is sent.
	/// </summary>
	void change_map(){
		if(movie_select == 0){
			movie_manager.SendMessage("change_map");
		}else if(movie_select == 1){
			movie_manager.SendMessage("change_map");
		}
	}

	void move_character(){
		movie_manager.SendMessage("move_chara");
	}
	/// <summary>
	/// Destroys the whole GameObject, not only this component.
	/// </summary>
	void del_this(){
		Destroy(this.gameObject);
	}
}
