/*
 * Quits the application when Escape is pressed; the editor ignores Application.Quit.
 */
using UnityEngine;

public class Quit : MonoBehaviour {

    protected void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
