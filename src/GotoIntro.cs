/*
 * Loads the scene named Intro when the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GotoIntro : MonoBehaviour
{
	protected Button _b;
	protected void Awake()
	{
		_b = GetComponent<Button>();
		_b.onClick.AddListener(OnClick);
	}	
	protected void OnClick()
	{
		SceneManager.LoadScene("Intro");
	}
}
