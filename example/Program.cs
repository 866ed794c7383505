// The engine's part for the scripts in src/: builds a scene, feeds each frame's input and calls the callbacks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
    // Time not yet stepped through FixedUpdate, kept exact.
    static decimal unsimulated;

    static GameObject Make(string name, float x, float y, float z) {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static void Follow(GameObject player, GameObject camera) {
        Camera_Pivot_Behaviour pivot = Make("Camera_Pivot", 0, 0, 0).AddComponent<Camera_Pivot_Behaviour>();
        pivot.player = player;
        pivot.camera = camera;
    }

    /// <summary>
    /// Calls the method on each object in the order the objects were made. A callback must not
    /// create an object, because that changes the list while it is being enumerated, and List
    /// enumeration then throws.
    /// </summary>
    static void Send(string method) {
        foreach (GameObject each in GameObject.scene) each.SendMessage(method);
    }

    // Builds the scene of that name and starts it; false when there is none.
    public static bool Build(string scene) {
        // Build can run again and again (the tests rebuild for each case), so the objects, both
        // time steps and the leftover fixed time are all reset. A leftover would add an extra
        // FixedUpdate to the new scene.
        GameObject.scene.Clear();
        Time.fixedDeltaTime = Time.deltaTime = 0.02f;
        unsimulated = 0;
        // The camera is made before the scene name is checked, so an unknown name still leaves it
        // in the cleared scene.
        GameObject camera = Make("Main Camera", 0, 1, -5);
        if (scene == "sphere") {
            GameObject sphere = Make("Player_Sphere", 0, 0, 0);
            sphere.AddComponent<Rigidbody>();
            sphere.AddComponent<Collider>();
            sphere.AddComponent<CubeBehaviour>().camera = camera;
            Follow(sphere, camera);
            GameObject box = Make("Kill_Box", 0, 0, 10);
            // The box's half sizes are 10, 0.5 and 0.5 around z = 10. The sphere's unit collider
            // overlaps it once the sphere's centre passes z = 9 (10 - 0.5 - 0.5).
            box.AddComponent<Collider>().size = new Vector3(20, 1, 1);
            box.AddComponent<Kill_Box_Behaviour>().player = sphere;
        } else if (scene == "penguin") {
            // The ground is centred at -0.5 and is 1 high, so its top is y = 0.
            Make("Ground", 0, -0.5f, 0).AddComponent<Collider>().size = new Vector3(1000, 1, 1000);
            GameObject penguin = Make("Penguin", 0, 0.5f, -100);
            penguin.AddComponent<CharacterController>();
            Animator animator = penguin.AddComponent<Animator>();
            animator.SetInteger("Walking", 1);
            animator.SetInteger("Sliding", 1);
            Penguin_Script script = penguin.AddComponent<Penguin_Script>();
            script.vel_input = 25;
            script.gravity = 5;
            script.camera = camera;
            // Flat up to z = 0, then rising 600 over 500: about 50 degrees.
            script.td = new TerrainData { size = new Vector3(1000, 600, 1000), heights = new float[,] { { 0, 0 }, { 0, 0 }, { 1, 1 } } };
            Follow(penguin, camera);
        } else if (scene == "callbacks") {
            Make("SilverBack", 0, 0, 0).AddComponent<SilverbackProgrammingTest>();
        } else return false;
        // Each callback reaches every object before the next callback starts, so every Awake has
        // run before any OnEnable.
        Send("Awake");
        Send("OnEnable");
        Send("Start");
        return true;
    }

    // One frame of Time.deltaTime holding what the line lists: key names and NAME=VALUE axes, comma-separated.
    public static void Frame(string line) {
        // Input is cleared every frame, so a key counts as held only in frames whose line names
        // it.
        Input.keys.Clear();
        Input.axes.Clear();
        foreach (string held in line.Split(',').Select(part => part.Trim()).Where(part => part != "")) {
            string[] axis = held.Split('=');
            // Only a part with exactly one '=' is an axis, so "Mouse X=45" sets axes["Mouse X"] to
            // 45 with '.' as the decimal point. A value that is not a number makes float.Parse
            // throw.
            if (axis.Length == 2) Input.axes[axis[0].Trim()] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else Input.keys.Add(held);
        }
        // Time is summed as decimal so that a float cast keeps 0.01 and 0.02 as those values. With
        // deltaTime 0.01, the first frame leaves 0.01 and runs no step, and the second reaches
        // 0.02 and runs exactly one.
        for (unsimulated += (decimal)Time.deltaTime; unsimulated >= (decimal)Time.fixedDeltaTime; unsimulated -= (decimal)Time.fixedDeltaTime) {
            Send("FixedUpdate");
            // Physics moves the bodies after every object's FixedUpdate for that step.
            Physics.Simulate(Time.fixedDeltaTime);
        }
        Send("Update");
        Send("LateUpdate");
        Send("OnGUI");
        foreach (GameObject each in GameObject.scene)
            Console.WriteLine(each.name + " " + each.transform.position + " " + each.transform.eulerAngles);
    }

    public static int Main(string[] args) {
        // Exits with 2 unless there is exactly one argument and it names a known scene.
        if (args.Length != 1 || !Build(args[0])) {
            Console.Error.WriteLine("usage: dotnet run --project example -- sphere|penguin|callbacks < frames.txt");
            return 2;
        }
        // Each input line is one frame, until the input ends; a blank line is a frame with nothing
        // held.
        for (string line; (line = Console.ReadLine()) != null;) Frame(line);
        Send("OnApplicationQuit");
        Send("OnDisable");
        Send("OnDestroy");
        return 0;
    }
}
