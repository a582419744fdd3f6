using UnityEngine;
using UnityEngine.UI;

public class worker_recipe_agree_script : MonoBehaviour
{
    [SerializeField]
    private Button button;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up once at Start; an ItemManager created later is not seen and a missing one
        // makes the click throw.
        GameObject item_manager = GameObject.Find("ItemManager");
        button.onClick.AddListener(()=>{
            // Sends this GameObject's name, so the object must be named as the recipe key.
            item_manager.SendMessage("worker_recipe_add",name);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
