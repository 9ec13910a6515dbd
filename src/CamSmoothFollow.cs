using UnityEngine;

/// <summary>
/// Follows the player's bike from behind and above, easing its distance toward targetdistance.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
    public float targetdistance = 4.5f;
    public float height = 2f;
    public float damping = 2f;

    float distance;
    Transform target;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("playerbike").transform;
        distance = targetdistance;
    }

    void LateUpdate()
    {
        distance = Mathf.Lerp(distance, targetdistance, damping * Time.deltaTime);
        // The bike travels along -forward, so behind it is +forward.
        transform.position = target.position + target.forward * distance + Vector3.up * height;
        transform.LookAt(target.position);
    }
}
