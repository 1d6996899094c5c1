/*
 * Builds a player object the way a scene would and drives it through the stub engine's static
 * Input and Engine state, which every call here shares. CreatePlayer attaches the controller and
 * the player scripts, hangs a Gun under the player and puts a SpawnPosition half a unit in front
 * of the gun. Play writes the axes, the held left button and a one-frame Space press into Input,
 * then steps the engine in frames of 1/60 s. Main reads one command per console line, plays it,
 * and prints where the player and every Rigidbody stand afterwards.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The host's part: builds the player as a scene would and runs frames from typed lines.
public static class Example
{
    public static GameObject CreatePlayer()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.AddComponent<PlayerInput>();
        player.AddComponent<PlayerMovement>();
        var gun = new GameObject("Gun");
        gun.transform.parent = player.transform;
        player.AddComponent<PlayerLook>().gun = gun.transform;
        var spawnPosition = new GameObject("SpawnPosition");
        spawnPosition.transform.parent = gun.transform;
        spawnPosition.transform.localPosition = new Vector3(0, 0, 0.5f);
        var shooting = player.AddComponent<PlayerShooting>();
        shooting.spawnPosition = spawnPosition;
        shooting.shotVelocity = 20f;
        shooting.shotDelay = 0.5f;
        return player;
    }

    // Frames of 1/60 s with these axes; Space goes down in the first with jump, fire holds the left button.
    public static void Play(int frames, float horizontal = 0, float vertical = 0, float mouseX = 0, float mouseY = 0,
        bool jump = false, bool fire = false)
    {
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
        Input.axes["Mouse X"] = mouseX;
        Input.axes["Mouse Y"] = mouseY;
        // Cleared before the optional Add, so a call without fire releases a button left held by
        // the previous call.
        Input.buttonsHeld.Remove(0);
        if (fire)
        {
            Input.buttonsHeld.Add(0);
        }
        for (int i = 0; i < frames; i++)
        {
            // Engine.Frame clears keysDown after each frame, so Space added here is down for the
            // first frame only.
            if (i == 0 && jump)
            {
                Input.keysDown.Add(KeyCode.Space);
            }
            Engine.Frame(1f / 60f);
        }
    }

    private static void Main()
    {
        GameObject player = CreatePlayer();
        Transform gun = player.GetComponent<PlayerLook>().gun;
        float[] axes = new float[4];
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line needs a frame count, four axes in invariant culture and nothing after them
            // but jump or fire. For example, "60 0 1 0 0 jump" plays 60 frames with Vertical at 1
            // and Space in the first frame.
            if (words.Length < 5 || !int.TryParse(words[0], out int frames)
                || !Enumerable.Range(0, 4).All(i => float.TryParse(words[i + 1], CultureInfo.InvariantCulture, out axes[i]))
                || words.Skip(5).Except(new[] { "jump", "fire" }).Any())
            {
                Console.WriteLine("cannot read: " + line);
                continue;
            }
            Play(frames, axes[0], axes[1], axes[2], axes[3], words.Contains("jump"), words.Contains("fire"));
            Console.WriteLine($"player at {player.transform.position} facing {player.transform.forward}, gun aims {gun.forward}");
            // Lists every Rigidbody on a live object, in the order the objects were created.
            foreach (Rigidbody projectile in Object.FindObjectsOfType<Rigidbody>())
            {
                Console.WriteLine($"  {projectile.gameObject.name} at {projectile.transform.position} velocity {projectile.velocity}");
            }
        }
    }
}
