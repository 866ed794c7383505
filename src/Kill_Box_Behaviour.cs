using UnityEngine;

public class Kill_Box_Behaviour: MonoBehaviour {
    // reference to the player that gets teleported once they collide with this object
    public GameObject player;

    void Start() {
    }

    /// <summary>
    /// Needs a non-trigger collider here and a Rigidbody on at least one side for this call to
    /// fire.
    /// </summary>
    void OnCollisionEnter(Collision col) {
        print("COLLIDED!");
        // if go is the player, we teleport it back to the starting position.
        if(col.gameObject.name == "Player_Sphere") {
            col.gameObject.transform.position = new Vector3(0f, 0f, 0f);
        }
    }
}
