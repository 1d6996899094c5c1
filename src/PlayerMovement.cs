/*
 * Drives a CharacterController from keyboard axes, relative to the way the object faces. A
 * vertical speed is added that gravity lowers while airborne and that Space sets to jumpForce
 * while grounded. In each Update, CheckForGround updates the vertical speed first, and then
 * MovePlayer smooths the horizontal direction and calls controller.Move once. Start places the
 * object at heightAdjust and looks up the object tagged Player.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerInput))]
[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 12f;
    public float moveSmooth = 10f;
    public float heightAdjust = 0.25f;
    public float jumpForce = 30f;
    public float gravity = 10f;
    private PlayerInput playerInput;
    private CharacterController controller;
    private GameObject player;
    private Vector3 moveVector;
    private float verticalSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // Requires an object tagged Player, since its transform is used two lines below.
        player = GameObject.FindWithTag("Player");
        playerInput = GetComponent<PlayerInput>();
        transform.position = new Vector3(transform.position.x, heightAdjust, 
            transform.position.z);
        transform.rotation = Quaternion.Euler(Vector3.forward);
        player.transform.rotation = Quaternion.Euler(Vector3.forward);
        controller = GetComponent<CharacterController>();
        verticalSpeed = 0.0f;
        // This must follow the GetComponent call above, because CheckForGround reads controller.
        CheckForGround();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(controller.isGrounded);
        CheckForGround();
        MovePlayer(playerInput.GetInputKeyboardX(), playerInput.GetInputKeyboardZ());
    }

    private void CheckForGround()
    {
        if(controller.isGrounded)
        {
            // isGrounded reflects the last Move, so a small downward push keeps the controller
            // touching the ground. With gravity 10 at 60 fps that push is about -0.17.
            verticalSpeed = -gravity * Time.deltaTime;
            // GetKeyDown is true only on the frame the key goes down, and it is checked only while
            // grounded, so there is no jumping in midair.
            if(Input.GetKeyDown(KeyCode.Space))
            {
                verticalSpeed = jumpForce;
            }
        }
        else 
        {
            // Speed falls by gravity each second, so a jumpForce of 30 rises for about 3 seconds.
            verticalSpeed -= gravity * Time.deltaTime;
        }
    }

    private void PlaceOnGround()
    {
        
        RaycastHit rHit;
        if (Physics.Raycast(transform.position, -Vector3.up, out rHit))
        {
            string tag = rHit.transform.tag;
            Debug.Log("player is above " + tag);
            if(tag == "Ground")
            {
                Debug.Log("Player is on ground");
                Debug.Log("ground Y position is " + rHit.point.y);
                verticalSpeed = 0.0f;
                player.transform.position = rHit.point;
            }
        }
        else 
        {
            Debug.Log("player did not find ground");
        }
    }
    private void MovePlayer(float x, float z)
    {
        Vector3 direction = transform.right * x + transform.forward * z;
        // Only the horizontal input is smoothed and multiplied by moveSpeed; vertical speed is
        // added after it, in units per second.
        direction.y = 0f;
        // At 60 fps the factor is about 0.17, so speed eases toward the input over several frames
        // instead of changing at once.
        moveVector = Vector3.Lerp(moveVector, direction, (moveSmooth * Time.deltaTime));
        controller.Move((moveVector * moveSpeed + Vector3.up * verticalSpeed) * Time.deltaTime);
    }
}
