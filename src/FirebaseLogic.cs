/*
 * Keeps the local UserData and a Firebase Realtime Database copy in step, under a path of the
 * platform type and then the signed-in social user's name. Both sync and save return early when
 * there is no network route or the user name is rejected. SynchronizationWithCloudData reads the
 * stored node and either adopts the cloud record or pushes the local one through SaveData.
 * SaveFormat wraps the user JSON so it lands under a myUserData child.
 */
using Firebase.Database;
using Firebase.Extensions;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class FirebaseLogic
{
    static void SaveData(UserData _userTemp)
    {
        if (!InternetAccess())
        {
            return;
        }

        if (!CheckUserName())
        {
            return;
        }

        try
        {
            DatabaseReference mRef = FirebaseDatabase.DefaultInstance.RootReference;
            // The user record is serialized to a JSON string first and then wrapped, so the stored
            // node holds myUserData as an escaped string that the synchronization parses again.
            SaveFormat saveValue = new SaveFormat(JsonUtility.ToJson(_userTemp));
            string jsonData = JsonUtility.ToJson(saveValue);
            mRef.Child(GameController.Self.platformType).Child(Social.localUser.userName).SetRawJsonValueAsync(jsonData);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error SaveToFirebase: " + ex.Message);
        }
    }

    public static void SynchronizationWithCloudData()
    {
        if (!InternetAccess())
        {
            return;
        }

        if (!CheckUserName())
        {
            return;
        }

        Debug.Log("SynchronizationWithCloudData");

        try
        {
            // The continuation runs on the main thread, as it touches UserController and
            // UIController.
            FirebaseDatabase.DefaultInstance.
                GetReference(GameController.Self.platformType).
                Child(Social.localUser.userName).
                GetValueAsync().ContinueWithOnMainThread(task =>
                {
                    if (task.IsFaulted)
                    {
                        Debug.Log("Error SynchronizationWithCloudData");
                    }
                    else if (task.IsCompleted)
                    {
                        Debug.Log("Sucses");

                        DataSnapshot snapshot = task.Result;
                        // A missing myUserData child means nothing is stored for this user yet, so
                        // the local record is uploaded instead.
                        if (snapshot.Child("myUserData").Value == null)
                        {
                            SaveData(UserController.User);
                            return;
                        }

                        UserData userTemp = JsonUtility.FromJson<UserData>(snapshot.Child("myUserData").Value.ToString());

                        // A zero highScoreDistance counts as no local progress, so the cloud
                        // record replaces the local one and is persisted; otherwise the local
                        // record overwrites the cloud copy.
                        if (UserController.User.highScoreDistance == 0)
                        {
                            UserController.User = userTemp;
                            UserController.Save();
                            UIController.Self.UpdateMenuRecordsText();
                            Debug.Log("if");
                        }
                        else
                        {
                            Debug.Log("else");
                            userTemp = UserController.User;
                            SaveData(userTemp);
                        }
                    }
                });
        }
        catch (Exception ex)
        {
            Debug.LogError("Error LoadFromFirebase: " + ex.Message);
        }
    }

    public static string StringToMD5(string s)
    {
        byte[] asciiBytes = ASCIIEncoding.ASCII.GetBytes(s);
        byte[] hashedBytes = MD5.Create().ComputeHash(asciiBytes);
        // BitConverter yields pairs like "AB-0F"; removing dashes and lowering gives a
        // 32-character lowercase hex string for the 16-byte digest.
        string hashedString = BitConverter.ToString(hashedBytes).Replace("-", string.Empty).ToLower();
        return hashedString;
    }
    
    static bool CheckUserName()
    {
        // Rejects an empty or null name and the literal name below; a rejected name stops both
        // save and sync.
        if (Social.localUser.userName == string.Empty ||
            Social.localUser.userName == null ||
            Social.localUser.userName == "Lerpz")
        {
            return false;
        }
        return true;
    }

    public static bool InternetAccess()
    {
        // Only reports whether a network route exists, not whether Firebase answers.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}

public class SaveFormat
{
    public string myUserData;

    public SaveFormat()
    {
        myUserData = "Valu of my data";
    }

    public SaveFormat(string _myUserData)
    {
        myUserData = _myUserData;
    }
}
