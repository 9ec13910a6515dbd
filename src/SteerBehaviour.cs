using UnityEngine;

/// <summary>
/// Steers an opponent along the track points, moving on to the next one when near (round the list).
/// </summary>
public class SteerBehaviour : MonoBehaviour
{
    public Transform[] trackpoints;
    public float neardistance = 15f;

    /// <summary>-1..1: the angle to the next point over 180 degrees, negative to the right, as
    /// OpponentBikerControl turns right on negative steer.</summary>
    [HideInInspector] public float inputsteer;

    int next;

    void FixedUpdate()
    {
        Vector3 pos = transform.position;
        if (Vector3.Distance(pos, trackpoints[next].position) < neardistance)
            next = (next + 1) % trackpoints.Length;
        Vector3 to = trackpoints[next].position - pos;
        // The bike travels along -forward; the cross product's y is positive for a point to the right.
        Vector3 heading = -transform.forward;
        inputsteer = -Mathf.Atan2(Vector3.Cross(heading, to).y, Vector3.Dot(heading, to)) / Mathf.PI;
    }
}
