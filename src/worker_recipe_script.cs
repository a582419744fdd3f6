using UnityEngine;
using UnityEngine.UI;

public class worker_recipe_script : MonoBehaviour
{
    [SerializeField]
    private Button del_button;
    [SerializeField]
    private Button supp_button;
    // Start is called before the first frame update
    void Start()
    {
        GameObject item_manager = GameObject.Find("ItemManager");
        del_button.onClick.AddListener(()=>{
            // Passes the GameObject name as the recipe key, so renaming the object changes which
            // recipe is checked.
            item_manager.SendMessage("recipe_check",name);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
