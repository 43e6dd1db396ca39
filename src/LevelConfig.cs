/*
 * A ScriptableObject asset that describes one level. It holds the player track, the enemy tracks
 * each with a list of delayed enemies, and prefab placements for pickup, delivery and extra
 * objects. GameController instantiates each placement at its position, with its rotation applied
 * as Euler angles.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Ixmerel/Delivery Car/Level Config")]
public class LevelConfig : ScriptableObject
{
    [System.Serializable]
    public class TrackExtrasEntry
    {
        public GameObject trackExtraPrefab;
        public Vector3 position;
        public Vector3 rotation;
    }

    [System.Serializable]
    public class TrackEntry
    {
        public GameObject trackPrefab;
        public Vector3 position;
        public Vector3 rotation;
    }

    [System.Serializable]
    public class EnemyTrackEntry : TrackEntry
    {
        public List<EnemyEntry> enemies;
    }

    [System.Serializable]
    public class EnemyEntry
    {
        public GameObject enemyPrefab;
        /// <summary>
        /// Seconds to wait after play starts before this enemy is created.
        /// </summary>
        public float createDelay;
    }

    public TrackEntry playerTrack = null;

    public List<EnemyTrackEntry> enemyTracks = null;

    /// <summary>
    /// The count of entries also sets how many segments the progress bar has.
    /// </summary>
    public List<TrackExtrasEntry> pickupPoints = null;
    public List<TrackExtrasEntry> deliveryPoints = null;
    public List<TrackExtrasEntry> extras = null;
}
