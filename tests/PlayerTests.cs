/*
 * Uses xUnit to check the Remap float extension and the player built by Example.CreatePlayer,
 * driving the player only through Example.Play and reading its transforms, controller and
 * Rigidbodies. Test parallelization is disabled for the assembly because Input, Time and the
 * engine's object list are static and shared by every test. xUnit makes a new PlayerTests instance
 * per test, so each test gets a fresh player. Dispose destroys that player and plays one frame, so
 * the engine drops it before the next test starts.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RemapTests
{
    [Fact]
    public void RemapMapsIntoRisingAndFallingRanges()
    {
        // 5 is halfway through 0..10, so it gives 50. 2.5 is a quarter of the way through, so it
        // gives a quarter of the way from 100 down to 0, which is 75.
        Assert.Equal(50f, 5f.Remap(0, 10, 0, 100));
        Assert.Equal(75f, 2.5f.Remap(0, 10, 100, 0));
    }
}

// A player a test, built as the example builds it.
public class PlayerTests : IDisposable
{
    private readonly GameObject player = Example.CreatePlayer();

    public void Dispose()
    {
        Object.Destroy(player);
        // Destroy with no delay records the current time, and the next Frame advances the time
        // before removing, so this one frame removes the player.
        Example.Play(1);
    }

    private static void AssertNear(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, $"{expected} is not {actual}");

    [Fact]
    public void InputKeepsTheAxesSampledInTheLastFrame()
    {
        var input = player.GetComponent<PlayerInput>();
        Example.Play(1, 0.5f, -1, 2, 3);
        // The axis changes after the frame, so the expected -1 shows that the getters report what
        // the last frame sampled, not the live Input.
        Input.axes["Vertical"] = 1;
        Assert.Equal(new[] { 0.5f, -1, 2, 3 },
            new[] { input.GetInputKeyboardX(), input.GetInputKeyboardZ(), input.GetInputMouseX(), input.GetInputMouseY() });
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheGunWithinItsLimits()
    {
        Transform gun = player.GetComponent<PlayerLook>().gun;
        Cursor.lockState = CursorLockMode.None;
        Example.Play(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Vector3 up = player.transform.rotation * Vector3.up;
        Example.Play(30, mouseX: 3);
        Assert.True(player.transform.forward.x > 0.3f);
        AssertNear(up, player.transform.rotation * Vector3.up);
        // Holding the mouse for a whole second should reach each pitch limit: -20 degrees about x
        // aims 20 degrees up, and 5 aims 5 degrees down.
        Example.Play(60, mouseY: 30);
        AssertNear(Quaternion.Euler(-20, 0, 0) * Vector3.forward, gun.localRotation * Vector3.forward);
        Example.Play(60, mouseY: -30);
        AssertNear(Quaternion.Euler(5, 0, 0) * Vector3.forward, gun.localRotation * Vector3.forward);
    }

    [Fact]
    public void WalkMovesAlongFacingAndRightOnTheFloor()
    {
        foreach ((float horizontal, float vertical, Vector3 along) in new[] { (0f, 1f, Vector3.forward), (1f, 0f, new Vector3(1, 0, 0)) })
        {
            Example.Play(60, horizontal, vertical);
            Vector3 from = player.transform.position;
            Example.Play(1, horizontal, vertical);
            // After 60 frames at full input, a single frame is expected to move 0.2 units, which
            // is 12 units per second at 1/60 s.
            AssertNear(player.transform.rotation * along * 0.2f, player.transform.position - from);
        }
        Assert.Equal(0, player.transform.position.y);
    }

    [Fact]
    public void JumpRisesFromTheGroundOnlyAndGravityLandsThePlayer()
    {
        var controller = player.GetComponent<CharacterController>();
        Example.Play(60);
        Assert.True(controller.isGrounded);
        Example.Play(1, jump: true);
        Assert.Equal(0.5f, player.transform.position.y, 0.01f);
        // Space in every frame in the air, which would keep a player that jumps there up.
        for (int frame = 0; frame < 1200 && !controller.isGrounded; frame++)
        {
            Example.Play(1, jump: true);
        }
        Assert.True(controller.isGrounded);
    }

    [Fact]
    public void HeldButtonFiresAlongTheAimEachShotDelayAndShotsGoAfterFourSeconds()
    {
        Transform spawn = player.GetComponent<PlayerShooting>().spawnPosition.transform;
        Rigidbody[] shots = null;
        for (int frame = 0; frame < 60; frame++)
        {
            Example.Play(1, mouseX: 3, mouseY: 3, fire: true);
            shots = Object.FindObjectsOfType<Rigidbody>();
            // The first shot leaves in frame 0 and the second in frame 30, which is 30 × 1/60 s =
            // shotDelay of 0.5 s. The newest shot is last, so shots[^1] is the one just fired.
            Assert.Equal(frame < 30 ? 1 : 2, shots.Length);
            if (frame % 30 == 0)
            {
                AssertNear(spawn.position, shots[^1].transform.position);
                AssertNear(spawn.forward * 20, shots[^1].velocity);
            }
        }
        // The first shot has now lived 59 + 175 = 234 frames, or 3.9 s. After 12 more frames it
        // has lived 246 frames, past 4 s, while the second shot has lived 216 frames.
        Example.Play(175);
        Assert.Contains(shots[0], Object.FindObjectsOfType<Rigidbody>());
        Example.Play(12);
        Assert.DoesNotContain(shots[0], Object.FindObjectsOfType<Rigidbody>());
        Assert.Contains(shots[1], Object.FindObjectsOfType<Rigidbody>());
    }
}
