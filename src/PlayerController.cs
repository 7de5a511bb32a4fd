/*
 * Drives the player's ship during a run and the kraken that chases it. Each frame it steers the
 * ship toward x = -3, 3 or back to 0 from GameController flags, and keeps the kraken trailing
 * behind. Trigger contacts change life, coins or lateral speeds, or start a timed super mode. The
 * life, distance and coin counters are kept here and written into UIController text. Handlers for
 * GameController events are added in OnEnable and removed in OnDisable, so they fire only while
 * the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Firebase;
using Firebase.Database;

public class PlayerController : MonoBehaviour
{
    [Header("Ships settings")]
    public int MaxLife_1;
    public int MaxLife_2;
    public int MaxLife_3;
    /// <summary>
    /// Per-run counters, reset in Initialization; the increment counts are multipliers for the
    /// distance thresholds in OneBlockIsDestroy.
    /// </summary>
    private int life, maxLife, lifeIncrementCount;
    private int distance, distanceIncrementCount;
    private int coins, speedIncrementCount;

    

    [Space]
    public Collider shipCollider;
    public GameObject myShip;
    public GameObject kraken;
    public GameObject supperModeObject;
    public GameObject supperModeParticle;
    public Animator animPlayer;
    public Animator animKraken;

    
    private void OnEnable()
    {
        GameController.OnStartGame += Initialization;
        GameController.OnOneBlockIsDestroy += OneBlockIsDestroy;
        GameController.OnDestroyCoin += OneCoinIsDestroy;
        GameController.OnSetNewShip += SetCurrentShip;
        GameController.OnPauseGame += PauseGame;
        GameController.OnGameOver += GameOver;
        
        
    }
    private void OnDisable()
    {
        GameController.OnStartGame -= Initialization;
        GameController.OnOneBlockIsDestroy -= OneBlockIsDestroy;
        GameController.OnDestroyCoin -= OneCoinIsDestroy;
        GameController.OnSetNewShip -= SetCurrentShip;
        GameController.OnPauseGame -= PauseGame;
        GameController.OnGameOver -= GameOver;

    }
    // Start is called before the first frame update
    void Start()
    {
        // Runs the same reset as OnStartGame so the first run starts from a full life and zeroed
        // counters.
        Initialization();
    }
    void Initialization()
    {
        // Replaces the ship model first so animPlayer points at the new ship's Animator before its
        // bools are reset below.
        SetCurrentShip();
        // Ship
        maxLife = AssetsCantroller.Self.shipLife[UserController.User.shipNumber - 1];
        lifeIncrementCount = 1;
        distanceIncrementCount = 1;
        speedIncrementCount = 1;


        life = maxLife;
        distance = 0;
        coins = 0;
        UIController.Self.lifeCounter.text = life.ToString();
        UIController.Self.CoinCounter.text = coins.ToString();
        UIController.Self.DistanceCounter.text = distance.ToString();

        animPlayer.SetBool("blow", false);
        animPlayer.SetBool("over", false);
        animKraken.SetBool("end", false);

        // The kraken starts 18 units behind the origin on z.
        kraken.transform.position = new Vector3(0, 0, -18);
    }
    private void PauseGame()
    {
        animPlayer.SetBool("blow", false);
        animPlayer.SetBool("over", false);
        animKraken.SetBool("end", false);
    }
    private void GameOver()
    {
        animPlayer.SetBool("blow", false);
        animPlayer.SetBool("over", false);
        animKraken.SetBool("end", false);
    }
    // Update is called once per frame
    void Update()
    {
       if (GameController.Self.playState)
        {
            if (GameController.Self.moveLeft)
            {
                // Speed is the lateral speed plus a tenth of gameSpeed, so speedL 5 with gameSpeed
                // 20 gives 7 units per second; MoveTowards stops at the target without
                // overshooting.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(-3, 0, 0), (GameController.Self.speedL + GameController.Self.gameSpeed/10) * Time.deltaTime);
            }
            if (GameController.Self.moveRight)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(3, 0, 0), (GameController.Self.speedR +  GameController.Self.gameSpeed/10) * Time.deltaTime);
            }
            // With no steering input the ship drifts back to the centre at half speedD.
            if (!GameController.Self.moveLeft && !GameController.Self.moveRight && transform.position != Vector3.zero)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, 0, 0), (GameController.Self.speedD/2) * Time.deltaTime);
            }
            ShipBlowAnimSet();
            KrakenDistance();
            
        }
        
        // In the menu the ship recentres and the kraken returns to its resting offset.
        if (GameController.Self.state == gameStrings.STATE_MENU)
        {
            if (transform.position != Vector3.zero)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, 0, 0), (GameController.Self.speedD / 2) * Time.deltaTime);
            }
            if(kraken.transform.position!= new Vector3(0,0,-18))
            {
                kraken.transform.position = Vector3.MoveTowards(kraken.transform.position, transform.position + new Vector3(0,0,-18), 0.5f * GameController.Self.speedD * Time.deltaTime);
            }
            
        }
    }
    void KrakenDistance()
    {
        if (GameController.Self.playState)
        {
            // The target sits gameSpeed + 2 units behind the ship, so a faster run pushes the
            // kraken back; at gameSpeed 5 it aims 7 units behind, closing at a quarter of speedD.
            kraken.transform.position = Vector3.MoveTowards(kraken.transform.position, transform.position + new Vector3(0, 0, -GameController.Self.gameSpeed - 2), 0.25f * GameController.Self.speedD * Time.deltaTime);
            float d = Vector3.Distance(transform.position, kraken.transform.position);
            // Within 2.2 units the kraken takes all remaining life; later frames in range do
            // nothing because DecrimentLife needs life above 0.
            if (d < 2.2f)
            {
                DecrimentLife(life);
                Debug.Log("You lose");
            }
        }
       
    }
    void ShipBlowAnimSet()
    {
        // Blow animation plays above 75% of the top speed; with maxGameSpeed 20 that means
        // gameSpeed over 15.
        if (GameController.Self.gameSpeed > GameController.Self.maxGameSpeed*0.75f)
        {
            animPlayer.SetBool("blow", true);
        }
        else
        {
            animPlayer.SetBool("blow", false);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Pickups and hazards affect stats only during play; in menu or shop they are just
        // removed.
        if (GameController.Self.state == gameStrings.STATE_GAME)
        {
            if (other.tag == "Enemy")
            {
                Destroy(other.gameObject);
                DecrimentLife(1);
            }
            if (other.tag == "Tower")
            {
                Destroy(other.gameObject);
                DecrimentLife(life);
            }
            if (other.tag == "Wind")
            {
                // Wind skews the base lateral speed s by (8 - shipNumber) * 0.06: ship 1 gives
                // 0.42, so s = 5 becomes 7.1 on one side and 2.9 on the other, while ship 7 shifts
                // only 6%.
                float s = AssetsCantroller.Self.shipLRSpeed[UserController.User.shipNumber - 1];
                // revers swaps which side is pushed faster.
                if (!other.GetComponent<wideBlock>().revers)
                {
                    GameController.Self.speedL = s + s * ((8 - UserController.User.shipNumber) * 0.06f);
                    GameController.Self.speedR = s - s * ((8 - UserController.User.shipNumber) * 0.06f);
                }
                else
                {
                    GameController.Self.speedL = s - s * ((8 - UserController.User.shipNumber) * 0.06f);
                    GameController.Self.speedR = s + s * ((8 - UserController.User.shipNumber) * 0.06f);
                }
            }
            if (other.tag == "Coin")
            {
                Destroy(other.gameObject);
                OneCoinIsDestroy();
            }
            if (other.tag == "Hearth")
            {
                Destroy(other.gameObject);
                OneHearthIsDestroy();
            }
            if (other.tag == "Axe")
            {
                Destroy(other.gameObject);
                // Super mode sets speed to 50 and turns off the collider; DecrimentLife also
                // ignores damage while supperState is set.
                GameController.Self.supperState = true;
                GameController.Self.gameSpeed = 50;
                shipCollider.enabled = false;
                supperModeObject.SetActive(true);
                supperModeParticle.SetActive(true);
                // After shipSupperModeTime seconds supperState clears, and ColliderToOn restores
                // the collider, speed 5 and visuals 3 seconds later.
                StartCoroutine(SupperStateToOff());
            }
        }
        else if (GameController.Self.state == gameStrings.STATE_MENU || GameController.Self.state == gameStrings.STATE_SHOP)
        {
            if (other.tag == "Tower"|| other.tag == "Enemy" || other.tag == "Coin" || other.tag == "Axe" || other.tag == "Hearth")
            {
                Destroy(other.gameObject);
            }
        }
        
        
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Wind")
        {
            // Leaving the wind resets both lateral speeds to 5.
            GameController.Self.speedL = 5;
            GameController.Self.speedR = 5;
        }
    }
    IEnumerator SupperStateToOff()
    {
        yield return new WaitForSeconds(AssetsCantroller.Self.shipSupperModeTime[UserController.User.shipNumber - 1]);
        GameController.Self.supperState = false;
        StartCoroutine(ColliderToOn());
    }
    IEnumerator ColliderToOn()
    {
        yield return new WaitForSeconds(3f);
        shipCollider.enabled = true;
        GameController.Self.gameSpeed = 5f ;
        supperModeObject.SetActive(false);
        supperModeParticle.SetActive(false);
    }
    void DecrimentLife(int _demag)
    {
        if (!GameController.Self.supperState)
        {
            // From positive life a hit of 1 or of the whole life lands exactly on 0, which the
            // equality check below relies on.
            if (life > 0)
            {
                life -= _demag;
                // Each hit drops the speed back to 5 and plays the hit animations, which
                // WaitEndAnim clears after 3 seconds.
                GameController.Self.gameSpeed = 5f;
                animPlayer.SetBool("over", true);
                animKraken.SetBool("end", true);
                StartCoroutine(WaitEndAnim());
                SoundController.Self.LifeFX();

                if (life == 0)
                {
                    // Run coins are reported first; GameController.GameOver follows after one
                    // second.
                    UserController.CallCoinsCountUpdate(coins);
                    StartCoroutine(WaitEndGame());
                }
                UIController.Self.lifeCounter.text = life.ToString();
            }
            
        }
    }
    IEnumerator WaitEndGame()
    {
        yield return new WaitForSeconds(1f);
        GameController.Self.GameOver();
    }
    void IncrementLife(int _life)
    {
        // Adds without a maxLife cap, unlike hearth pickups.
        life += _life;
        UIController.Self.lifeCounter.text = life.ToString();
    }
    IEnumerator WaitEndAnim()
    {
        yield return new WaitForSeconds(3f);
        animPlayer.SetBool("over", false);
        animKraken.SetBool("end", false);

    }
    void OneBlockIsDestroy()
    {
        distance++;
        UIController.Self.DistanceCounter.text = distance.ToString();
        // Complexity rises at distances 10, 20, 30 and so on, up to 100; distanceIncrementCount
        // moves the threshold forward.
        if (distance == 10 * distanceIncrementCount && GameController.Self.complexity != 100)
        {
            GameController.Self.complexity++;
            distanceIncrementCount++;
        }
        // Every 20 blocks the top speed rises by 1, skipped when gameSpeed currently equals it.
        if (distance == 20 * speedIncrementCount && GameController.Self.gameSpeed != GameController.Self.maxGameSpeed)
        {
            GameController.Self.maxGameSpeed++;
            speedIncrementCount++;
        }

    }
    void OneCoinIsDestroy()
    {
        coins++;
        UIController.Self.CoinCounter.text = coins.ToString();
        SoundController.Self.CoinFX();
    }
    void OneHearthIsDestroy()
    {
        SoundController.Self.CoinFX();
        // A hearth heals one point but never above maxLife; the sound plays either way.
        if (life!= maxLife)
        {
            life++;
            UIController.Self.lifeCounter.text = life.ToString();
        }
        lifeIncrementCount++;
    }
    public void SetCurrentShip()
    {
        // Removes the old model, then instantiates the prefab at index shipNumber - 1 as a child
        // at the player's local origin.
        Destroy(myShip);
        for(int i = 0; i < AssetsCantroller.Self.ships.Count; i++)
        {
            if(i == UserController.User.shipNumber - 1)
            {
                myShip = Instantiate(AssetsCantroller.Self.ships[i], Vector3.zero, Quaternion.identity);
                animPlayer = myShip.GetComponentInChildren<Animator>();
                myShip.transform.SetParent(transform);
                myShip.transform.localPosition = Vector3.zero;
            }
        }
    }
    
    
}
