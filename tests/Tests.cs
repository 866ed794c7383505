// What each script does, run through the example's scenes and frames; one class, as the stand-in's statics are shared.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Tests {
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so each test's captured output starts empty.
    /// </summary>
    public Tests() => Console.SetOut(output);

    /// <summary>
    /// First throws when no object has that name.
    /// </summary>
    static Transform Find(string name) => GameObject.scene.First(o => o.name == name).transform;

    /// <summary>
    /// Runs the same input line for the given number of frames, then reads the named object's
    /// position.
    /// </summary>
    static Vector3 Run(string line, int frames = 1, string name = "Player_Sphere") {
        for (int i = 0; i < frames; i++) Program.Frame(line);
        return Find(name).position;
    }

    [Fact]
    public void KeysPushTheSphereAlongTheCameraAndThePivotFollows() {
        Program.Build("sphere");
        Vector3 pushed = Run("w", 2);
        Assert.True(pushed.z > 0 && pushed.x == 0);
        Assert.Equal(pushed, Find("Camera_Pivot").position);
        Program.Build("sphere");
        // This is set after Build, because Build puts it back to 0.02. Four frames of 0.01 add up
        // to the same two fixed steps as two frames of 0.02, so equal positions show that the push
        // follows simulated time, not frame count.
        Time.deltaTime = 0.01f;
        Assert.Equal(pushed, Run("w", 4));
        Program.Build("sphere");
        pushed = Run("d", 2);
        Assert.True(pushed.x > 0 && pushed.z == 0);
        Program.Build("sphere");
        // Holding w and s together cancels out and leaves the sphere at the origin.
        Assert.Equal(new Vector3(0, 0, 0), Run("w,s", 2));
    }

    [Fact]
    public void MouseXTurnsTheCameraAroundThePivot() {
        Program.Build("sphere");
        // The camera starts at (0, 1, -5). Ending at x = -5 and z = 0 keeps its distance of 5 from
        // the pivot at the origin.
        Vector3 camera = Run("Mouse X=45", 1, "Main Camera");
        Assert.Equal(90, Find("Main Camera").eulerAngles.y, 3);
        Assert.Equal(-5, camera.x, 3);
        Assert.Equal(0, camera.z, 3);
    }

    [Fact]
    public void KillBoxSendsOnlyThePlayerBackToTheStart() {
        foreach (string name in new[] { "Player_Sphere", "Other" }) {
            Program.Build("sphere");
            // Renaming the player keeps the collision but shows that only an object named
            // Player_Sphere is sent back. The overlap starts past z = 9, so the renamed object is
            // caught there with z > 9.
            GameObject.scene.First(o => o.name == "Player_Sphere").name = name;
            Vector3 at = default;
            for (int frame = 0; frame < 100 && !output.ToString().Contains("COLLIDED!"); frame++) at = Run("w", 1, name);
            Assert.Contains("COLLIDED!", output.ToString());
            Assert.Equal(name == "Other", at.z > 9);
            // Output is cleared between passes, so the second pass waits for its own collision
            // message.
            output.GetStringBuilder().Clear();
        }
    }

    [Fact]
    public void PenguinWalksAlongTheCameraWhileWIsHeld() {
        Program.Build("penguin");
        Assert.Equal(new Vector3(0, 0.5f, -99), Run("w", 2, "Penguin"));
        // With nothing held, the penguin keeps its place.
        Assert.Equal(new Vector3(0, 0.5f, -99), Run("", 2, "Penguin"));
        Run("Mouse X=15", 1, "Penguin");
        Run("", 2, "Penguin");
        Assert.Equal(210, Find("Penguin").eulerAngles.y, 3);
        Program.Build("penguin");
        Time.deltaTime = 0.01f;
        Assert.Equal(new Vector3(0, 0.5f, -99), Run("w", 4, "Penguin"));
    }

    static float Pace(string line) {
        float before = Find("Penguin").position.z;
        return Run(line, 1, "Penguin").z - before;
    }

    [Fact]
    public void PenguinSlidesFortyFramesApart() {
        Program.Build("penguin");
        Run("w", 38, "Penguin");
        // Space is pressed in frames 39, 41 and 43 to 79. The asserts expect a pace of 0.5 in
        // frame 40, 1.1 in frames 42 and 80, and 0.5 again in frame 82.
        Pace("w,space");
        Assert.Equal(0.5f, Pace("w"), 3);
        Pace("w,space");
        Assert.Equal(1.1f, Pace("w"), 3);
        Run("w,space", 37, "Penguin");
        Assert.Equal(1.1f, Pace("w"), 3);
        Pace("w,space");
        Assert.Equal(0.5f, Pace("w"), 3);
    }

    [Fact]
    public void PenguinStopsSlidingOnTheSteepSlope() {
        Program.Build("penguin");
        Run("w", 39, "Penguin");
        Pace("w,space");
        Assert.Equal(1.1f, Pace("w"), 3);
        // Eighty more walking frames lead up to the pace checks on the steeper ground that the
        // scene's terrain gives.
        Run("w", 80, "Penguin");
        Assert.Equal(0.5f, Pace("w,space"), 3);
        Assert.Equal(0.5f, Pace("w"), 3);
    }

    [Fact]
    public void CallbacksLogInTheEnginesOrder() {
        Program.Build("callbacks");
        // With 0.02 per frame, every one of these 2499 frames runs a fixed step, yet the message
        // is expected only in frame 2500.
        Run("", 2499, "SilverBack");
        string logs = output.ToString();
        Assert.DoesNotContain("FixedUpdate is called on", logs);
        Assert.True(logs.IndexOf("Update is called before") < logs.IndexOf("LateUpdate is called"));
        Run("", 1, "SilverBack");
        Assert.Contains("FixedUpdate is called on", output.ToString());
    }

    [Fact]
    public void MainPrintsALineForEachObjectEachFrame() {
        // The usage text goes to standard error, so it adds nothing to the captured output.
        Assert.Equal(2, Program.Main(new[] { "nowhere" }));
        Console.SetIn(new StringReader("w\n\n"));
        Assert.Equal(0, Program.Main(new[] { "sphere" }));
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        // The sphere scene holds Main Camera, Player_Sphere, Camera_Pivot and Kill_Box in that
        // order. Two input lines make 4 × 2 = 8 lines, and the last belongs to Kill_Box.
        Assert.Equal(8, lines.Length);
        Assert.Equal("Kill_Box (0.00, 0.00, 10.00) (0.00, 0.00, 0.00)", lines[7].Trim());
    }
}
