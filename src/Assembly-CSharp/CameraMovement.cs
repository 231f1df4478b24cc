/*
 * Pans the camera with WASD and zooms it by changing its orthographic size with the scroll wheel;
 * zooming and panning are both ignored while PlayerManager.inShop is set. Update turns key presses
 * and releases into running counters: each press adds to a per-axis direction and to a held-key
 * count, and each release undoes exactly that. It then picks a speed from the held-key count,
 * scaled by the current zoom. FixedUpdate moves a stored position by speed times direction and
 * writes it to the transform.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    private float cameraSpeed = 0f;
    private float camScrollSpeed = 0.5f;
    /// <summary>
    /// Net vertical input: W adds 1 and S subtracts 1, so holding both gives 0.
    /// </summary>
    private int verticalDirection = 0;
    private int horizontalDirection = 0;
    /// <summary>
    /// Number of WASD keys currently held, used only to choose the speed.
    /// </summary>
    private int directionalButtonsDown = 0;
    private Vector3 camPosition;
    private Camera cam;
    public PlayerManager PlayerManager;

    // Start is called before the first frame update
    private void Start()
    {
        // Movement accumulates onto this copy, so any other change to the transform is overwritten
        // on the next FixedUpdate outside the shop.
        camPosition = transform.position;
        cam = gameObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    private void Update()
    {
        // WASD cam movement.
        if (Input.GetKeyDown(KeyCode.W))
        {
            verticalDirection = verticalDirection + 1;
            directionalButtonsDown = directionalButtonsDown + 1;
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            verticalDirection = verticalDirection - 1;
            directionalButtonsDown = directionalButtonsDown - 1;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            // S mirrors W: pressing lowers the direction and releasing (below) raises it back.
            verticalDirection = verticalDirection - 1;
            directionalButtonsDown = directionalButtonsDown + 1;
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            verticalDirection = verticalDirection + 1;
            directionalButtonsDown = directionalButtonsDown - 1;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            horizontalDirection = horizontalDirection - 1;
            directionalButtonsDown = directionalButtonsDown + 1;
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            horizontalDirection = horizontalDirection + 1;
            directionalButtonsDown = directionalButtonsDown - 1;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            horizontalDirection = horizontalDirection + 1;
            directionalButtonsDown = directionalButtonsDown + 1;
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            horizontalDirection = horizontalDirection - 1;
            directionalButtonsDown = directionalButtonsDown - 1;
        }

        // Mouse Scroll cam zoom.
        if (Input.GetAxis("Mouse ScrollWheel") < 0f && !PlayerManager.inShop)
        { // zoom out max 15.
            cam.orthographicSize += camScrollSpeed;
            // Clamp after stepping, e.g. 14.8 + 0.5 = 15.3 becomes 15.
            if (cam.orthographicSize > 15f)
            {
                cam.orthographicSize = 15f;
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0f && !PlayerManager.inShop)
        { // zoom in max 5.
            cam.orthographicSize -= camScrollSpeed;
            if (cam.orthographicSize < 5f)
            {
                cam.orthographicSize = 5f;
            }
        }

        // Set proper speed. Pythag theorem it up in this bih.
        if (directionalButtonsDown == 0)
        {
            cameraSpeed = 0f;
        }
        else if (directionalButtonsDown == 1 || directionalButtonsDown == 3)
        {
            // One key, or three keys where two opposite ones cancel, moves along a single axis.
            // Speed grows with zoom: size 5 gives 10, size 15 gives 30 units per second.
            cameraSpeed = 10f * (cam.orthographicSize / 5f);
        }
        else
        {
            // Two keys on different axes move diagonally, and 7.5 per axis gives about 10.6
            // overall, close to the straight speed. Opposite keys or all four cancel the
            // direction, so the speed is unused.
            cameraSpeed = 7.5f * (cam.orthographicSize / 5f);
        }
    }

    private void FixedUpdate()
    {
        // While in the shop the camera stays put, but Update keeps counting keys, so the counters
        // stay correct for later.
        if (!PlayerManager.inShop)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the distance per
            // step stays steady.
            camPosition = camPosition + new Vector3(cameraSpeed * horizontalDirection * Time.deltaTime, cameraSpeed * verticalDirection * Time.deltaTime, 0f);
            transform.position = camPosition;
        }
    }
}
