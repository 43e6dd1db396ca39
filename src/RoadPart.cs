using DG.Tweening;
using PathCreation;
using UnityEngine;

/// <summary>
/// A road piece whose waypoints mark where it joins its neighbours.
/// </summary>
public class RoadPart : MonoBehaviour
{
    [SerializeField]
    private Waypoint[] waypoints;
    public Waypoint[] Waypoints => waypoints;

    [SerializeField]
    private Vector3 midPointOffset = new Vector3();
    /// <summary>
    /// The offset is in world axes and does not rotate with the part. Track uses this point as the
    /// Bézier point between the part's two joints.
    /// </summary>
    public Vector3 MidPoint => transform.position + midPointOffset;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(MidPoint, 0.2f);
    }
}
