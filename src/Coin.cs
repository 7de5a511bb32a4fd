/*
 * Spins the coin four degrees a frame; while supperState holds, once its z drops below 0 it
 * notifies GameController and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    float speed;

    void Start()
    {
        speed = 4;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * speed);

        if (GameController.Self.supperState)
        {
            if (transform.position.z < 0)
            {
                GameController.Self.DestroyCoin();
                Destroy(gameObject);
            }
        }
    }
}
