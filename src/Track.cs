/*
 * Turns a chain of road parts into a PathCreator bezier path. SetupTrack or Start lets
 * BuildTrackWaypoints reduce the parts' waypoints to the outer ends and joints, interleaved with
 * part midpoints. BuildPath then feeds those points to the path. In edit mode, Update keeps
 * rebuilding the path and shifts it by the object's movement since setup.
 */
using System.Collections.Generic;
using PathCreation;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class Track : MonoBehaviour
{
    public RoadPart StartPart;
    public RoadPart EndPart;
    public List<RoadPart> RoadParts;

    public PathCreator path;

    Vector3 initialPosition = Vector3.zero;

    bool initialized;

    /// <summary>
    /// These are world positions captured at build time; BuildPath and AddFinishLine read them, so
    /// BuildTrackWaypoints must run first.
    /// </summary>
    List<Vector3> TrackPoints;

    public void Start()
    {
        BuildTrackWaypoints();
        initialPosition = gameObject.transform.position;
        initialized = true;
        BuildPath();
    }

    public bool SetupTrack(List<RoadPart> builderParts)
    {
        // The waypoint logic needs a distinct start and end part.
        if (builderParts.Count < 2)
        {
            return false;
        }

        RoadParts = new List<RoadPart>();

        foreach (var part in builderParts)
        {
            // Clones keep their source's world pose but become children of this object.
            var newPart = Instantiate(part.gameObject, part.gameObject.transform.position, part.gameObject.transform.rotation, gameObject.transform);
            RoadParts.Add(newPart.GetComponent<RoadPart>());
        }

        StartPart = RoadParts[0];
        EndPart = RoadParts[RoadParts.Count - 1];

        BuildTrackWaypoints();
        initialPosition = gameObject.transform.position;
        initialized = true;
        BuildPath();
        return true;
    }

    public void Update()
    {
        // Runs only in the editor outside play mode, and only after setup. The path is rebuilt
        // from the fixed points and offset by how far the object has moved since initialization.
        if (!Application.isPlaying && initialized)
        {
            BuildPath();
            path.bezierPath.Position = gameObject.transform.position - initialPosition;
            Debug.Log("PathRecalculated");
        }       
    }

    void BuildPath()
    {
        path = GetComponent<PathCreator>();

        if (path == null)
        {
            path = gameObject.AddComponent<PathCreator>();
        }

        // Replaces any existing bezier path with an open, non-looping one through TrackPoints in
        // full 3D space.
        path.bezierPath = new BezierPath(TrackPoints, false, PathSpace.xyz);
    }

    void BuildTrackWaypoints()
    {
        var tPoints = new List<Vector3>();

        for (int i = 0; i < RoadParts.Count; i++)
        {
            var part = RoadParts[i];
            foreach (var waypoint in part.Waypoints)
            {
                // Waypoints within 0.01 units of a waypoint on the neighbouring part are joints.
                // The start part puts its free end first and then its joint. Middle parts add only
                // the joint shared with the next part. The end part adds only its free end.
                if (part != EndPart)
                {
                    var match = false;
                    foreach (var newWaypoint in RoadParts[i + 1].Waypoints)
                    {
                        if (Vector3.Distance(waypoint.transform.position, newWaypoint.transform.position) < 0.01f)
                        {
                            match = true;
                        }
                    }

                    if (part == StartPart)
                    {
                        if (!match)
                        {
                            tPoints.Insert(0, waypoint.transform.position);
                        }
                        else
                        {
                            tPoints.Add(waypoint.transform.position);
                        }
                    }
                    else
                    {
                        if (match)
                        {
                            tPoints.Add(waypoint.transform.position);
                        }
                    }
                }
                else
                {
                    var match = false;
                    foreach (var newWaypoint in RoadParts[i - 1].Waypoints)
                    {
                        if (Vector3.Distance(waypoint.transform.position, newWaypoint.transform.position) < 0.01f)
                        {
                            match = true;
                        }
                    }

                    if (!match)
                    {
                        tPoints.Add(waypoint.transform.position);
                    }
                }
            }
        }

        TrackPoints = new List<Vector3>();
        // Take three parts with two waypoints each. tPoints is [start end, joint 0-1, joint 1-2,
        // far end], and TrackPoints becomes [start end, mid 0, joint 0-1, mid 1, joint 1-2, mid 2,
        // far end].
        for (int i = 0; i < tPoints.Count - 1; i++)
        {
            TrackPoints.Add(tPoints[i]);
            TrackPoints.Add(RoadParts[i].MidPoint);
        }

        TrackPoints.Add(tPoints[tPoints.Count - 1]);
    }

    public void AddFinishLine(GameObject finishLine)
    {
        var lastPart = RoadParts.Last();

        var lastPartMidpoint = lastPart.MidPoint;
        var lastTrackPoint = TrackPoints.Last();

        // The finish line sits on the last part's midpoint and turns to face the path's final
        // point.
        var finishLineObject = Instantiate(finishLine, lastPartMidpoint, Quaternion.identity, transform);
        finishLineObject.transform.LookAt(lastTrackPoint);
    }
}
