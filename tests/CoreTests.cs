/*
 * Checks three pieces of game logic outside the scene loop. The saved user record must round-trip
 * through PlayerPrefs, and a truncated JSON string must fall back to defaults. The MD5 helper must
 * return lowercase hex. The block-list builder on TEST must always start with 0, 1, 2 and stay
 * within its size and value ranges until ClearLogic empties it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void UserDataIsSavedAsJsonAndReadBackBrokenDataGivesDefaults()
    {
        UserController.Load();
        UserController.User.CoinsCount = 120;
        UserController.User.myShips[3] = true;
        UserController.Save();
        // Clearing User makes Load read the saved string back instead of keeping the object
        // already in memory.
        UserController.User = null;
        UserController.Load();
        Assert.Equal(120, UserController.User.CoinsCount);
        Assert.True(UserController.User.myShips[3]);

        // The JSON is cut off before its closing brace, so Load must fall back to a default record
        // with 0 coins and ship 1.
        PlayerPrefs.SetString("userData", "{\"CoinsCount\": 12");
        UserController.Load();
        Assert.Equal(0, UserController.User.CoinsCount);
        Assert.Equal(1, UserController.User.shipNumber);
    }

    [Fact]
    public void StringToMD5GivesLowercaseHex()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FirebaseLogic.StringToMD5("abc"));
    }

    [Fact]
    public void AddLogicBuildsTheBlockListAndClearLogicEmptiesIt()
    {
        TEST test = new GameObject("Test").AddComponent<TEST>();
        for (int i = 0; i < 50; i++)
        {
            test.AddLogic();
            Assert.Equal(new[] { 0, 1, 2 }, test.currentBlocks.Take(3));
            Assert.InRange(test.currentBlocks.Count, 4, 12);
            Assert.All(test.currentBlocks, b => Assert.InRange(b, 0, 9));
        }
        test.ClearLogic();
        Assert.Empty(test.currentBlocks);
    }
}
