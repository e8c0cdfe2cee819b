/*
 * Hides the help panel once a "panel" key exists, which is saved on quit, so the panel shows on
 * first launch; showPanel toggles it.
 */
using UnityEngine;

public class HowTo : MonoBehaviour {

	public GameObject go;
    // Use this for initialization
	void Start () {
        if (PlayerPrefs.HasKey("panel"))
        {
            go.SetActive(false);   
        }
        else
        {
            go.SetActive(true);
        }
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void showPanel()
    {
        if (!go.activeInHierarchy)
        {
            go.SetActive(true);
        }
        else
        {
            go.SetActive(false);
        }
    }

    void OnApplicationQuit()
    {
        // Only the key's presence matters to Start, not its value.
        PlayerPrefs.SetInt("panel", 1);
    }
}
