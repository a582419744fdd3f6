/*
 * Makes each click of the assigned button send this object's name to the ItemManager object's
 * use_battle_food.
 */
using UnityEngine;
using UnityEngine.UI;
public class battle_food : MonoBehaviour
{
    [SerializeField]
    private Button button;
    void Start ()
    {

        // Found once at Start, and every later click reuses it.
        GameObject item_manager = GameObject.Find("ItemManager");
        button.onClick.AddListener(() => {
            item_manager.SendMessage("use_battle_food", name);
        });
    }

    // Update is called once per frame
    void Update ()
    {

    }

}
