/*
 * Moves and aims a physics-driven player relative to the camera. Each frame the camera's forward
 * and right are flattened onto the ground plane. The mouse ray or the aim stick then turns a
 * helper transform, whose yaw the player copies while alive, and animator speeds come from the
 * local velocity. In fixed steps the movement axes, mapped onto the same flattened directions,
 * push the rigidbody with an impulse.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour {

    public float virtualPlayerMaxVelocity;
    public float playerVelocity = 1;

    public static Player instance;
    public Rigidbody playerRigdbody;
    public Transform tCamera;
    public Transform dummy;
    public Vector3 cameraForwardXZ;
    public Vector3 cameraRightXZ;

    public Vector3 playerForwardXZ;
    public Vector3 playerRightXZ;

    public Animator animator;


    public Vector3 lastPosition;
    public Vector3 directionRelative;
    public Vector3 worldfront;
    public Vector3 lastAim;
    public bool loaded;

    public LayerMask cameraAimCollision;


    public static Player Instance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }

    void Start() {

        lastPosition = transform.position;
        worldfront = Vector3.forward;
        loaded = true;
    }

    void Update() {
        // Zeroing Y and renormalizing keeps movement and aim horizontal even when the camera looks
        // down.
        cameraForwardXZ = tCamera.forward;
        cameraForwardXZ.y = 0;
        cameraForwardXZ = cameraForwardXZ.normalized;

        cameraRightXZ = tCamera.right;
        cameraRightXZ.y = 0;
        cameraRightXZ = cameraRightXZ.normalized;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 100, cameraAimCollision)) {
            // Hits on the player itself are skipped, so the previous aim stays instead of pointing
            // into the body.
            if (hit.transform != transform) {
                dummy.LookAt(hit.point, Vector3.up);
            }
        } else {
            dummy.LookAt(Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(10000));
        }

        Vector3 axisAim = cameraForwardXZ * CrossPlatformInputManager.GetAxis("Aim Y") + cameraRightXZ * CrossPlatformInputManager.GetAxis("Aim X");

        // Stick input at or under 0.12 is treated as a dead zone and leaves the mouse aim in
        // place.
        if (axisAim.magnitude > 0.12) {
            if (axisAim.magnitude < 0.1) {
                axisAim = lastAim;
            }
            else {
                lastAim = Vector3.ClampMagnitude(axisAim, 1);
            }
            dummy.LookAt(transform.position + (axisAim), Vector3.up);
        }

        if (PlayerStatus.instance.isAlive) {
            // Only the yaw is copied, so pitch from aiming never tilts the body.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, dummy.eulerAngles.y, transform.eulerAngles.z);
        }
        


        Vector3 relative = transform.InverseTransformDirection(playerRigdbody.velocity);
        // Velocity in local space, divided by virtualPlayerMaxVelocity, gives blend values such as
        // 0.5 when moving forward at half that speed.
        animator.SetFloat("VelocityY", relative.z / virtualPlayerMaxVelocity);
        animator.SetFloat("VelocityX", relative.x / virtualPlayerMaxVelocity);

        lastPosition = transform.position;
    }

    void FixedUpdate() {
        Vector2 inputPlayer = new Vector2(CrossPlatformInputManager.GetAxis("Movement X"), CrossPlatformInputManager.GetAxis("Movement Y"));

        cameraForwardXZ = tCamera.forward;
        cameraForwardXZ.y = 0;
        cameraForwardXZ = cameraForwardXZ.normalized;

        cameraRightXZ = tCamera.right;
        cameraRightXZ.y = 0;
        cameraRightXZ = cameraRightXZ.normalized;

        Vector3 movingDirection = cameraForwardXZ * inputPlayer.y + cameraRightXZ * inputPlayer.x;
        // Clamping keeps diagonal input at unit length: (1,1) has length 1.41 and becomes 1.
        movingDirection = Vector3.ClampMagnitude(movingDirection, 1f);

        playerRigdbody.AddForce(movingDirection * playerVelocity * Time.fixedDeltaTime, ForceMode.Impulse);
    }
}
