using UnityEngine;

/// <summary>
/// A marker component. Track and TrackBuilder read only its transform position.
/// </summary>
public class Waypoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
