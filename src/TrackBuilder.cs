/*
 * Chains road parts in the editor. CreatePart instantiates a configured prefab and snaps one of
 * its waypoints onto an anchor waypoint of the previous part. AdjustAnchor and AdjustLastPart
 * cycle those waypoints and re-snap. LastPart and CurrentPart follow the two newest parts, and
 * EditMode reselects them after a removal. GetFinalPrefab turns the list into a standalone Track.
 */
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using Ixmerel.Common.Utils;

[ExecuteInEditMode]
public class TrackBuilder : MonoBehaviour
{
    public GameObject prefab;
    public RoadPartConfiguration[] RoadPartConfigs;
    public Transform RoadPartContainer;
    public List<RoadPart> RoadParts;
    public RoadPart LastPart;
    public RoadPart CurrentPart;
    public GameObject finishLine;
    public bool editMode = true;

    public bool playerTrack = true;

    /// <summary>
    /// The anchor is a waypoint index on LastPart, and the join point is a waypoint index on
    /// CurrentPart. Both reset to 1 and 0 for each new part, so by default waypoint 0 of the new
    /// part lands on waypoint 1 of the previous one.
    /// </summary>
    int anchorWaypointIndex = 1;
    int currentPartWaypointIndex = 0;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ResetTrack()
    {
        LastPart = null;
        CurrentPart = null;

        RoadParts = new List<RoadPart>();
        RoadPartContainer.DestroyAllChildrenImmediate();

        
        anchorWaypointIndex = 1;
        currentPartWaypointIndex = 0;
    }

    /// <summary>
    /// Needs at least one part.
    /// </summary>
    public void RemoveLast()
    {
        var lastPart = RoadParts[RoadParts.Count - 1];
        RoadParts.RemoveAt(RoadParts.Count - 1);
        DestroyImmediate(lastPart.gameObject);

        anchorWaypointIndex = 1;
        currentPartWaypointIndex = 0;
        EditMode();
    }

    public void ApplyMode()
    {
        editMode = false;
        // Makes the current part the anchor holder, so the red gizmo marks its anchor waypoint.
        LastPart = CurrentPart;
    }

    public void EditMode()
    {
        editMode = true;

        LastPart = null;
        CurrentPart = null;

        // A single part is both current and previous, and no parts leave both null. Otherwise the
        // loop walks back from the end, takes the newest as CurrentPart and the one before as
        // LastPart, then stops.
        if (RoadParts.Count == 1)
        {
            LastPart = RoadParts[0];
            CurrentPart = RoadParts[0];
        }
        else
        {
            for (int i = RoadParts.Count - 1; i >= 0; i--)
            {
                if(CurrentPart == null)
                {
                    CurrentPart = RoadParts[i];
                }
                else if(LastPart == null)
                {
                    LastPart = RoadParts[i];
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void CreatePart(RoadPartConfiguration config)
    {
        if(RoadParts == null)
        {
            RoadParts = new List<RoadPart>();
        }

        anchorWaypointIndex = 1;
        currentPartWaypointIndex = 0;

        // Parts spawn at the builder's position with identity rotation, so Translate's self-space
        // move equals the world-space offset.
        var newPartGameObject = Instantiate(config.RoadPartPrefab, transform.position, Quaternion.identity, RoadPartContainer);
        LastPart = CurrentPart;
        CurrentPart = newPartGameObject.GetComponent<RoadPart>();

        if (LastPart != null)
        {
            // This is the offset from the new part's join waypoint to the previous part's anchor.
            // The first part has no predecessor and stays where spawned.
            var diff = LastPart.Waypoints[anchorWaypointIndex].transform.position - CurrentPart.Waypoints[currentPartWaypointIndex].transform.position;
            newPartGameObject.transform.Translate(diff);
        }
        
        RoadParts.Add(CurrentPart);
    }

    public void AdjustAnchor()
    {
        if (LastPart == null)
        {
            return;
        }

        anchorWaypointIndex++;
        // Wraps around the previous part's waypoints: with 3 waypoints, index 2 steps to 3 % 3 =
        // 0.
        anchorWaypointIndex = anchorWaypointIndex % LastPart.Waypoints.Length;

        if(CurrentPart != null)
        {
            AdjustLastPart(false);
        }
    }

    /// <summary>
    /// Moves CurrentPart so its selected waypoint sits on LastPart's anchor. When toNextPoint is
    /// true, it first cycles to CurrentPart's next waypoint, wrapping the same way.
    /// </summary>
    public void AdjustLastPart(bool toNextPoint)
    {
        if (LastPart == null || CurrentPart == null)
        {
            return;
        }

        if (toNextPoint)
        {
            currentPartWaypointIndex++;
            currentPartWaypointIndex = currentPartWaypointIndex % CurrentPart.Waypoints.Length;
        }

        var diff = LastPart.Waypoints[anchorWaypointIndex].transform.position - CurrentPart.Waypoints[currentPartWaypointIndex].transform.position;
        CurrentPart.gameObject.transform.Translate(diff);
    }

    /// <summary>
    /// Builds the Track at the builder's pose from clones of the parts. Only player tracks get a
    /// finish line. With fewer than two parts no track is built and null is returned.
    /// </summary>
    public GameObject GetFinalPrefab(string trackName)
    {
        var newGameObject = new GameObject();

        newGameObject.transform.position = transform.position;
        newGameObject.transform.rotation = transform.rotation;

        newGameObject.name = trackName;

        var newTrack = newGameObject.AddComponent<Track>();

        if (!newTrack.SetupTrack(RoadParts))
        {
            // Destroys the empty object at once so a failed build leaves nothing in the scene.
            DestroyImmediate(newGameObject);
            return null;
        }

        if (playerTrack)
        {
            newTrack.AddFinishLine(finishLine);
        }

        return newGameObject;
    }

    public void OnDrawGizmos()
    {
        foreach(var part in RoadParts)
        {
            foreach(var waypoint in part.Waypoints)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(waypoint.transform.position, 0.1f);
            }
        }

        // The larger red sphere marks the anchor waypoint the next part will snap to.
        if(LastPart != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(LastPart.Waypoints[anchorWaypointIndex].transform.position, 0.2f);
        }

    }
}
