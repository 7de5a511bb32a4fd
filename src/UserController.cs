/*
 * Holds the player's progress and settings in one static UserData, stored as JSON in PlayerPrefs
 * under "userData". Initialize calls Load, and the other methods read user, so Load must run
 * first. Each update method changes one field and saves at once. Some of them also refresh
 * UIController elements.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Unity.Editor;

/// <summary>
/// JsonUtility saves and restores these public fields.
/// </summary>
[System.Serializable]
public class UserData
{
    public int highScoreDistance;
    public int CoinsCount;
    /// <summary>
    /// Owned flag per ship, where ship n is stored at index n - 1.
    /// </summary>
    public bool[] myShips;
    public int shipNumber = 1;
    public bool IsMusicPlay = true;
    public bool IsSoundPlay = true;

    /// <summary>
    /// Defaults: no score or coins, sound and music on, ship 1 selected and only the first of eight
    /// ships owned.
    /// </summary>
    public static UserData GenerateData()
    {
        return new UserData
        {
            highScoreDistance = 0,
            CoinsCount = 0,
            shipNumber = 1,
            IsMusicPlay = true,
            IsSoundPlay = true,
            myShips = new[] { true,
                              false,
                              false,
                              false,
                              false,
                              false,
                              false,
                              false}
        };
    }
}
public static class UserController
{
    #region Variabels
    private static UserData user;
    public static UserData User
    {
        get { return user; }
        set { user = value; }
    }
    #endregion

    #region Methods

    public static void Initialize()
    {
        UserController.Load();
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR-PROJECT-ID.firebaseio.com/");
    }

    /// <summary>
    /// An empty string means nothing was saved, and a parse exception also falls back to defaults,
    /// so user is set after this in either case.
    /// </summary>
    public static void Load()
    {
        var jsonData = PlayerPrefs.GetString("userData");

        if (jsonData.Length > 0)
        {
            try
            {
                user = (UserData)JsonUtility.FromJson(jsonData, typeof(UserData));
            }
            catch
            {
                user = UserData.GenerateData();
            }
        }
        else
        {
            user = UserData.GenerateData();
        }
    }

    public static void Save()
    {
        var json = JsonUtility.ToJson(user);
        PlayerPrefs.SetString("userData", json);
    }

    /// <summary>
    /// Only a strictly higher distance is posted, stored and saved; an equal or lower one does
    /// nothing.
    /// </summary>
    public static void CallHighScoreDistanceUpdate(int _distance)
    {
        if (user.highScoreDistance < _distance)
        {
            Services.PostScore(_distance);
            user.highScoreDistance = _distance;
            UserController.Save();
        }
    }

    /// <summary>
    /// _num is added as given, so a negative value lowers the count; the menu record text is
    /// refreshed after saving.
    /// </summary>
    public static void CallCoinsCountUpdate(int _num)
    {
        user.CoinsCount += _num;
        UserController.Save();
        UIController.Self.UpdateMenuRecordsText();
    }

    public static void CallShipNumberUpdate(int _num)
    {
        user.shipNumber = _num;
        UserController.Save();
    }

    /// <summary>
    /// _num is 1-based: buying ship 3 sets myShips[2].
    /// </summary>
    public static void BuyNewShip(int _num)
    {
        user.myShips[_num - 1] = true;
        UserController.Save();
    }

    public static void SoundSwich()
    {
        user.IsSoundPlay = !user.IsSoundPlay;
        UserController.ChackSoundMusicButtons();
        UserController.Save();
    }

    public static void MusicSwich()
    {
        user.IsMusicPlay = !user.IsMusicPlay;
        UserController.ChackSoundMusicButtons();
        UserController.Save();
    }

    /// <summary>
    /// White marks an enabled setting and black a disabled one.
    /// </summary>
    public static void ChackSoundMusicButtons()
    {
        if (user.IsSoundPlay)
        {
            UIController.Self.soundImage.color = Color.white;
        }
        else
        {
            UIController.Self.soundImage.color = Color.black;
        }

        if (user.IsMusicPlay)
        {
            UIController.Self.musicImage.color = Color.white;
        }
        else
        {
            UIController.Self.musicImage.color = Color.black;
        }
    }

    #endregion
}
