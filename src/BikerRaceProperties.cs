using UnityEngine;

public class BikerRaceProperties : MonoBehaviour
{
    public string bikername;

    /// <summary>
    /// Laps this bike has completed, counted by RaceManager.lapcompleted.
    /// </summary>
    public int laps;
}
