/*
 * Reads the Horizontal, Vertical, Mouse X and Mouse Y input axes once per frame into serialized
 * fields and hands them out through getters. PlayerLook reads the mouse values and PlayerMovement
 * reads the keyboard values.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    [SerializeField] private float keyboardInputX;
    [SerializeField] private float keyboardInputZ;
    [SerializeField] private float mouseInputX;
    [SerializeField] private float mouseInputY;
    private PlayerMovement playerMovement;
    // Start is called before the first frame update
    void Start()
    {
        playerMovement = GetComponent<PlayerMovement>();
        keyboardInputX = keyboardInputZ = 0f;
        mouseInputX = mouseInputY = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Both axis pairs are overwritten every frame, so nothing is carried over from earlier
        // frames.
        CheckKeyboardInput();
        CheckMouseInput();
    }

    private void CheckKeyboardInput()
    {
        keyboardInputX = Input.GetAxis("Horizontal");
        keyboardInputZ = Input.GetAxis("Vertical");
    }

    private void CheckMouseInput()
    {
        mouseInputX = Input.GetAxis("Mouse X");
        mouseInputY = Input.GetAxis("Mouse Y");
    }

    /// <summary>
    /// Unity does not fix the Update order between scripts unless it is configured, so readers may
    /// get this frame's values or the previous frame's.
    /// </summary>
    public float GetInputKeyboardX()
    {
        return keyboardInputX;
    }

    public float GetInputKeyboardZ()
    {
        return keyboardInputZ;
    }

    public float GetInputMouseX()
    {
        return mouseInputX;
    }

    public float GetInputMouseY()
    {
        return mouseInputY;
    }
}
