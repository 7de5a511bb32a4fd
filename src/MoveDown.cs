/*
 * Moves its object along negative z each frame at speed units per second.
 */
using UnityEngine;

public class MoveDown : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.position += new Vector3(0, 0, -1) * Time.deltaTime * speed;
    }
}
