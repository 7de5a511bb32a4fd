/*
 * Opens a fixed external page in the system browser when its button handler is called; Start and
 * Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuUIController : MonoBehaviour
{

	#region
	void Start()
	{

	}

	void Update()
	{

	}
    #endregion
    #region Buttons
    public void GoToFacebookPage()
    {
        Application.OpenURL("https://web.facebook.com/ExampleGamePage");
    }
    #endregion
}
