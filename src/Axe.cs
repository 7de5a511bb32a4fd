using UnityEngine;

public class Axe : MonoBehaviour
{
    float speed;

    void Start()
    {
        speed = 4;
    }


    // Update is called once per frame
    void Update()
    {
        // Turns a fixed 4 degrees per frame, so spin follows frame rate: at 60 fps that is 240
        // degrees per second.
        transform.Rotate(Vector3.down * speed);
    }
}
