/*
 * Scene-wide singleton that switches scenes by build index: LoadGameScene loads index 1 and
 * LoadPortScene loads index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{

    #region
    private static SceneController s;
    public static SceneController Self
    {
        get
        {
            return s;
        }
    }

    /// <summary>
    /// A second instance only logs an error; Self keeps pointing at the first.
    /// </summary>
    private void Awake()
    {

        if (s != null)
        {
            Debug.LogError("SceneController is singleton");
            return;
        }
        s = this;

    }
    #endregion


    #region loadScene
    public void LoadGameScene()
    {
        SceneManager.LoadScene(1);
    }

    public void LoadPortScene()
    {
        SceneManager.LoadScene(0);
    }



    #endregion

}
