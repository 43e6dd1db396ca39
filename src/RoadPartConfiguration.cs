/*
 * Asset pairing a name with the road part prefab that TrackBuilder.CreatePart instantiates.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Ixmerel/Delivery Car/Road Config")]
public class RoadPartConfiguration : ScriptableObject
{
    public string RoadPartName;
    public GameObject RoadPartPrefab;
}
