using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class batpoint_script : MonoBehaviour
{
    public batpoint_script()
    {
    }
    void Start () {
			
    }

	void Update () {
		
	}

    /// <summary>
    /// Deactivating the object also stops its Update and hides its children.
    /// </summary>
    void stop_this()
    {
        gameObject.SetActive(false);
    }
}
