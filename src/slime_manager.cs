/*
 * Spawns slimes on tagged points and pays gold when one dies. first_slime_set gives each active
 * "slime_point" a one-in-three chance of a slime and hides the rest; slime_pop_set picks one of
 * seven prefabs by a random kind, places it under the point and links slime, point and this
 * manager to each other. Tapping the slime's button sends slime_tap to its point, and slime_tap_it
 * adds gold by kind and asks operation_manager to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class slime_manager : MonoBehaviour {

    [SerializeField]
    private GameObject operation_manager;

    [SerializeField]
    private GameObject slime_pref1;
    [SerializeField]
    private GameObject slime_pref2;
    [SerializeField]
    private GameObject slime_pref3;
    [SerializeField]
    private GameObject slime_pref4;
    [SerializeField]
    private GameObject slime_pref5;
    [SerializeField]
    private GameObject slime_pref6;
    [SerializeField]
    private GameObject slime_pref7;

	// Use this for initialization
	void Start () {    
	}

    void first_slime_set(){
        
        // FindGameObjectsWithTag returns only active objects, so points hidden by an earlier call
        // are not considered again.
        GameObject[] this_stratum_points=GameObject.FindGameObjectsWithTag("slime_point");
        foreach(GameObject this_slime_point in this_stratum_points){
            // Range(0,3) yields 0, 1 or 2, so a point gets a slime one time in three on average.
            if(UnityEngine.Random.Range(0,3)==0){
                slime_pop_set(this_slime_point);
            }else{
                this_slime_point.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

    void slime_pop_set(GameObject this_slime_point){
        
        // Kind cc 0 to 6 selects slime_pref1 to slime_pref7; 0 keeps the default set on the next
        // line.
        int cc=UnityEngine.Random.Range(0, 7);
        GameObject slime_pref=slime_pref1;
        
        if(cc==1){
            slime_pref=slime_pref2;
        }
        if(cc==2){
            slime_pref=slime_pref3;
        }
        if(cc==3){
            slime_pref=slime_pref4;
        }
        if(cc==4){
            slime_pref=slime_pref5;
        }
        if(cc==5){
            slime_pref=slime_pref6;
        }
        if(cc==6){
            slime_pref=slime_pref7;
        }

        GameObject new_slime = Instantiate(slime_pref);
        // Passing false keeps the prefab's local layout relative to the point instead of its world
        // position.
        new_slime.transform.SetParent(this_slime_point.transform,false);
        new_slime.name=cc.ToString();
        
 
        slime_script this_slime_script=new_slime.GetComponent<slime_script>();
        this_slime_script.slime_manager=gameObject;
        this_slime_script.slime_movebox=this_slime_point;
        this_slime_script.slime_cc=cc;

        slime_point_script this_slime_point_script=this_slime_point.GetComponent<slime_point_script>();
        this_slime_point_script.slime=new_slime;
        this_slime_point_script.slime_manager=gameObject;

        Button rela_button = new_slime.GetComponent<Button>();
        // Listeners from the prefab's Button are cleared first; the lambda captures this call's
        // point and kind.
        rela_button.onClick.RemoveAllListeners();
        rela_button.onClick.AddListener (()=> {
            this_slime_point.SendMessage("slime_tap" ,cc);
        });
    }

    /// <summary>
    /// Gold by kind: 0 gives 5, 1 gives 10, 2 gives 15, 3 gives 30, 4 gives 50, 5 gives 100; kind 6
    /// matches no branch and adds nothing, though the refresh message is still sent.
    /// </summary>
    void slime_tap_it(int cc){
        if(cc==0){
            game_manager.golds+=5;
        }else if(cc==1){
            game_manager.golds+=10;
        }else if(cc==2){
            game_manager.golds+=15;
        }else if(cc==3){
            game_manager.golds+=30;
        }else if(cc==4){
            game_manager.golds+=50;
        }else if(cc==5){
            game_manager.golds+=100;
        }
        this.operation_manager.SendMessage("rest_info_move_effect_set");
        Debug.Log("slimecc"+cc);
    }


}
