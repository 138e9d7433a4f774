/*
 * Moves the object with the Horizontal and Vertical input axes through its CharacterController,
 * turning the input into a world direction by the object's rotation and scaling it by speed.
 */
using UnityEngine;

[RequireComponent(typeof (CharacterController))]
public class FPSFlyerMouse : MonoBehaviour
{
    private CharacterController controller;
    
    private Vector3 moveDirection = Vector3.zero;
    private CollisionFlags flags;
    public float speed = 6f;

    // Use this for initialization
    void Start ()
    {
        controller = GetComponent<CharacterController>();
    }


    void FixedUpdate ()
    {
        moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection *= speed;

        // Multiplying by deltaTime makes speed a distance per second.
        flags = controller.Move(moveDirection*Time.deltaTime);
        
    }
}
