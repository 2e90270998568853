/*
 * Each test drives one of GameScene's setups into a boundary case behind the job tests: power
 * clamping, door cost, an empty station, taken grapple points, the mob's cooldown, releasing the
 * flip key mid-swing, and the orbit camera with no button held.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void PowerIsKeptWithinZeroAndMax()
    {
        GameScene scene = new GameScene("Keys");
        scene.Run(1);
        // Charging 1000 clamps power at MaxPower. Setting -5 reads back as 0 and shows the
        // game-over panel at once, without running a frame.
        scene.Press("Charge", "1000");
        Assert.Equal(PlayerController.MaxPower, PlayerController.CurrentPower);
        PlayerController.CurrentPower = -5f;
        Assert.Equal(0f, PlayerController.CurrentPower);
        Assert.True(scene.GameOverPanel.activeSelf);
    }

    [Fact]
    public void DoorToggleIsRefusedUnderTenPower()
    {
        GameScene scene = new GameScene("Keys");
        scene.Player.transform.position = new Vector3(0f, 0f, 2.5f);
        scene.Run(1);
        // 9.9 is below the door's cost of 10, so the press is refused and only the frame's drain
        // of 1/60 is lost.
        PlayerController.CurrentPower = 9.9f;
        scene.Run(1, "Fire1");
        Assert.False(scene.Door.OpenState);
        Assert.Equal(9.9f - 1f / 60f, PlayerController.CurrentPower, 3);
    }

    [Fact]
    public void EmptyStationGivesNothing()
    {
        GameScene scene = new GameScene("Controller");
        Transform[] indicators = scene.Station.transform.GetComponentsInChildren<Transform>();
        scene.Player.transform.position = new Vector3(3f, 0f, 0f);
        PlayerController.CurrentPower = 100f;
        // After 51 seconds of Fire1 the station is empty, so the next second loses the plain 1
        // power. The first indicator turns off and the second turns on.
        scene.Run(51 * 60, "Fire1");
        float power = PlayerController.CurrentPower;
        scene.Run(60, "Fire1");
        Assert.Equal(power - 1f, PlayerController.CurrentPower, 2);
        Assert.False(indicators[1].gameObject.activeSelf);
        Assert.True(indicators[2].gameObject.activeSelf);
    }

    [Fact]
    public void MobFindingNoFreeGrapplePointDoesNotLatch()
    {
        GameScene scene = new GameScene("Keys");
        GameObject other = new GameObject("Other");
        // The blocker's object is inactive, so FindObjectsOfType skips it, yet it holds both
        // grapple points.
        other.SetActive(false);
        Mob blocker = other.AddComponent<Mob>();
        PlayerController.GrapplePoints[0].mob = blocker;
        PlayerController.GrapplePoints[1].mob = blocker;
        scene.Mob.transform.position = new Vector3(0.5f, 0f, 0f);
        // With no free grapple point, the mob beside the player must stay put, and power drops
        // only by the plain drain of 1 per second.
        scene.Run(60);
        Assert.Equal(new Vector3(0.5f, 0f, 0f), scene.Mob.transform.position);
        Assert.Equal(299f, PlayerController.CurrentPower, 2);
        Assert.All(PlayerController.GrapplePoints, p => Assert.Equal(blocker, p.mob));
    }

    [Fact]
    public void MobIgnoresThePlayerForTenSecondsAfterLettingGo()
    {
        GameScene scene = new GameScene("Keys");
        scene.Mob.transform.position = new Vector3(0.5f, 0f, 0f);
        scene.Run(2);
        // After the mob lets go it is put back beside the player. For 9 seconds it must not
        // attack; past the tenth second it latches again within 2 frames.
        scene.Mob.ReleaseGrapple();
        scene.Mob.transform.position = new Vector3(0.5f, 0f, 0f);
        scene.Run(9 * 60);
        Assert.False(PlayerController.Attacked);
        Assert.False(JobTests.Flag(scene.Mob, "Feeding"));
        scene.Run(60);
        scene.Mob.transform.position = new Vector3(0.5f, 0f, 0f);
        scene.Run(2);
        Assert.True(PlayerController.Attacked);
    }

    [Fact]
    public void CameraFlipTurnsBackWhenTheKeyIsReleasedWhileSwinging()
    {
        GameScene scene = new GameScene("Keys");
        // Space is released after one frame, while the camera is still swinging. Over 130 frames
        // it must end back at the starting shoulder, x = -0.6.
        scene.Run(1, "Space");
        scene.Run(10);
        scene.Run(120);
        Assert.Equal(new Vector3(-0.6f, 2f, -3f), scene.Camera.transform.localPosition);
    }

    [Fact]
    public void OrbitalCameraDoesNotRotateWithNoButtonHeld()
    {
        GameScene scene = new GameScene("Orbit");
        scene.Run(1);
        Vector3 start = scene.Camera.transform.position;
        // Mouse axes with no button held must leave the camera where it is and YAngle at its
        // starting value of 90.
        scene.Run(60, "Mouse_X=5", "Mouse_Y=5");
        Assert.Equal(start, scene.Camera.transform.position);
        Assert.Equal(90f, scene.Orbit.YAngle);
    }
}
