/*
 * Keeps the finish line hidden until a racer passes this trigger.
 */
using UnityEngine;

public class FinishLineEnabler : MonoBehaviour
{
    public GameObject finishline;

    void Start()
    {
        finishline.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        try
        {
            // A racer's colliders sit three levels below the object that carries
            // BikerRaceProperties. Any exception, such as fewer than three parents, is ignored.
            Transform otherparent = other.gameObject.transform.parent.parent.parent;
            BikerRaceProperties bkrp = otherparent.GetComponent<BikerRaceProperties>();
            if (bkrp != null)
            {
                finishline.SetActive(true);
            }
        }
        catch
        {
        }
    }
}
