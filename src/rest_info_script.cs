/*
 * Disables this object's Animator at start, and the private stop_anm disables it again when
 * called.
 */
using UnityEngine;

public class rest_info_script : MonoBehaviour
{
    void Start()
    {
        GetComponent<Animator>().enabled = false;
    }
    
    void Update()
    {
        
    }

    private void stop_anm()
    {
        GetComponent<Animator>().enabled = false;
    }
}
