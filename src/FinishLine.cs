using UnityEngine;

/// <summary>
/// Counts a lap for each bike that crosses it; FinishLineEnabler shows it once a bike has passed
/// halfway.
/// </summary>
public class FinishLine : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // The bike root is three parents above its collider, as FinishLineEnabler finds it; other
        // colliders (the wheels) have no such root or no race properties.
        Transform root = other.transform;
        for (int i = 0; i < 3 && root != null; i++)
            root = root.parent;
        BikerRaceProperties bkrp = root == null ? null : root.GetComponent<BikerRaceProperties>();
        if (bkrp != null)
            GameObject.FindGameObjectWithTag("racemanager").GetComponent<RaceManager>().lapcompleted(bkrp);
    }
}
