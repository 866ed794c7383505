using UnityEngine;

/// <summary>
/// Only logs when each engine callback runs.
/// </summary>
public class SilverbackProgrammingTest: MonoBehaviour {

    void Start() {
        // Makes the fixed step 50 seconds, so FixedUpdate logs show up only rarely.
        Time.fixedDeltaTime = 50f;
    }
    void Update() {
        // This code block is called once per frame.
        Debug.Log("Update is called before FixedUpdate");
    }

    void LateUpdate() {
        // This code block will be called after Update().
        Debug.Log("LateUpdate is called after Update.");
    }

    void FixedUpdate() {
        // This function will be called before the physics is calculated for the
        // current frame.
        // This means that this function will be called before the forces have
        // been applied to objects for that frame.

        // By default the fixedTimestep value 50 frames per second.

        // Note: Do not use GetKeyDown as if you frame happens to miss the one
        // frame where the key press is set, you will miss the evnet. 
        // Use GetKey instead. 
        Debug.Log("FixedUpdate is called on a fixed time interval, as specified by the Time.fixedDeltaTime member.");
    }
}
