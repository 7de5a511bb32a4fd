/*
 * Holds integer block lists and builds a random currentBlocks list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEST : MonoBehaviour
{
    public List<int> villageBlocks = new List<int>();
    public List<int> forestBlocks = new List<int>();
    public List<int> filedBlocks = new List<int>();

    public List<int> currentBlocks = new List<int>();

    // Use this for initialization
    void Start()
    {
        currentBlocks.Add(1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClearLogic()
    {
        currentBlocks.Clear();
    }

    public void AddLogic()
    {
        currentBlocks.Clear();
        // Integer Random.Range excludes its upper bound, so rnd is 1 to 9 and each extra value is
        // 0 to 9; an rnd of 4 gives seven entries.
        int rnd = Random.Range(1, 10);
        currentBlocks.Add(0);
        currentBlocks.Add(1);
        currentBlocks.Add(2);

        for (int i = 0; i < rnd; i++)
        {
            currentBlocks.Add(Random.Range(0, 10));
        }
    }
}
