/*
 * Drives one slime spawn point on a timer of 6 to 8.5 seconds. On each tick it either moves the
 * whole point with a direction trigger on its own Animator or picks a step for its slime's
 * Animator. slime_location, from 1 to 7, decides which two directions the point may take, and
 * slime_active blocks further point moves until slime_active_on sets it again. A tap plays a sound
 * and starts the slime's death animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class slime_point_script : MonoBehaviour {

    public GameObject slime;
    public GameObject emo;

    public GameObject slime_manager;
    public int suitability=1;
    public int slime_location = 1;
    public bool slime_active = true;
    float inval_d = 6;
    /// <summary>
    /// Time of the last tick; Start sets it to Time.time so the first tick comes inval_d (6 s)
    /// after start.
    /// </summary>
    float timeElapsed = 1;

    private int locnum = 1;

    void Start(){      
        timeElapsed = Time.time;
    }

    void Update(){      
        // With timeElapsed 10 and inval_d 6, the tick fires on the first frame where Time.time
        // reaches 16, then a new interval is drawn.
        if (Time.time - timeElapsed >= inval_d){
            timeElapsed = Time.time;
            inval_d = Random.Range(6f,8.5f);

            // locnum 0 (one chance in three) tries a point move; while slime_active is false every
            // tick goes to move_turn instead.
            locnum=UnityEngine.Random.Range(0,3);
            if(slime_active && locnum==0){
                // locnum is reused here as a 0 or 1 choice between the two directions allowed at
                // this location.
                locnum=UnityEngine.Random.Range(0,2);
                // Cleared before the trigger fires, and also when slime_location is outside 1 to 7
                // and no trigger matches.
                slime_active=false;
                
                // Directions by location: 1 bottom or right, 2 top or right, 3 bottom or left, 4
                // top or left, 5 either axis then a random side, 6 top or bottom, 7 right or left.
                if (slime_location == 1 && locnum == 0){
                    gameObject.GetComponent<Animator>().SetTrigger("bottom");
                }else if (slime_location == 1 && locnum == 1){
                    gameObject.GetComponent<Animator>().SetTrigger("right");
                }else if (slime_location == 2 && locnum == 0){
                    gameObject.GetComponent<Animator>().SetTrigger("top");
                }else if (slime_location == 2 && locnum == 1){
                    gameObject.GetComponent<Animator>().SetTrigger("right");
                }else if (slime_location == 3 && locnum == 0){
                    gameObject.GetComponent<Animator>().SetTrigger("bottom");
                }else if (slime_location == 3 && locnum == 1){
                    gameObject.GetComponent<Animator>().SetTrigger("left");
                }else if (slime_location == 4 && locnum == 0){
                    gameObject.GetComponent<Animator>().SetTrigger("top");
                }else if (slime_location == 4 && locnum == 1){
                    gameObject.GetComponent<Animator>().SetTrigger("left");
                }else if (slime_location == 5 && locnum == 0){
                    if(UnityEngine.Random.Range(0,2)==0){
                        gameObject.GetComponent<Animator>().SetTrigger("top");
                    }else{
                        gameObject.GetComponent<Animator>().SetTrigger("bottom");
                    }
                }else if (slime_location == 5 && locnum == 1){
                    if(UnityEngine.Random.Range(0,2)==0){
                        gameObject.GetComponent<Animator>().SetTrigger("left");
                    }else{
                        gameObject.GetComponent<Animator>().SetTrigger("right");
                    }
                }else if (slime_location == 6 && locnum == 0){
                    gameObject.GetComponent<Animator>().SetTrigger("top");
                }else if (slime_location == 6 && locnum == 1){
                    gameObject.GetComponent<Animator>().SetTrigger("bottom");
                }else if (slime_location == 7 && locnum == 0){
                    gameObject.GetComponent<Animator>().SetTrigger("right");
                }else if (slime_location == 7 && locnum == 1){
                    gameObject.GetComponent<Animator>().SetTrigger("left");
                }
            }else{
                move_turn();
            }            
        }
    }

    void slime_active_on(){
        slime_active=true;
    }

    void move_turn(){
        // Range(0,8) yields 0 to 7 and only 1 to 4 move the slime, so half the ticks that reach
        // here leave it still.
        int move_num = UnityEngine.Random.Range(0, 8);

        if (move_num == 1){
            move_front();
        }else if (move_num == 2){
            move_rear();
        }else if (move_num == 3){
            move_left();
        }else if (move_num == 4){
            move_right();
        }
    }

    void move_front(){
        slime.GetComponent<Animator>().SetTrigger("front");
    }

    void move_rear(){
        slime.GetComponent<Animator>().SetTrigger("rear");
    }

    void move_left(){
        slime.GetComponent<Animator>().SetTrigger("left");
    }

    void move_right(){
        slime.GetComponent<Animator>().SetTrigger("right");
    }

    void slime_death(){
            slime.GetComponent<Animator>().SetTrigger("death");
    }

    /// <summary>
    /// cc is not used here; the gold for the kind is paid through slime_script.death_this_slime,
    /// which sends slime_tap_it with the slime's stored kind.
    /// </summary>
    void slime_tap(int cc){
        SoundManager.Instance.PlaySE (25);
        slime_death();
    }
}
