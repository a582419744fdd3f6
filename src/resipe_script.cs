/*
 * Adds a listener to the serialized button so each click sends recipe_check, with this object's
 * name, to item_manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class resipe_script : MonoBehaviour
{
    public GameObject item_manager;

    [SerializeField]
    Button button;

    void Start()
    {
        button.onClick.AddListener(() =>
        {
            item_manager.SendMessage("recipe_check", this.name);
        });
    }
    
    void Update()
    {
        
    }
}
