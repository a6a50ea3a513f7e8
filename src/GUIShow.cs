/*
 * Hides the renderers of the listed GUI elements when the scene starts and shows them again once
 * this object is destroyed.
 */
using UnityEngine;

public class GUIShow : MonoBehaviour
{
    public GameObject guii;
    public GameObject[] guiElements;

	// Use this for initialization
	void Start () {
	    for (int i = 0; i < guiElements.Length; i++)
        {
            guiElements[i].GetComponent<Renderer>().enabled = false;
        }
	}

    void OnDestroy()
    {
        for (int i = 0; i < guiElements.Length; i++)
        {
            guiElements[i].GetComponent<Renderer>().enabled = true;
        }
        
    }
}
