using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 axis;
    public float speed = 1;
    // Update is called once per frame
    void Update()
    {
        // Turns speed degrees around axis every frame, so the rate follows frame rate.
        transform.Rotate(axis, speed);
    }
}
