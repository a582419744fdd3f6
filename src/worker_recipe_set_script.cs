using UnityEngine;
using UnityEngine.UI;

public class worker_recipe_set_script : MonoBehaviour
{
    [SerializeField]
    private Button button;
    // Start is called before the first frame update
    void Start()
    {
        GameObject operation_manager = GameObject.Find("OperationManager");
        GameObject item_manager = GameObject.Find("ItemManager");
        // The panel is opened first, then the item manager receives the key.
        button.onClick.AddListener(()=>{
            operation_manager.SendMessage("open_recipe_panel");
            // Appends ".1" to the object name; for an object named "bread" the key sent is
            // "bread.1".
            item_manager.SendMessage("recipe_plus",name+".1");
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
