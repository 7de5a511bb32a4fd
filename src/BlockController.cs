using UnityEngine;

/// <summary>
/// A river block: it moves toward the ship at the game speed and, once well behind it, counts as
/// passed and goes.
/// </summary>
public class BlockController : MonoBehaviour
{
    public bool revers;
    public float destroyPosition = -30;

    void Update()
    {
        transform.position += new Vector3(0, 0, -1) * GameController.Self.gameSpeed * Time.deltaTime;
        if (transform.position.z < destroyPosition)
        {
            GameController.Self.OneBlockIsDestroy();
            Destroy(gameObject);
        }
    }
}
