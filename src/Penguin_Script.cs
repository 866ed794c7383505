using UnityEngine;

public class Penguin_Script: MonoBehaviour {
    // the velocity of the player
    public float vel_input;
    public float gravity;
    // character controller
    CharacterController char_cont;
    /// <summary>
    /// Position mapped onto the terrain's size after adding an offset of 500.
    /// </summary>
    float normalized_x;
    float normalized_z;
    float slope_at_curr_position;
    // the vector with all of the accumlated changes
    // that are going to be made to the character that frame
    Vector3 to_move;
    /// <summary>
    /// can_slide is worked out again each frame from grounded and the frame count.
    /// </summary>
    bool grounded, can_slide, sliding;

    public TerrainData td;

    float vel;


    Animator anim;

    // buffer count used so that the player doesn't spam sliding with the space key
    int frame_buffer_count;

    public GameObject camera;
    // Start is called before the first frame update
    void Start() {
        Debug.Log("runningStart");
        anim = GetComponent<Animator>();
        // grabs the character controller, then, the character controller respects
        // all of the built in physics, which saves me a lot of headache.
        char_cont = GetComponent<CharacterController>();
        // sets the buffer count to 0
        frame_buffer_count = 0;
        // initializes the velocity to the normal velocity of when it is moving.
        vel = vel_input;
        can_slide = false;
    }

    void OnGUI() {
        Debug.Log("running OnGUI");
    }

    // Update is called once per frame
    void Update() {
        Debug.Log("running Update");

        // get the normalized position values on the terrain
        to_move = new Vector3(0f, -gravity, 0f);
        // With a terrain 1000 wide, x = 0 gives (0 + 500) / 1000 = 0.5.
        normalized_x = ((transform.position.x + 500) / td.size.x);
        normalized_z = ((transform.position.z + 500) / td.size.z);
        slope_at_curr_position = td.GetSteepness(normalized_x, normalized_z);

        //This is using a ray cast from the players' position in the downward direction to check if they are on the ground
        grounded = Physics.Raycast(transform.position, Vector3.down, GetComponent<Collider>().bounds.extents.y + 0.25f);

        // increment the buffer
        frame_buffer_count += 1;
        // if we are grounded, and the frame buffer has been 40 frames since
        // we last started sliding, then sliding is available (and the player can slide)
        can_slide = grounded && !(frame_buffer_count < 40);


        // rotating all of the player's components to line up with
        // the camera's actual y-wise rotation.
        gameObject.transform.eulerAngles = new Vector3(
            0f, camera.transform.eulerAngles.y, 0f
        );

        // wasd movement;
        if (Input.GetKey("w"))
        {
            anim.SetInteger("Walking", 0);
            // to_move is the local transformation vector that we have manipulated for that frame
            // here, if the player presses 'w', the to_move will be adjusted to reflect
            // the new transformation that the character controller will use to
            // manipulate the players position via the camera's XZ axis.
            to_move += new Vector3( vel * camera.transform.forward.x, 0, vel * camera.transform.forward.z );
        } else {
            anim.SetInteger("Walking", 1);
        }
        // sliding.
        if (anim.GetInteger("Walking") == 0 && Input.GetKey(KeyCode.Space) && can_slide)
        {
            // Restarts the wait so holding space does not flip sliding every frame.
            frame_buffer_count = 0;
            // if we are at 0 sliding (currently sliding), we exit sliding.
            if (anim.GetInteger("Sliding") == 0) {
                anim.SetInteger("Sliding", 1);
                // reset velocity
                vel = vel_input;
                sliding = false;
            } else {
                // otherwise, we start sliding.
                anim.SetInteger("Sliding", 0);
                // Sliding moves at 2.2 times normal speed, so a vel_input of 5 gives 11.
                vel = 2.2f * vel_input;
                sliding = true;
            }
        }

        // no sliding on steep slopes
        if (!grounded || !(slope_at_curr_position <= 30.0f ))
        {
            anim.SetInteger("Sliding", 1);
            // reset velocity
            vel = vel_input;
            sliding = false;
        }

        // moving the actual character controller / character
        char_cont.Move(to_move * Time.deltaTime);
        // gravity is taken care of by to_move being instantiated to (0, -gravity, 0) every frame
    }
    private void Awake() {
        Debug.Log("running Awake");
    }
    private void OnDisable() {
        Debug.Log("running OnDisable");
    }
    private void OnEnable() {
        Debug.Log("running OnEnable");
    }
    private void OnApplicationQuit() {
        Debug.Log("running OnApplicationQuit");
    }
    private void OnDestroy() {
        Debug.Log("running OnDestroy");
    }

    /// <summary>
    /// Runs after Update, so its facing replaces the one set there.
    /// </summary>
    private void LateUpdate() {
        Debug.Log("running LateUpdate");
        gameObject.transform.eulerAngles = new Vector3(
            0f, camera.transform.eulerAngles.y - 180f, 0f
        );
    }
}
