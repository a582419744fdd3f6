/*
 * Each click of the button sends this object's name, read as an integer, to OperationManager's
 * check_have_food.
 */
using UnityEngine;
using UnityEngine.UI;

public class rest_food : MonoBehaviour
{
    [SerializeField]
    Button button;

    void Start()
    {
        GameObject ope_manager = GameObject.Find("OperationManager");
        // Parsed once at start; a non-numeric name throws here, so no listener is added.
        int title = int.Parse(this.name);
        button.onClick.AddListener(() =>
        {
            ope_manager.SendMessage("check_have_food", title);
        });
    }

    void Update()
    {
        
    }
}
