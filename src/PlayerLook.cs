/*
 * Turns mouse input into aiming. Horizontal mouse motion turns the whole object around the world
 * up axis. Vertical motion pitches the gun, clamped between two limits. Each per-frame delta is
 * smoothed with Lerp before it is used.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerInput))]
public class PlayerLook : MonoBehaviour
{
    [SerializeField] private float lookUpLimit = -20f;
    [SerializeField] private float lookDownLimit = 5f;
    private float tempLookX, tempLookY;
    private float lookX, lookY;
    public float lookSpeed = 20f;
    public float lookSmooth = 10f;
    private PlayerInput playerInput;
    public Transform gun;
    public Transform mainCamera;
    [SerializeField] private float xRotation;
    // Start is called before the first frame update
    void Start()
    {
        playerInput = GetComponent<PlayerInput>();
        Cursor.lockState = CursorLockMode.Locked;
        // The starting pitch lies inside the -20..5 clamp range.
        xRotation = -10f;
    }

    // Update is called once per frame
    void Update()
    {
        tempLookX = playerInput.GetInputMouseX() * lookSpeed * Time.deltaTime;
        tempLookY = playerInput.GetInputMouseY() * lookSpeed * Time.deltaTime;
        // At 60 fps the factor is 10/60 ≈ 0.17, so lookX moves about 17% of the way toward the
        // newest delta each frame.
        lookX = Mathf.Lerp(lookX, tempLookX, lookSmooth * Time.deltaTime);
        lookY = Mathf.Lerp(lookY, tempLookY, lookSmooth * Time.deltaTime);
        // Subtracting means upward mouse motion gives a more negative pitch, which tilts the gun
        // up.
        xRotation -= lookY;
        // For example, -19 minus a lookY of 3 gives -22, which is clamped to -20.
        xRotation = Mathf.Clamp(xRotation, lookUpLimit, lookDownLimit);
        // rotate gun being held
        gun.localRotation = Quaternion.Euler(xRotation, 0, 0);
        // rotate player horizontally
        transform.Rotate(Vector3.up * lookX);
    }
}
