/*
 * State names held as string constants: game, menu, pause and shop, plus before-game and
 * before-menu states.
 */
using UnityEngine;

public class gameStrings
{
    public const string STATE_GAME = "stateGame";
    public const string STATE_MENU = "stateMenu";
    public const string STATE_PAUSE = "statePause";
    public const string STATE_SHOP = "stateShop";
    public const string STATE_BEFORE_GAME = "stateBeforeGame";
    public const string STATE_BEFORE_MENU = "stateBeforeMenu";
}
