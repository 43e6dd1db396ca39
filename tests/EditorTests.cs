/*
 * Each test loads the scene without playing, so only edit-mode scripts wake and run, and advances
 * a frame. It then drives GameController's level preview, TrackBuilder's part commands and Track's
 * path upkeep the way a designer would. Positions are compared through their two-decimal string
 * form. Every test begins with Editor, which also clears saved prefs so data from an earlier test
 * cannot leak in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The editor-time jobs (21 to 23): the scene run as the editor does, not playing.</summary>
public class EditorTests
{
    /// <summary>
    /// Runs one frame after loading so that edit-mode scripts get their Awake, Start and first
    /// Update before any test inspects the scene.
    /// </summary>
    private static void Editor()
    {
        PlayerPrefs.DeleteAll();
        Scene.Load(false);
        Program.Frames(0.05f);
    }

    [Fact]
    public void GameControllerPreviewsTheDebugLevelAndRebuildsItOnceOrAlways()
    {
        Editor();
        GameController game = Object.FindObjectOfType<GameController>();
        Transform level = (Transform)game.Get("levelContainer");
        // The singleton stays unset while editing, which is why the test reaches the controller
        // through FindObjectOfType instead of Instance.
        Assert.True(GameController.Instance == null);
        Assert.Equal(new[] { "PlayerTrack", "TrafficEastbound", "PickUpPoint", "DeliveryPoint", "CrossIndicator", "RequestTrigger" },
            level.Cast<Transform>().Select(t => Program.Name(t.gameObject)));
        // Comparing the two-decimal strings, such as "(0.00, 0.00, -5.00)", lets tiny float
        // differences pass.
        Assert.Equal(new Vector3(0, 0, -5).ToString(), Play.Car.transform.position.ToString());
        Transform preview = level.GetChild(0);
        // A second frame with no flags set must keep the same preview object, so the preview is
        // built only once.
        Program.Frames(0.05f);
        Assert.Same(preview, level.GetChild(0));

        // With reset and alwaysUpdate set through the private fields, every frame builds a new
        // preview, so child 0 changes after each of the next two frames.
        game.Set("alwaysUpdate", true).Set("reset", true);
        Program.Frames(0.02f);
        Transform rebuilt = level.GetChild(0);
        Assert.NotSame(preview, rebuilt);
        Program.Frames(0.02f);
        Assert.NotSame(rebuilt, level.GetChild(0));
    }

    [Fact]
    public void TrackBuilderSnapsAnchorsRemovesAppliesAndBuildsTheFinalTrack()
    {
        Editor();
        TrackBuilder builder = Object.FindObjectOfType<TrackBuilder>();
        RoadPartConfiguration north = builder.RoadPartConfigs[0], east = builder.RoadPartConfigs[1];
        builder.ResetTrack();
        Assert.Equal(0, builder.RoadPartContainer.childCount);
        builder.CreatePart(north);
        builder.AdjustLastPart(true);
        builder.CreatePart(north);
        // The second north part sits at z 10 after the first is adjusted. AdjustAnchor then moves
        // it to 0, and adjusting the last part again moves it to -10, so each step shows as a
        // 10-unit shift.
        Assert.Equal(new Vector3(0, 0, 10).ToString(), builder.CurrentPart.transform.position.ToString());
        builder.AdjustAnchor();
        Assert.Equal(Vector3.zero.ToString(), builder.CurrentPart.transform.position.ToString());
        builder.AdjustLastPart(true);
        Assert.Equal(new Vector3(0, 0, -10).ToString(), builder.CurrentPart.transform.position.ToString());

        // Removing the last part leaves one part, which becomes both the current and the last
        // part, with edit mode still on.
        builder.RemoveLast();
        Assert.Single(builder.RoadParts);
        Assert.True(builder.editMode && builder.CurrentPart == builder.RoadParts[0] && builder.LastPart == builder.RoadParts[0]);
        builder.CreatePart(east);
        Assert.Equal(new Vector3(5, 0, 5).ToString(), builder.CurrentPart.transform.position.ToString());
        builder.ApplyMode();
        Assert.False(builder.editMode);
        Assert.Same(builder.CurrentPart, builder.LastPart);

        // Broadcast sends OnDrawGizmos to every script even while not playing, so the builder
        // draws its markers: a green 0.1 sphere at the track start (0, 0, -5) and a red 0.2 sphere
        // at the end (10, 0, 5).
        string gizmos = Play.Output(() => EngineLoop.Broadcast("OnDrawGizmos"));
        Assert.Contains("[Gizmos] sphere RGBA(0.000, 1.000, 0.000, 1.000) at (0.00, 0.00, -5.00) radius 0.1", gizmos);
        Assert.Contains("[Gizmos] sphere RGBA(1.000, 0.000, 0.000, 1.000) at (10.00, 0.00, 5.00) radius 0.2", gizmos);

        builder.playerTrack = true;
        Track track = builder.GetFinalPrefab("Test").GetComponent<Track>();
        // The player track's path has five points. It runs from the north part's start at z -5
        // through (0, 0, 5), then turns east through (5, 0, 5) to end at (10, 0, 5).
        Assert.Equal(new[] { "(0.00, 0.00, -5.00)", "(0.00, 0.00, 0.00)", "(0.00, 0.00, 5.00)", "(5.00, 0.00, 5.00)", "(10.00, 0.00, 5.00)" },
            Enumerable.Range(0, track.path.bezierPath.NumPoints).Select(i => track.path.bezierPath.GetPoint(i).ToString()));
        FinishLine finish = Object.FindObjectsOfType<FinishLine>().Single(f => f.transform.parent == track.transform);
        // The finish line for the player track sits at the east part's start and is turned 90°
        // about y to face along it.
        Assert.Equal(new Vector3(5, 0, 5).ToString(), finish.transform.position.ToString());
        Assert.Equal(new Vector3(0, 90, 0).ToString(), finish.transform.eulerAngles.ToString());
        builder.playerTrack = false;
        Transform traffic = builder.GetFinalPrefab("Traffic").transform;
        // With playerTrack off, the built traffic prefab gets no finish line.
        Assert.Empty(Object.FindObjectsOfType<FinishLine>().Where(f => f.transform.parent == traffic));
    }

    [Fact]
    public void TrackPathRunsFromItsFreeStartFollowsTheMovedTrackAndPinsStayFlat()
    {
        Editor();
        GameObject westbound = ((List<LevelConfig>)Object.FindObjectOfType<GameController>().Get("levels"))[1].enemyTracks[1].trackPrefab;
        Track track = Object.Instantiate(westbound).GetComponent<Track>();
        Program.Frames(0.02f);
        // The tuple checks the first point, the last point and the point count in one assertion:
        // nine points from (5, 0, 0) to (-35, 0, 0).
        Assert.Equal((new Vector3(5, 0, 0).ToString(), new Vector3(-35, 0, 0).ToString(), 9),
            (track.path.bezierPath.GetPoint(0).ToString(), track.path.bezierPath.GetPoint(8).ToString(), track.path.bezierPath.NumPoints));

        // Moving the track 10 units in z must trigger a recalculation on the next frame, shifting
        // the first point to (5, 0, 10).
        track.transform.position += new Vector3(0, 0, 10);
        Assert.Contains("PathRecalculated", Play.Output(() => Program.Frames(0.02f)));
        Assert.Equal(new Vector3(5, 0, 10).ToString(), track.path.bezierPath.GetPoint(0).ToString());

        Transform pin = (Transform)Object.FindObjectOfType<PickUpPoint>().Get("pickUpPin");
        // The pin is forced back to 90° about x on the next frame, whatever rotation it was given.
        pin.rotation = Quaternion.identity;
        Program.Frames(0.02f);
        Assert.Equal(new Vector3(90, 0, 0).ToString(), pin.eulerAngles.ToString());
    }
}
