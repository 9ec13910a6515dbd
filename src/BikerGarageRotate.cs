/*
 * Spins its object about the vertical axis at 10 degrees per second.
 */
using UnityEngine;

public class BikerGarageRotate : MonoBehaviour
{

    Transform tr;
    void Start()
    {
        tr = transform;
    }


    void Update()
    {
        tr.Rotate(new Vector3(0, 10 * Time.deltaTime, 0));
    }
}
