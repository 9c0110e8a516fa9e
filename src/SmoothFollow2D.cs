using UnityEngine;

/// <summary>
/// Keeps the camera so the first child of the active player sits at viewport point (width, height);
/// the defaults 0.53 and 0.5 hold it just right of centre.
/// </summary>
public class SmoothFollow2D : MonoBehaviour
{
    public PlayerMovement player;
 
    // The target we are following
 
    public Transform target;
 
    private Camera cam;
    private Vector3 velocity = Vector3.zero;
    public float height = 0.5f;
    public float width = 0.53f;
 
    void Start()
    {
        cam = GetComponent<Camera>();
        // The target is fixed once here, so a player made active later is not followed unless
        // target is set again.
        target = player.GetActivePlayer().transform.GetChild(0).transform;
    }


    // place the camera in the object's position every frame.
    void Update()
    {
        if (target)
        {
            // bring new position of target to camera perspective
            Vector3 v = cam.WorldToViewportPoint(target.position);
            // move the desired position (height) in the x and y camera axes, in order to remain above the target
            // by keeping v.z we leave unchanged the orthographic size of the camera
            Vector3 dr = target.position - cam.ViewportToWorldPoint(new Vector3(width, height, v.z));
            // move the new world position in the target direction
            Vector3 destination = transform.position + dr;
            // move the actual position to the destination
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, 0 );

        }
    }

}
