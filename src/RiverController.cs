/*
 * Spawns river blocks and clouds ahead along the z axis in response to GameController's static
 * events. Blocks come from AssetsCantroller.currentBlocks in order through blocksPointer; when the
 * list runs out the pointer wraps to 0 and AssetsCantroller regenerates the list. Each
 * OnOneBlockIsDestroy places one block distanceBetweenBlocks past the newest one and a cloud near
 * it. OnStartGame puts a zero block at the origin and chains the first block after it, and
 * OnDestroyOldBlocks clears the children of both parents.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RiverController : MonoBehaviour {

    public int blocksStartPosition;
    public float distanceBetweenBlocks;
    public GameObject clouds;
    public GameObject riverBlocks;

    private float oldPosition;
    private GameObject newBlock;
    private GameObject newCloud;

    /// <summary>
    /// Index of the next prefab to take from currentBlocks.
    /// </summary>
    private int blocksPointer;

    void OnEnable()
    {
        GameController.OnStartGame += StartGame;
        GameController.OnDestroyOldBlocks += DestroyOldBlocks;
        GameController.OnOneBlockIsDestroy += CreatNewBlock;
    }

    void OnDisable()
    {
        GameController.OnStartGame -= StartGame;
        GameController.OnDestroyOldBlocks -= DestroyOldBlocks;
        GameController.OnOneBlockIsDestroy -= CreatNewBlock;
    }

    void Start()
    {
            AssetsCantroller.Self.GenereateRandomBlocksLogic();
            
        blocksPointer = 0;
        CreatBlock(21);
    }


    void Update()
    {

    }

    void CreatNewBlock()
    {
        // CreatBlock replaces newBlock before the next line reads it, so the cloud is placed
        // relative to the block just made.
        CreatBlock(newBlock.transform.position.z);
        CreatCloud(newBlock.transform.position.z);
    }
    /// <summary>
    /// создание нового блока
    /// </summary>
    /// <param name="_pos"> - позиция предыдущего блока</param>
    void CreatBlock(float _pos)
    {
        Quaternion spawnRotation;
        // The upper bound is exclusive, so this is 1 or 2 with equal chance.
        int revers = Random.Range(1, 3);


        if (revers == 1)
        {
            spawnRotation = Quaternion.Euler(0, 0, 0);//цвет блока на противоположную корабля сторону
        }
        else
        {
            spawnRotation = Quaternion.Euler(0, 180, 0);//цвет блока равен цвету корабля
        }
        // Placed one spacing past the given z: with _pos 25 and a spacing of 10, the block sits at
        // z 35.
        newBlock = Instantiate(AssetsCantroller.Self.currentBlocks[blocksPointer], new Vector3(0, 0, _pos + distanceBetweenBlocks), spawnRotation);
        if (revers == 1)
        {
            newBlock.GetComponent<BlockController>().revers = true;
        }
        else
        {
            newBlock.GetComponent<BlockController>().revers = false;
        }


        newBlock.transform.SetParent(riverBlocks.transform);

        oldPosition = newBlock.transform.position.z;

        blocksPointer++;

        // The pointer is bumped before this check, so every prefab in the list is used once before
        // the list is regenerated.
        if (blocksPointer == AssetsCantroller.Self.currentBlocks.Count)
        {
            blocksPointer = 0;
            AssetsCantroller.Self.GenereateRandomBlocksLogic();
        }
    }
    /// <summary>
    /// создание облака
    /// </summary>
    /// <param name="_pos"> - позиция  ближнего блока</param>
    void CreatCloud(float _pos)
    {
        int _xPos = Random.Range(0, AssetsCantroller.Self.gamePos.Count);
        int _num = Random.Range(0, AssetsCantroller.Self.gamePos.Count);
        int _cloudNum = Random.Range(0, AssetsCantroller.Self.clouds.Count);

        // x is one random gamePos entry plus twice another, picked independently: with entries -2,
        // 0 and 2, picks 2 and -2 give 2 − 4 = -2; z sits 5 past the block.
        newCloud = Instantiate(AssetsCantroller.Self.clouds[_cloudNum], new Vector3(AssetsCantroller.Self.gamePos[_xPos] + (AssetsCantroller.Self.gamePos[_num] * 2), 0, _pos + 5), Quaternion.identity);
        newCloud.transform.SetParent(clouds.transform);

        // Only the cloud prefab at index 3 gets the gull sound attached to its transform.
        if (_cloudNum == 3)
        {
            SoundController.Self.GullFX(newCloud.transform);
        }
    }
    /// <summary>
    /// на старте игры
    /// </summary>
    void StartGame()
    {
        // The zero block sits at the origin, and the first chained block goes at 25 plus the
        // spacing.
        newBlock = Instantiate(AssetsCantroller.Self.zeroBlock, new Vector3(0, 0, 0), Quaternion.identity);
        newBlock.transform.SetParent(riverBlocks.transform);
            AssetsCantroller.Self.GenereateRandomBlocksLogic();

        blocksPointer = 0;
        CreatBlock(25);
    }
    /// <summary>
    /// удаление старых блоков и облаков
    /// </summary>
    void DestroyOldBlocks()
    {
        // GetComponentsInChildren includes the parent itself, so the name check keeps the
        // container while its children are destroyed at the end of the frame.
        Transform[] blocks = riverBlocks.GetComponentsInChildren<Transform>();
        foreach (Transform _trans in blocks)
        {
            if (_trans.name != "RiverBlocks")
            {
                Destroy(_trans.gameObject);
            }
        }
        Transform[] _clouds = clouds.GetComponentsInChildren<Transform>();
        foreach (Transform _trans in _clouds)
        {
            if (_trans.name != "Clouds")
            {
                Destroy(_trans.gameObject);
            }
        }
    }





}
