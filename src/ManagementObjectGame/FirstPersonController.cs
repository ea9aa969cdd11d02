/*
 * Moves and turns the photo camera from the movement and mouse axes only while PlayerInput is
 * moving the camera or taking a photo, and lets the overlay be switched.
 */
using UnityEngine;

public class FirstPersonController : MonoBehaviour
{
    PlayerInput playerInput;

    public GameObject ScreenOverlayObj;
    public float MovementSpeed;
    public float RotationSpeed;

    void Awake()
    {
        playerInput = GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerInput>();
    }

    void Update()
    {
        if (playerInput.InputState == InputState.MovingCamera || playerInput.InputState == InputState.TakingPhoto)
        {
            Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * MovementSpeed * Time.deltaTime;
            transform.position += transform.rotation * movement;

            // Yaw turns around world up and pitch around the camera's own x, so the view never
            // rolls; a positive Mouse Y tilts the view up.
            transform.Rotate(0, Input.GetAxis("Mouse X") * RotationSpeed * Time.deltaTime, 0, Space.World);
            transform.Rotate(-Input.GetAxis("Mouse Y") * RotationSpeed * Time.deltaTime, 0, 0, Space.Self);
        }
    }

    /// <summary>
    /// called by StageManager.TakeScreenshot -> hide the overlay while the photo is rendered
    /// </summary>
    public void SwitchScreenOverlay(bool active)
    {
        ScreenOverlayObj.SetActive(active);
    }
}
