using UnityEngine;

public class CameraController : MonoBehaviour {

    public GameObject player;       //Public variable to store a reference to the player game object


    private Vector3 offset;         //Private variable to store the offset distance between the player and camera

    /// <summary>
    /// The offset is taken once from the scene layout, so the camera keeps that distance.
    /// </summary>
    void Start () 
    {
        player = GameObject.Find("Player");
        if (player == null)
            return;
        offset = transform.position - player.transform.position;
    }

    /// <summary>
    /// LateUpdate runs after the Update calls, so the camera uses the player's position for this
    /// frame.
    /// </summary>
    void LateUpdate () 
    {
        if (player != null)
            transform.position = player.transform.position + offset;
    }
}
