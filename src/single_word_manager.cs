/*
 * Loads the rest_singleword CSV into rows of cells at start, then shows one line of dialogue with
 * a portrait in word_text and actor_img. Each table lookup keeps the rows whose column 2 (a type
 * code) and usually column 1 (a character id) match, picks one at random, loads the sprite
 * "Actors/<column 1>/<column 3>" and shows column 4. The fixed-text methods skip the table.
 * Lookups depend on Start having filled single_word_dates first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class single_word_manager : MonoBehaviour {

    [SerializeField]
    private GameObject single_word_panel;

    public Text word_text;
    public Image actor_img;

    string[] rest_single_word_csv_dates;

    private List<List<string>> single_word_dates=new List<List<string>>();
    /// <summary>
    /// Character ids whose portraits have their own folder under Actors; event_receive_type loads
    /// any other id directly as a file under Actors/another.
    /// </summary>
    private string[] have_folder_img = {"0","1","2","3","4","5","6","7","15","27","player","119"};

	void Start () {
        var csv = Resources.Load("rest_singleword") as TextAsset;
        if (csv != null) {
      	  // CRLF and LF line ends both become CR so a single Split works for either, and trimming
      	  // CRs keeps a trailing newline from producing an empty last row.
      	  string csv_text = csv.text.Replace("\r\n", "\r").Replace("\n", "\r");
          csv_text = csv_text.Trim(new char[] { '\r'});

          rest_single_word_csv_dates = csv_text.Split('\r');

          foreach (string line in rest_single_word_csv_dates) {
            // Cells split on every comma with no quoting, so a cell cannot hold a comma; lookups
            // read columns 1 and 2 of every row and columns 3 and 4 of the chosen one.
            string[] cells = line.Split(',');
            var list = new List<string>(cells);

            single_word_dates.Add(list);
          }
        }
	}

	void Update () {
	}

    void opening_soldier_word(){
        actor_img.sprite=Resources.Load<Sprite>("Actors/another/127");
        word_text.text="バーネット様がご到着なさいました！";
    }

    void opening_soldier_word2(){
        actor_img.sprite=Resources.Load<Sprite>("Actors/another/127");
        word_text.text="ニゲラ様がお入りになります";
    }

    void desmissal_word(string chara_id){
        var those_dates = new List<List<string>>();
        foreach(List<string> this_date in single_word_dates){
            if(this_date[1]==chara_id && this_date[2]=="12"){
                those_dates.Add(this_date);
            }
        }
        // Integer Random.Range excludes the upper bound, so with 3 matching rows words_num is 0, 1
        // or 2.
        int words_num=UnityEngine.Random.Range(0,those_dates.Count);
        actor_img.sprite=Resources.Load<Sprite>("Actors/"+ those_dates[words_num][1]+"/"+ those_dates[words_num][3]);
        word_text.text= those_dates[words_num][4];
    }

    void employ_word(string chara_id){
        var those_dates = new List<List<string>>();
        foreach(List<string> this_date in single_word_dates){
            if(this_date[1]==chara_id && this_date[2]=="11"){
                those_dates.Add(this_date);
            }
        }
        int words_num=UnityEngine.Random.Range(0,those_dates.Count);
        actor_img.sprite=Resources.Load<Sprite>("Actors/"+ those_dates[words_num][1]+"/"+ those_dates[words_num][3]);
        word_text.text= those_dates[words_num][4];
    }

    /// <summary>
    /// Keeps rows of the given type spoken by the player or by the first two ids in
    /// game_manager.members, compared as strings through ToString.
    /// </summary>
    void receive_type(string type){
        var those_dates = new List<List<string>>();
        foreach(List<string> this_date in single_word_dates){
            if(this_date[2]==type){
                if(this_date[1]=="player" || this_date[1]==game_manager.members[0].ToString() || this_date[1]==game_manager.members[1].ToString()){
                    those_dates.Add(this_date);
                }
            }
        }
        int words_num=UnityEngine.Random.Range(0,those_dates.Count);
        actor_img.sprite=Resources.Load<Sprite>("Actors/"+ those_dates[words_num][1]+"/"+ those_dates[words_num][3]);
        word_text.text= those_dates[words_num][4];
    }

    void get_blessing(){
        actor_img.sprite=Resources.Load<Sprite>("Actors/player/5");
        word_text.text="祝福装備を手に入れたよ！";
    }

    /// <summary>
    /// type[0] is the type code matched against column 2, and type[1] is the character id matched
    /// against column 1.
    /// </summary>
    void event_receive_type(string[] type){
        var those_dates = new List<List<string>>();
        foreach(List<string> this_date in single_word_dates){
            if(this_date[2]==type[0] && this_date[1]==type[1]){
                those_dates.Add(this_date);
            }
        }
        Debug.Log("use_single_word.Count"+those_dates.Count);
        int words_num=UnityEngine.Random.Range(0,those_dates.Count);
         // Ids with their own folder use the row's image column; any other id ignores column 3 and
         // loads Actors/another/<id>.
         if(0 <= Array.IndexOf (have_folder_img, type[1])){
            actor_img.sprite=Resources.Load<Sprite>("Actors/"+ those_dates[words_num][1]+"/"+ those_dates[words_num][3]);
        }else{
            Debug.Log ("another");
            actor_img.sprite=Resources.Load<Sprite>("Actors/another/"+ type[1]);
        }
        word_text.text= those_dates[words_num][4];
    }
}
