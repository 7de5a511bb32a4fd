/*
 * Component whose only data is a public revers flag, false by default.
 */
using UnityEngine;

public class wideBlock : MonoBehaviour
{
    public bool revers = false;

    void Start()
    {

    }

    void Update()
    {

    }
}
