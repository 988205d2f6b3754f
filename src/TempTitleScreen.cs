/*
 * Draws a Start button that loads the "Intro" scene and a text field listing the controls, both
 * with immediate-mode GUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempTitleScreen : MonoBehaviour {

    protected void OnGUI()
    {
        // A 100 by 100 button centred on screen: on a 1920 wide screen it starts at x = 960 - 50 =
        // 910.
        if (GUI.Button(new Rect(Screen.width * 0.5f - 50f, Screen.height * 0.5f - 50, 100, 100), "Start"))
        {
            SceneManager.LoadScene("Intro");
        }

        GUI.TextField(new Rect(Screen.width * 0.5f - 500f, Screen.height * 0.5f - 300, 1000, 100), "WASD - Move    'P' or MouseLeft - Punch      'L' or MouseRight - Laser Eyes    LeftShift - Block");
    }
}
