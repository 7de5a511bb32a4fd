/*
 * Fills one track block once, at start: it picks a coin type, may place an obstacle in a random
 * lane, may add a wind block facing the block's direction, then puts a coin in a lane the obstacle
 * doesn't use. Lanes are x offsets taken from AssetsCantroller.gamePos, and every spawned object
 * is parented to this block.
 */
using UnityEngine;

public class RockBuilder : MonoBehaviour
{
    bool rockIsBuild;
    int coinPos;
    int rockPos;
    int coinIndex;
    int rockIndex;
    bool revers;

    // Start is called before the first frame update
    void Start()
    {
        // The direction flag is read before building because the wind block copies it.
        revers = gameObject.GetComponent<BlockController>().revers;
        InstantiateNewRock();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    private void InstantiateNewRock()
    {
        rockIndex = Random.Range(0, AssetsCantroller.Self.rocks.Count);
        int coinChance = Random.Range(0, 100);
        // coinChance runs 0 to 99: only 99 gives coin 1 (1%), 96 to 98 give coin 2 (3%), and the
        // rest give coin 0.
        if (coinChance > 98)
            coinIndex = 1;
        else if (coinChance > 95)
            coinIndex = 2;
        else
            coinIndex = 0;
        rockPos = Random.Range(0, AssetsCantroller.Self.gamePos.Count);

        //Create obstacl or not
        int obstClFlag = Random.Range(0, 100);
        // complexity works as a percent chance: with complexity 30, rolls 0 to 29 build an
        // obstacle, so 30 rolls in 100.
        if (obstClFlag < GameController.Self.complexity)
        {
            rockIsBuild = true;
            

            // if ship or rock
            int shipOrRock = Random.Range(0, 100);
            // Rolls 98 and 99 give a shooting tower, but only once complexity passes 40, and
            // always in lane 1; otherwise rolls above 80 give a ship, and the rest a randomly
            // turned rock.
            if (shipOrRock > 97 && GameController.Self.complexity > 40)
            {
                rockPos = 1;
                GameObject shTower = Instantiate(AssetsCantroller.Self.shootingTower, transform.position + new Vector3(AssetsCantroller.Self.gamePos[rockPos], 0, 0), Quaternion.identity);
                shTower.transform.rotation = Quaternion.Euler(0, Random.Range(-360, 360), 0);
                shTower.transform.SetParent(transform);
            }
            else if (shipOrRock > 80)
            {
                GameObject obstacle = Instantiate(AssetsCantroller.Self.franceShip, transform.position + new Vector3(AssetsCantroller.Self.gamePos[rockPos], 0, 0), Quaternion.identity);
                obstacle.transform.SetParent(transform);

            }
            else
            {
                GameObject obstacle = Instantiate(AssetsCantroller.Self.rocks[rockIndex], transform.position + new Vector3(AssetsCantroller.Self.gamePos[rockPos], 0, 0), Quaternion.identity);
                obstacle.transform.rotation = Quaternion.Euler(0, Random.Range(-360, 360), 0);
                obstacle.transform.SetParent(transform);

            }
        }


        int forvardWalsChance = Random.Range(1, 100);
        // Rolls run 1 to 99, so only 1 to 4 add wind, about 4%.
        if (forvardWalsChance < 5)
        {
            Quaternion direction;
            if (!revers)
            {
                direction = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                direction = Quaternion.Euler(0, 180, 0);

            }
            GameObject _wind = Instantiate(AssetsCantroller.Self.wind, transform.position, direction);
            _wind.GetComponent<wideBlock>().revers = revers;
           _wind.transform.SetParent(transform);
        }

        //Coin position
        if (!rockIsBuild)
            coinPos = Random.Range(0, AssetsCantroller.Self.gamePos.Count);
        else
            do
            {
                // Re-rolls until the coin lane differs from the obstacle's lane, which after a
                // tower means anything but lane 1.
                coinPos = Random.Range(0, AssetsCantroller.Self.gamePos.Count);
            } while (coinPos == rockPos);

        GameObject coin = Instantiate(AssetsCantroller.Self.coins[coinIndex], transform.position + new Vector3(AssetsCantroller.Self.gamePos[coinPos], 0, 0), Quaternion.identity);
        coin.transform.SetParent(transform);
    }
}
