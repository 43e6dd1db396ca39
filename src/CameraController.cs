/*
 * Every frame, in the editor as well as in play mode, puts this object at the player's position
 * plus cameraOffset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraController : MonoBehaviour
{
    public GameObject player;
    /// <summary>
    /// With the player at (3, 0, 0), the default offset puts the camera at (3, 5, 2).
    /// </summary>
    public Vector3 cameraOffset = new Vector3(0f, 5f, 2f);

    void Update()
    {
        if (!Application.isPlaying)
        {
            // edit mode
            transform.position = player.transform.position + cameraOffset;
        }
        else
        {
            // playmode
            transform.position = player.transform.position + cameraOffset;
        }
    }
}
