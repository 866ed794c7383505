using UnityEngine;
/// <summary>
/// Keeps itself on the player each frame and turns the camera around that point with horizontal
/// mouse movement.
/// </summary>
public class Camera_Pivot_Behaviour: MonoBehaviour {
    private float Camera_x_speed = 2f;
    private float Camera_y_speed = 2f;
    public GameObject player;
    public GameObject camera;
    float camera_y_angle;
    void Start() {
    }
    // Update is called once per frame, update by rendered frame gets called after fixed update
    void Update() {
        //the pivot is kind of like a child of the player,
        //in that the pivot is only moved if the player is moved.
        //the pivot is placed where the player object is, then the camera is rotated around the pivot
        gameObject.transform.position = player.transform.position;
        float mouse_x = Camera_x_speed * Input.GetAxis("Mouse X");
        float mouse_y = Camera_y_speed * Input.GetAxis("Mouse Y");
        // Scaled axis input is taken as degrees, so a Mouse X of 1.5 at speed 2 turns the camera 3
        // degrees around the world up axis.
        camera.transform.RotateAround(gameObject.transform.localPosition, Vector3.up, mouse_x);
        //the rotate around method says: rotate the camera 'around' the position you want to rotate around, rotating on the 'axis' which is Vector3.up, or y-axis.
    }
}
