using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the scripts, on the example's scene and the stand-in's frame loop.
/// </summary>
public class JobTests
{
    public static Vector3 Position(Component component)
    {
        return component.transform.position;
    }

    /// <summary>
    /// Yaw in degrees as the engine reports it, so a 30 degree turn to the left reads as 330 rather
    /// than -30, as the controller test expects.
    /// </summary>
    public static float Heading(Component component)
    {
        return component.transform.rotation.eulerAngles.y;
    }

    public static bool Flag(Component component, string name)
    {
        return component.GetComponent<Animator>().GetBool(name);
    }

    [Fact]
    public void KeysWalkAndTurn()
    {
        GameScene scene = new GameScene("Keys");
        // 1.75 units in 30 frames is 3.5 units per second at 1/60 s a frame.
        scene.Run(30, "W");
        Assert.Equal(1.75f, Position(scene.Player).z, 2);
        Assert.True(Flag(scene.Player, "Walking"));
        Assert.True(scene.Player.GetComponent<AudioSource>().isPlaying);
        // A second with no keys held must stop both the walking flag and the footstep audio.
        scene.Run(60);
        Assert.False(Flag(scene.Player, "Walking"));
        Assert.False(scene.Player.GetComponent<AudioSource>().isPlaying);
        // Records the resting z, so the S frames can be shown to move the player backwards from
        // it.
        float stopped = Position(scene.Player).z;
        scene.Run(10, "S");
        Assert.True(Position(scene.Player).z < stopped);
        // In the "Keys" setup D turns rather than strafes: 10 frames give 30 degrees, which is 180
        // degrees per second.
        scene.Run(10, "D");
        Assert.Equal(30f, Heading(scene.Player), 2);
        // Five frames of 1/30 s last as long as ten of 1/60 s, so the heading should gain another
        // 30 degrees, to 60. This shows that turning follows deltaTime, not the frame count.
        Time.deltaTime = 1f / 30f;
        scene.Run(5, "D");
        Assert.Equal(60f, Heading(scene.Player), 2);
    }

