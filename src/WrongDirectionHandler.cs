using UnityEngine;

public class WrongDirectionHandler : MonoBehaviour
{
    public static bool wrongDir;
    public Transform[] trackpoints;

    /// <summary>wrongDir: the bike heads against the track at its nearest track point.</summary>
    public void checkDirection(Transform bike)
    {
        int i = BikeResetHandler.nearest(trackpoints, bike.position);
        // The bike travels along -forward.
        wrongDir = Vector3.Dot(-bike.forward, BikeResetHandler.direction(trackpoints, i)) < 0;
    }
}
