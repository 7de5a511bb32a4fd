/*
 * String constants that name three coin packs of increasing size.
 */
using UnityEngine;

public class ConstStringHandler
{
    public const string SMALL_COINS_PACK = "small_coins_pack";
    public const string MEDIUM_COINS_PACK = "medium_coins_pack";
    public const string LARGE_COINS_PACK = "large_coins_pack";
}