    [Fact]
    public void MouseButtonsWalkAndMouseXTurns()
    {
        GameScene scene = new GameScene("Mouse");
        // Mouse0 on its own walks forward.
        scene.Run(10, "Mouse0");
        Assert.True(Position(scene.Player).z > 0.5f);
        // Mouse X turns the player only while Mouse1 is held, and it locks the cursor. 10 frames
        // give 30 degrees.
        scene.Run(10, "Mouse1", "Mouse_X=1");
        Assert.Equal(30f, Heading(scene.Player), 2);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // With Mouse1 released, the same Mouse X input leaves the heading at 30 and unlocks the
        // cursor.
        scene.Run(1, "Mouse_X=1");
        Assert.Equal(30f, Heading(scene.Player), 2);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void ClickWalksToTheFloorPointUnderTheMouse()
    {
        GameScene scene = new GameScene("Click");
        // At this mouse position, holding Mouse0 for a second must leave the player at the origin.
        Input.mousePosition = new Vector3(400f, 600f, 0f);
        scene.Run(60, "Mouse0");
        Assert.Equal(Vector3.zero, Position(scene.Player));
        Input.mousePosition = new Vector3(400f, 300f, 0f);
        // Computes the expected target the way Physics.Raycast does for a plane at height 0. The
        // distance along the unit direction is -origin.y / direction.y; for example, an origin at
        // y 10 and a direction y of -0.5 give 20.
        Ray ray = scene.Camera.ScreenPointToRay(Input.mousePosition);
        Vector3 floorPoint = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
        // A single click frame sets the target. Then 120 frames with no input let the walk finish,
        // within 0.01 of that point.
        scene.Run(1, "Mouse0");
        scene.Run(120);
        Assert.True(Vector3.Distance(floorPoint, Position(scene.Player)) < 0.01f);
    }

    [Fact]
    public void CompositeStrafesAndTurnsWithTheRightButton()
    {
        GameScene scene = new GameScene("Composite");
        // Here D strafes: x passes 1 in 20 frames and the heading stays at 0, unlike in "Keys".
        scene.Run(20, "D");
        Assert.True(Position(scene.Player).x > 1f);
        Assert.Equal(0f, Heading(scene.Player), 2);
        // Turning in this setup needs Mouse1 held with Mouse X, at the same 30 degrees per 10
        // frames as in "Mouse".
        scene.Run(10, "Mouse1", "Mouse_X=1");
        Assert.Equal(30f, Heading(scene.Player), 2);
    }

    [Fact]
    public void ControllerAxesWalkAndTurn()
    {
        GameScene scene = new GameScene("Controller");
        // A negative Horizontal axis turns left: 10 frames take the heading from 0 to 330.
        scene.Run(10, "Horizontal=-1");
        Assert.Equal(330f, Heading(scene.Player), 2);
        // Five frames at 1/30 s add another -30 degrees, giving 300.
        Time.deltaTime = 1f / 30f;
        scene.Run(5, "Horizontal=-1");
        Assert.Equal(300f, Heading(scene.Player), 2);
        // Turning on the spot plays the footstep audio but does not move the player from the
        // origin.
        Assert.True(scene.Player.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Vector3.zero, Position(scene.Player));
        // Checks the distance moved rather than z alone, because the heading of 300 means Vertical
        // no longer walks along z.
        scene.Run(20, "Vertical=1");
        Assert.True(Position(scene.Player).magnitude > 1f);
    }

    [Fact]
    public void KicksAndStrikesAlternate()
    {
        GameScene scene = new GameScene("Controller");
        // The empty frame releases Fire2, so the later Fire2 frame counts as a second press. The
        // expected triggers show kicks alternating right then left, and Fire3 starting its strikes
        // on the right.
        scene.Run(1, "Fire2");
        scene.Run(1);
        scene.Run(1, "Fire2");
        scene.Run(1, "Fire3");
        Assert.Equal(new[] { "KickRight", "KickLeft", "StrikeRight" }, scene.Player.GetComponent<Animator>().firedTriggers);
    }

    [Fact]
    public void PowerDrainsAndRunningOutEndsTheGame()
    {
        GameScene scene = new GameScene("Keys");
        // One second of walking takes power to 299.
        scene.Run(60, "W");
        Assert.Equal(299f, PlayerController.CurrentPower, 2);
        // 0.5 power lasts 30 frames, so it is used up well within the 40 frames. The position
        // recorded afterwards must not change over 30 more frames of holding W.
        PlayerController.CurrentPower = 0.5f;
        scene.Run(40, "W");
        Vector3 stopped = Position(scene.Player);
        scene.Run(30, "W");
        // Running out of power must show the game-over panel, hide the heart, stop the agent,
        // animation and audio, and disable the player.
        Assert.Equal(0f, PlayerController.CurrentPower);
        Assert.True(scene.GameOverPanel.activeSelf);
        Assert.False(scene.Heart.activeSelf);
        Assert.True(scene.Player.GetComponent<NavMeshAgent>().isStopped);
        Assert.False(Flag(scene.Player, "Walking"));
        Assert.False(scene.Player.GetComponent<AudioSource>().isPlaying);
        Assert.False(scene.Player.enabled);
        Assert.Equal(stopped, Position(scene.Player));
    }

    [Fact]
    public void WinGameShowsThePanelAndStopsThePlayer()
    {
        GameScene scene = new GameScene("Keys");
        scene.Run(10, "W");
        // WinGame is called directly. The 30 frames of W after it must neither move the player nor
        // use any power.
        PlayerController.WinGame();
        float power = PlayerController.CurrentPower;
        Vector3 stopped = Position(scene.Player);
        scene.Run(30, "W");
        Assert.True(scene.WinPanel.activeSelf);
        Assert.False(scene.GameOverPanel.activeSelf);
        Assert.False(Flag(scene.Player, "Walking"));
        Assert.False(scene.Player.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(stopped, Position(scene.Player));
        Assert.Equal(power, PlayerController.CurrentPower);
    }

    [Fact]
    public void StationRechargesWhileFire1IsHeldInRange()
    {
        GameScene scene = new GameScene("Controller");
        // Index 1 skips the station's own transform, which comes first in GetComponentsInChildren,
        // and picks the station's first child, its indicator.
        GameObject indicator = scene.Station.transform.GetComponentsInChildren<Transform>()[1].gameObject;
        scene.Player.transform.position = new Vector3(3f, 0f, 0f);
        PlayerController.CurrentPower = 200f;
        // x = 3 is within the station's range. Going from 200 to 201 over one second means that
        // charging outweighs the drain by one unit per second.
        scene.Run(60, "Fire1");
        Assert.Equal(201f, PlayerController.CurrentPower, 2);
        Assert.True(indicator.activeSelf);
        Assert.Equal(scene.Station.gameObject, PlayerController.Interactable);
        // At z = -5 the station is out of range, and a single frame is enough to clear both the
        // indicator and Interactable.
        scene.Player.transform.position = new Vector3(3f, 0f, -5f);
        scene.Run(1, "Fire1");
        Assert.False(indicator.activeSelf);
        Assert.Null(PlayerController.Interactable);
    }

    [Fact]
    public void Fire1OpensAndClosesTheDoorForTenPower()
    {
        GameScene scene = new GameScene("Keys");
        TweenPosition[] panels = scene.Door.GetComponentsInChildren<TweenPosition>();
        scene.Player.transform.position = new Vector3(0f, 0f, 2.5f);
        // The extra frame lets the player pick up the door as its interactable before Fire1 is
        // pressed.
        scene.Run(1);
        float power = PlayerController.CurrentPower;
        scene.Run(1, "Fire1");
        Assert.True(scene.Door.OpenState);
        // Opening the door costs 10 power, plus the 1/60 that the frame itself drains.
        Assert.Equal(power - 10f - 1f / 60f, PlayerController.CurrentPower, 3);
        scene.Run(60);
        // After a second of tweening, the two panels have slid to x = -1.5 and x = 1.5. Closing
        // them brings the left panel back to -0.5.
        Assert.Equal(new Vector3(-1.5f, 1f, 0f), panels[0].transform.localPosition);
        Assert.Equal(new Vector3(1.5f, 1f, 0f), panels[1].transform.localPosition);
        scene.Run(1, "Fire1");
        scene.Run(60);
        Assert.False(scene.Door.OpenState);
        Assert.Equal(new Vector3(-0.5f, 1f, 0f), panels[0].transform.localPosition);
        scene.Player.transform.position = new Vector3(0f, 0f, -5f);
        scene.Run(1);
        Assert.Null(PlayerController.Interactable);
    }

    [Fact]
    public void InfoBoxPromptsWhatApplies()
    {
        GameScene scene = new GameScene("Keys");
        // Nothing is in range at the start, so the box stays hidden.
        scene.Run(1);
        Assert.False(UIInfoBox.Showing);
        scene.Player.transform.position = new Vector3(0f, 0f, 2.5f);
        // Two frames are run after each move, and the box is expected to show the new prompt by
        // then: "Open" with the activate and drain icons at the door, and "Charge" at the station.
        scene.Run(2);
        Assert.Equal(("Open", "ActivateIcon DrainIcon"), (UIInfoBox.Text, Icons()));
        scene.Player.transform.position = new Vector3(3f, 0f, 0f);
        scene.Run(2);
        Assert.Equal(("Charge", "ActivateIcon ChargeIcon"), (UIInfoBox.Text, Icons()));
        scene.Player.transform.position = new Vector3(0f, 0f, -10f);
        // Both the player and the mob are moved to z = -10, away from the door and the station, so
        // the only prompt left is the mob's attack.
        scene.Mob.transform.position = new Vector3(0.5f, 0f, -10f);
        scene.Run(2);
        Assert.Equal(("Attack", "AttackIcons"), (UIInfoBox.Text, Icons()));
        Assert.True(UIInfoBox.Showing);
    }

    private static string Icons()
    {
        // Lists the UI objects whose names contain "Icon" (which includes "AttackIcons"), in
        // hierarchy order. It checks activeSelf, so an icon under a hidden parent still counts.
        return string.Join(' ', Object.FindObjectOfType<UIManager>().transform.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g.name.Contains("Icon") && g.activeSelf).Select(g => g.name));
    }

    [Fact]
    public void MobChasesLatchesDrainsAndLetsGo()
    {
        GameScene scene = new GameScene("Keys");
        scene.Mob.transform.position = new Vector3(2f, 0f, 0f);
        // Starting 2 units away, the mob must reach the player within 30 frames, climb, feed, and
        // hold a grapple point that sits at its own position.
        scene.Run(30);
        Assert.True(Flag(scene.Mob, "Feeding"));
        Assert.Contains("Climb", scene.Mob.GetComponent<Animator>().firedTriggers);
        Assert.Contains(PlayerController.GrapplePoints, p => p.mob == scene.Mob && p.transform.position == Position(scene.Mob));
        Assert.True(PlayerController.Attacked);
        float power = PlayerController.CurrentPower;
        scene.Run(60);
        // The loss of 3 over 60 frames includes the 1 that passes anyway, so feeding takes 2 power
        // per second.
        Assert.Equal(power - 3f, PlayerController.CurrentPower, 2);
        // Waits at most 1500 frames for the feeding to end, so a mob that never lets go fails the
        // test instead of hanging it.
        for (int i = 0; i < 1500 && Flag(scene.Mob, "Feeding"); i++)
        {
            scene.Run(1);
        }
        // Once it lets go, the mob must free every grapple point, clear Attacked, and walk away
        // past z = 1.5.
        scene.Run(10);
        Assert.False(Flag(scene.Mob, "Feeding"));
        Assert.False(PlayerController.Attacked);
        Assert.All(PlayerController.GrapplePoints, p => Assert.Null(p.mob));
        Assert.True(Flag(scene.Mob, "Walking"));
        Assert.True(Position(scene.Mob).z > 1.5f);
    }

    [Fact]
    public void MobWandersToAStationInRangeOrElseARandomPoint()
    {
        GameScene scene = new GameScene("Keys");
        // Puts the station at distance √29 (about 5.4) from the mob's starting point. After 17
        // seconds the mob must stand exactly on it.
        scene.Station.transform.position = new Vector3(-5f, 0f, 2f);
        scene.Run(16 * 60 + 60);
        Assert.Equal(Position(scene.Station), Position(scene.Mob));
        // Destroy only queues the station, and the player is moved to x = 20, so the mob's next
        // choice must be a random point.
        Object.Destroy(scene.Station.gameObject);
        scene.Player.transform.position = new Vector3(20f, 0f, 0f);
        Vector3 start = Position(scene.Mob);
        // Waits up to 16 seconds for the mob to start walking, then lets it walk for one second.
        // It must move, but by no more than 3 units.
        for (int i = 0; i < 16 * 60 && !Flag(scene.Mob, "Walking"); i++)
        {
            scene.Run(1);
        }
        scene.Run(60);
        float moved = Vector3.Distance(start, Position(scene.Mob));
        Assert.InRange(moved, 0.01f, 3f);
    }

    [Fact]
    public void FlipKeySwingsTheCameraToTheOtherShoulderAndBack()
    {
        GameScene scene = new GameScene("Keys");
        scene.Run(1, "Space");
        // Holding Space for half a second swings the camera to about the middle (x near 0).
        scene.Run(30, "Space");
        Assert.InRange(scene.Camera.transform.localPosition.x, -0.1f, 0.1f);
        // A further 31 frames complete the swing to the other shoulder, with a yaw of 350.
        // Releasing the key brings the camera back to x = -0.6 with a yaw of 10.
        scene.Run(31, "Space");
        Assert.Equal(new Vector3(0.6f, 2f, -3f), scene.Camera.transform.localPosition);
        Assert.Equal(350f, scene.Camera.transform.localEulerAngles.y, 2);
        scene.Run(62);
        Assert.Equal(new Vector3(-0.6f, 2f, -3f), scene.Camera.transform.localPosition);
        Assert.Equal(10f, scene.Camera.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void RightDragOrbitsTheCameraAndTheWheelZooms()
    {
        GameScene scene = new GameScene("Orbit");
        scene.Run(1);
        Vector3 start = Position(scene.Camera);
        // Dragging with Mouse1 moves YAngle away from its starting value of 90, and a second of
        // Mouse_Y = 5 pins XAngle at its upper limit.
        scene.Run(60, "Mouse1", "Mouse_X=2", "Mouse_Y=5");
        Assert.True(scene.Orbit.YAngle < 89f);
        Assert.Equal(scene.Orbit.XAngleMax, scene.Orbit.XAngle);
        Assert.NotEqual(start, Position(scene.Camera));
        // The wheel sets the distance to 8. The camera must then sit 8 units from the target and
        // face it, within 0.001.
        scene.Run(1, "Mouse_ScrollWheel=2");
        Assert.Equal(8f, scene.Orbit.distance);
        Assert.Equal(8f, Vector3.Distance(scene.Orbit.Target, Position(scene.Camera)), 3);
        Vector3 toTarget = (scene.Orbit.Target - Position(scene.Camera)).normalized;
        Assert.True(Vector3.Distance(toTarget, scene.Camera.transform.forward) < 0.001f);
    }

    [Fact]
    public void FloatBobMovesBetweenItsBounds()
    {
        GameScene scene = new GameScene("Keys");
        float low = float.MaxValue;
        float high = float.MinValue;
        // Samples the height over 30 seconds of frames. It must swing between 0.5 and 1.5 while x
        // stays at 8.
        for (int i = 0; i < 30 * 60; i++)
        {
            scene.Run(1);
            low = System.Math.Min(low, Position(scene.Bob.transform).y);
            high = System.Math.Max(high, Position(scene.Bob.transform).y);
        }
        Assert.Equal(0.5f, low, 3);
        Assert.Equal(1.5f, high, 3);
        Assert.Equal(8f, Position(scene.Bob.transform).x);
    }

    [Fact]
    public void RotationSpinsEachFrame()
    {
        GameScene scene = new GameScene("Keys");
        // 20 degrees in 10 frames. This test alone cannot tell whether that is 2 degrees per frame
        // or 120 per second, since deltaTime stays the same throughout.
        scene.Run(10);
        Assert.Equal(20f, Heading(scene.Bob.transform), 2);
    }

    [Fact]
    public void FinishedParticlesAreDestroyedThenTheObject()
    {
        GameScene scene = new GameScene("Keys");
        ParticleSystem[] systems = scene.Effect.transform.GetComponentsInChildren<ParticleSystem>();
        // Destroyed objects convert to false. The first system must be gone after 62 frames while
        // the second system and the object live on. A further 60 frames remove both.
        scene.Run(62);
        Assert.False(systems[0]);
        Assert.True(systems[1]);
        Assert.True(scene.Effect);
        scene.Run(60);
        Assert.False(systems[1]);
        Assert.False(scene.Effect);
    }

    [Fact]
    public void InspectorButtonsDoTheirWork()
    {
        GameScene scene = new GameScene("Keys");
        scene.Run(1);
        // Press calls the named inspector buttons. "Close" takes effect without running a frame,
        // and "Charge" with "-50" takes power away.
        scene.Press("Open");
        scene.Run(60);
        Assert.True(scene.Door.OpenState);
        Assert.Equal(new Vector3(1.5f, 1f, 0f), scene.Door.GetComponentsInChildren<TweenPosition>()[1].transform.localPosition);
        scene.Press("Close");
        Assert.False(scene.Door.OpenState);
        float power = PlayerController.CurrentPower;
        scene.Press("Charge", "-50");
        Assert.Equal(power - 50f, PlayerController.CurrentPower, 3);
        // UpdateCameraValues takes the camera's current local x of -1 as its shoulder, so the flip
        // must then swing it to +1.
        scene.Camera.transform.localPosition = new Vector3(-1f, 2f, -3f);
        scene.Press("UpdateCameraValues");
        scene.Run(1, "Space");
        scene.Run(62, "Space");
        Assert.Equal(1f, scene.Camera.transform.localPosition.x, 3);
    }
}
