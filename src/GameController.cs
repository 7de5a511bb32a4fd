/*
 * Keeps the run's speed, steering flags and camera state in a scene-wide singleton and advances
 * them every frame. Update changes gameSpeed by play state, inputs and boost, then redraws the
 * wind indicator, reads keys and tilt, and moves the camera. UI buttons and other components write
 * the flags that Update reads (moveButton, moveLeft, moveRight, moveToFalse). Lifecycle methods
 * raise static events that components such as RiverController subscribe to. Start calls StartGame,
 * which reads ship stats from UserController and AssetsCantroller, so those must be ready before
 * this Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController : MonoBehaviour
{
    public string platformType;
    public bool move; // Флаг для запуска и остановки уровня
    public string state; //stateMenu, stateGame
    public bool playState;
    public bool supperState;


    public bool moveButton;
    public bool moveLeft;
    public bool moveRight;
    /// <summary>
    /// Seconds left during which Update forces move to true; SetMoveTrue sets it to 2, and once it
    /// drops below zero Update forces move to false every frame.
    /// </summary>
    public float moveToFalse;


    public float moveSpeedGyro;


    public float maxGameSpeed;
    /// <summary>
    /// Speed saved by PauseGame when pausing and written back when resuming.
    /// </summary>
    public float tempGameSpeed;
    public float easyModeProcent;
    public float gameSpeed;      //Скорость игры
    public float complexity;   //Количество препятствий


    public float speedL; //Скорость движения корабля влево или вправо
    public float speedR;
    public float speedD;
    public bool moveCamera;
    public Transform cameraGamePoint;
    public Transform cameraMenuPoint;


    public Image windPow;
    public bool gyroControl;
    public GameObject  touchPanelUI;


    #region Singletone
    /// <summary>
    /// Backing field for Self; Awake keeps the first instance, and any later instance only logs an
    /// error and leaves this unchanged.
    /// </summary>
    private static GameController s;
    public static GameController Self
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
            Debug.LogError("GameController is singleton");
            return;
        }
        s = this;
    }
    #endregion

    #region


    void Initialize()
    {
        UserController.Initialize();

        platformType = "AndroidUsers";

    }

    void Start()
    {
        Initialize();

        // Needs the UIController singleton to already exist when this Start runs.
        UIController.Self.UpdateMenuRecordsText();
        // Keeps the screen from dimming while the game is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        state = gameStrings.STATE_MENU;
        move = false;
        gyroControl = true;
        moveCamera = true;
        // StartGame sets playState to true, but the next line sets it back to false, so the first
        // run begins in the non-playing branch of Update.
        StartGame();
        playState = false;
        supperState = false;
    }

    void Update()
    {
        if (playState == true)
        {
            if (supperState == false)
            {
                // Exponential decay of 35% per second: at 60 fps a speed of 10 loses 10 × 0.0167 ×
                // 0.35 ≈ 0.058 in one frame.
                gameSpeed -= gameSpeed * Time.deltaTime * 0.35f;
            }
             
        }
        else
        {
            // While not playing, gameSpeed is reset to 1.5 every frame.
            gameSpeed = 1.5f;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            move = true;
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            move = false;
        }


        // Runs after the Space key checks, so this block decides the final value of move in each
        // frame.
        if (moveToFalse >= 0)
        {
            moveToFalse -= Time.deltaTime;
            if (move == false)
            {
                move = true;
            }
        }
        else if (moveToFalse < 0)
        {
            move = false;
        }


        if (moveButton == true && gyroControl == false && supperState == false)
        {
            // Closes a share of the gap to maxGameSpeed equal to 2 × deltaTime: with max 8, speed
            // 2 and deltaTime 0.02, speed rises by 0.24.
            gameSpeed += (maxGameSpeed - gameSpeed) * Time.deltaTime * 2;
        }
        // Drawn after the speed update so the bar reflects this frame's value.
        WindPowControl();

        KeyCodeControl();
        // Runs after KeyCodeControl, so when tilt control is on, a tilt past the threshold
        // overrides the arrow-key flags set this frame.
        GyroControl();
        if (moveCamera)
        {
            MoveCamera();
        }
    }

    /// <summary>
    /// The camera flies to the game point before a run and to the menu point otherwise; on arrival
    /// the interim state becomes the one it leads to.
    /// </summary>
    void MoveCamera()
    {
        Transform point = state == gameStrings.STATE_BEFORE_GAME ? cameraGamePoint : cameraMenuPoint;
        Transform cameraTransform = Camera.main.transform;
        // Moves at 10 units per second; MoveTowards returns the target once it is within one step,
        // so the exact equality check below is reached.
        cameraTransform.position = Vector3.MoveTowards(cameraTransform.position, point.position, 10 * Time.deltaTime);
        if (cameraTransform.position == point.position)
        {
            moveCamera = false;
            if (state == gameStrings.STATE_BEFORE_GAME)
            {
                state = gameStrings.STATE_GAME;
            }
            else if (state == gameStrings.STATE_BEFORE_MENU)
            {
                state = gameStrings.STATE_MENU;
            }
        }
    }

    #endregion
    private void GyroControl()
    {
        if (gyroControl)
        {
            // A tilt of about 12 degrees passes the threshold of 2; tilting left steers left.
            moveSpeedGyro = -Input.acceleration.x * 10;
            if (moveSpeedGyro > 2)
            {
                moveRight = false;
                moveLeft = true;
            }
            else if (moveSpeedGyro < -2)
            {
                moveRight = true;
                moveLeft = false;
            }
            else if (moveSpeedGyro > -1 && moveSpeedGyro < 1)
            {
                // Tilt readings between 1 and 2 in size match no branch, so the previous direction
                // is held until the reading returns near zero.
                moveRight = false;
                moveLeft = false;
            }
        }
    }
    void KeyCodeControl()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            moveButton = true;
        }

        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            moveButton = false;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            moveLeft = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            moveLeft = false;
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            moveRight = true;
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            moveRight = false;
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            // Releasing Space also ends the key-driven move in Update, so one press does both.
            gyroControl = !gyroControl;
        }
    }

    void WindPowControl()
    {
        // Bottom edge rises from 0 to 700 as gameSpeed goes from 0 to maxGameSpeed, and the bar is
        // 100 wide and 100 tall: at half of max it spans 350 to 450.
        windPow.GetComponent<RectTransform>().offsetMin = new Vector2(-50, gameSpeed * 700 / maxGameSpeed);
        windPow.GetComponent<RectTransform>().offsetMax = new Vector2(50, gameSpeed * 700 / maxGameSpeed + 100);

    }
    // кнопки управления/////////////////////////////////////////////
    #region
    public void GoButtonDown()
    {
        moveButton = true;
    }

    public void GoButtonUp()
    {
        moveButton = false;
    }

    public void LeftButtonDown()
    {
        moveLeft = true;
    }

    public void LeftButtonUp()
    {
        moveLeft = false;
    }

    public void RightButtonDown()
    {
        moveRight = true;

    }

    public void RightButtonUp()
    {
        moveRight = false;
    }

    public void SetMoveTrue()
    {
        // Keeps move true for the next 2 seconds of Update.
        moveToFalse = 2f;
    }

    public void BlowIntensityCalc()
    {
        // Same approach to maxGameSpeed as the boost in Update but twice as strong; it uses
        // deltaTime, so each call adds one frame-sized step.
        gameSpeed += (maxGameSpeed - gameSpeed) * Time.deltaTime * 4;
    }

    public void SetControlType(bool _set)
    {
        gyroControl = _set;
        // Direction flags are cleared so a held direction from the old control mode doesn't carry
        // over.
        moveLeft = false;
        moveRight = false;
        if (gyroControl == false)
        {
            // The on-screen touch panel is shown only when tilt control is off.
            touchPanelUI.SetActive(true);
        }
        else
        {
            touchPanelUI.SetActive(false);
        }
    }




    #endregion
    // ПАУЗА == остановка и продолжение игры

    #region
    public delegate void VoidDelegate();
    /// <summary>
    /// Static events: subscribers don't need a reference to the instance, and each is raised only
    /// by the matching method below after a null check.
    /// </summary>
    public static event VoidDelegate OnGameOver;
    public static event VoidDelegate OnStartGame;
    public static event VoidDelegate OnPauseGame;
    public static event VoidDelegate OnDestroyOldBlocks;
    public static event VoidDelegate OnOneBlockIsDestroy;
    public static event VoidDelegate OnDestroyCoin;
    public static event VoidDelegate OnSetNewShip;

    public void PauseGame()
    {
        // Toggles, so the same call pauses and resumes; OnPauseGame is raised in both directions.
        playState = !playState;

        if (playState == false)
        {
            tempGameSpeed = gameSpeed;
            gameSpeed = 0;
        }
        else
        {
            gameSpeed = tempGameSpeed;
        }

        if (OnPauseGame != null)
        {
            OnPauseGame();
        }
    }


    #endregion
    // ИГРА --- Запуск и остановка.. новая и прошлая игра все там происходит в общем-----------

    #region
    public void GameOver()
    {
        // PauseGame toggles, so this pauses only if the game is currently playing.
        PauseGame();
        // int.Parse throws if the distance text isn't a plain integer, which would stop the rest
        // of this method.
        UserController.CallHighScoreDistanceUpdate(int.Parse(UIController.Self.DistanceCounter.text));
        UIController.Self.UpdateMenuRecordsText();
        if (OnGameOver != null)
        {
            OnGameOver();
        }
        SynchronizationWithCloudData();
    }

    public void StartGame()
    {
        // shipNumber counts from 1, hence the -1 index; all three lateral speeds come from the
        // same shipLRSpeed entry.
        speedL = AssetsCantroller.Self.shipLRSpeed[UserController.User.shipNumber - 1];
        speedR = AssetsCantroller.Self.shipLRSpeed[UserController.User.shipNumber - 1];
        speedD = AssetsCantroller.Self.shipLRSpeed[UserController.User.shipNumber - 1];
        easyModeProcent = 30;
        complexity = 20;
        // Top speed is the ship's table value plus 3.
        maxGameSpeed = AssetsCantroller.Self.shipSpeed[UserController.User.shipNumber - 1] + 3;
        playState = true;

        if (OnStartGame != null)
        {
            OnStartGame();
        }

    }

    public void DestroyOldBlocks()
    {
        if (OnDestroyOldBlocks != null)
        {
            OnDestroyOldBlocks();
        }
    }

    public void OneBlockIsDestroy()
    {
        if (OnOneBlockIsDestroy != null)
        {
            OnOneBlockIsDestroy();
        }
    }
    public void DestroyCoin()
    {
        if (OnDestroyCoin != null)
        {
            OnDestroyCoin();
        }
    }

    public void SetNewShip()
    {
        if (OnSetNewShip != null)
        {
            OnSetNewShip();
        }
    }


    #endregion

    #region CloudControl

    public void SynchronizationWithCloudData()
    {
        FirebaseLogic.SynchronizationWithCloudData();
    }
    #endregion


}
