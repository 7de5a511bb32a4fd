using UnityEngine;

public class Hearth : MonoBehaviour
{
    float speed;

    void Start()
    {
        speed = 4;
    }


    // Update is called once per frame
    void Update()
    {
        // Turns 4 degrees per frame, the same as Coin, so the rate depends on frame rate.
        transform.Rotate(Vector3.up * speed);
    }
}
