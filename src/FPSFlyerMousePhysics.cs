/*
 * Pushes the Rigidbody along its own forward and right axes from the Vertical and Horizontal input
 * axes, with fwdForce and sideForce scaling each.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class FPSFlyerMousePhysics : MonoBehaviour
{
    private Rigidbody myRigidbody;
    public float fwdForce = 6f;
    public float sideForce = 6f;

    // Use this for initialization
    void Start ()
    {
        myRigidbody = GetComponent<Rigidbody>();
    }


    void FixedUpdate ()
    {
        myRigidbody.AddForce(transform.forward * fwdForce * Input.GetAxis("Vertical"));
        myRigidbody.AddForce(transform.right * sideForce * Input.GetAxis("Horizontal"));
    }
}
