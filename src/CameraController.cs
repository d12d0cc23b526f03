using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// While following, the camera stands behind the ball along its view at the view distance, looking
/// 30 degrees down. In relative mode look input turns it about the ball.
/// </summary>
public class CameraController : MonoBehaviour
{
    public bool followPlayer;
    public bool allowRelativeCam;
    public bool relativeCam;

    private Transform player;
    private float distance;
    private float targetDistance;
    private float yaw;

    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        distance = (transform.position - player.position).magnitude;
        targetDistance = distance;
    }

    public void SetPlayer(GameObject newPlayer)
    {
        player = newPlayer.transform;
    }

    void LateUpdate()
    {
        if(!allowRelativeCam)
        {
            relativeCam = false;
        }

        if(followPlayer && player != null)
        {
            // Closes 10% of the gap to the zoom target each frame, like the scale eases.
            distance = Mathf.Lerp(distance, targetDistance, 0.1f);
            transform.rotation = Quaternion.Euler(30f, relativeCam ? yaw : 0f, 0f);
            transform.position = player.position - transform.forward * distance;
        }
    }

    void OnLook(InputValue value)
    {
        if(allowRelativeCam)
        {
            relativeCam = true;
            // Horizontal look turns the view by that many degrees.
            yaw += value.Get<Vector2>().x;
        }
    }

    public void ZoomOut(float distance)
    {
        targetDistance = distance;
    }
}
