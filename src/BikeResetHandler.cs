using UnityEngine;

/// <summary>
/// Puts a bike back on the track: at its nearest track point, facing along the track, at rest.
/// Its helpers also serve WrongDirectionHandler.
/// </summary>
public class BikeResetHandler : MonoBehaviour
{
    public Transform[] trackpoints;

    public void resetbike(Transform bike)
    {
        int i = nearest(trackpoints, bike.position);
        bike.position = trackpoints[i].position;
        // The model faces backwards: it travels along -forward.
        bike.rotation = Quaternion.LookRotation(-direction(trackpoints, i));
        bike.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    public static int nearest(Transform[] points, Vector3 pos)
    {
        int best = 0;
        for (int i = 1; i < points.Length; i++)
        {
            if (Vector3.Distance(points[i].position, pos) < Vector3.Distance(points[best].position, pos))
                best = i;
        }
        return best;
    }

    /// <summary>The track's direction at point i: toward the next point (from the one before at the end).</summary>
    public static Vector3 direction(Transform[] points, int i)
    {
        if (i == points.Length - 1)
            i--;
        return (points[i + 1].position - points[i].position).normalized;
    }
}
