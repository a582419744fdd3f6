/*
 * Deactivates its own GameObject through stop_this; Start and Update do nothing.
 */
using UnityEngine;
public class batpoint_script : MonoBehaviour
{
    void Start () {
			
    }

	void Update () {
		
	}

    void stop_this()
    {
        gameObject.SetActive(false);
    }
}
