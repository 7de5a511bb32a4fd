using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's asset table: the ships with an entry per ship in each list, and the prefabs that
/// the river is built from.
/// </summary>
public class AssetsCantroller : MonoBehaviour
{
    [Header("Ships")]
    public List<GameObject> ships;
    public List<int> shipPrice;
    public List<float> shipLRSpeed;
    public List<float> shipSpeed;
    public List<int> shipLife;
    public List<float> shipSupperModeTime;
    public List<GameObject> buyMeButtons;

    [Header("River")]
    public List<GameObject> riverBlocks;
    public GameObject zeroBlock;
    public List<GameObject> currentBlocks = new List<GameObject>();
    public List<float> gamePos;
    public List<GameObject> clouds;
    public List<GameObject> rocks;
    public List<GameObject> coins;   // монета, топор, сердце
    public GameObject shootingTower;
    public GameObject franceShip;
    public GameObject wind;
    public GameObject bullet;

    #region Singletone
    private static AssetsCantroller s;
    public static AssetsCantroller Self
    {
        get
        {
            return s;
        }
    }

    private void Awake()
    {
        if (s != null)
        {
            Debug.LogError("AssetsCantroller is singleton");
            return;
        }
        s = this;
    }
    #endregion

    /// <summary>
    /// Every generated list starts with the first three blocks, then 1 to 9 random ones.
    /// </summary>
    public void GenereateRandomBlocksLogic()
    {
        currentBlocks.Clear();
        int rnd = Random.Range(1, 10);
        currentBlocks.Add(riverBlocks[0]);
        currentBlocks.Add(riverBlocks[1]);
        currentBlocks.Add(riverBlocks[2]);

        for (int i = 0; i < rnd; i++)
        {
            currentBlocks.Add(riverBlocks[Random.Range(0, riverBlocks.Count)]);
        }
    }
}
