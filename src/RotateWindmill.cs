/*
 * Spins its object about its local z axis by speed degrees every frame.
 */
using UnityEngine;

public class RotateWindmill : MonoBehaviour
{
    public float speed = 1.5f;

    private void Start()
    {

    }

    private void Update()
    {

        this.transform.Rotate(Vector3.forward * speed);
    }
}
