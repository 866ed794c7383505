using UnityEngine;

// Attached to the player sphere, deals with its movement primarily
public class CubeBehaviour: MonoBehaviour {
    // characer controller, rigid body
    CharacterController char_cont;
    /// <summary>
    /// Movement goes through this body's forces, so the object needs a Rigidbody.
    /// </summary>
    Rigidbody rigid_b;

    // movement velocity
    public float vel = 20f;

    // camera sensitivities
    private float Camera_x_speed = 2f;
    private float Camera_y_speed = 2f;

    public GameObject camera;

    float camera_y_angle;
    void Start() {
        // grabbing the components of the current
        // gameobject that this script is attached to
        char_cont = gameObject.GetComponent<CharacterController>();
        rigid_b = gameObject.GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Forces follow the camera's axes, so looking down tilts forward force into the ground.
    /// </summary>
    void FixedUpdate() {
        // the direction that we move in is the direction that the camera is currently facing
        if( Input.GetKey("w") ) {
            rigid_b.AddForce( camera.transform.forward * vel );
        }
        if( Input.GetKey("s") ) {
            rigid_b.AddForce( -camera.transform.forward * vel );
        }
        if( Input.GetKey("d") ) {
            rigid_b.AddForce( camera.transform.right * vel );
        }
        // Held keys add their forces together; w with d pushes diagonally, and w with s cancel
        // out.
        if( Input.GetKey("a") ) {
            rigid_b.AddForce( -camera.transform.right * vel );
        }
    }
}
