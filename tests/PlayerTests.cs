/*
 * Drives the agent through Play's typed commands after a fresh launch and checks running, facing,
 * the jump rule, camera tracking and the debug overlay by reading transforms, the sprite flip,
 * heard sounds and UI text. Each test launches anew, so nothing carries over between tests.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void KeyboardRunsTurnsAndJumpsOnlyFromTheGround()
    {
        Play.Launch();
        Play.Do("click StartGame");
        float startX = Play.Agent.transform.position.x;

        // Running left for 0.2 s must cover 0.2 to 0.33 units, about 1 to 1.65 units a second, and
        // flip the sprite to face left.
        Play.Do("left 0.2");
        Assert.InRange(Play.Agent.transform.position.x, startX - 0.33f, startX - 0.2f);
        Assert.True(Play.Agent.GetComponent<SpriteRenderer>().flipX);
        Assert.Contains("Footstep", Play.Heard());
        Play.Do("right 0.1");
        Assert.False(Play.Agent.GetComponent<SpriteRenderer>().flipX);

        float groundY = Play.Agent.transform.position.y;
        Play.Do("jump", "wait 0.1");
        Assert.True(Play.Agent.transform.position.y > groundY + 0.1f);
        // The Heard() call in the footstep check emptied the sound list, so a split into two parts
        // means exactly one Jump was played: the second jump, 0.1 s into the air, is ignored.
        Play.Do("jump", "wait 0.1");
        Assert.Equal(2, Play.Heard().Split("Jump").Length);
    }

    [Fact]
    public void OnScreenButtonsMoveWhileHeldAndJumpDownJumpsFromTheGround()
    {
        Play.Launch();
        Play.Do("click StartGame");
        float startX = Play.Agent.transform.position.x;

        Play.Do("touch left 0.2");
        float heldX = Play.Agent.transform.position.x;
        Assert.InRange(heldX, startX - 0.33f, startX - 0.2f);
        // After release the agent may drift at most 0.07 units further left in 0.2 s, so the
        // on-screen button moves it only while held.
        Play.Do("wait 0.2");
        Assert.InRange(Play.Agent.transform.position.x, heldX - 0.07f, heldX);

        float groundY = Play.Agent.transform.position.y;
        Play.Do("click JumpDown", "wait 0.1");
        Assert.True(Play.Agent.transform.position.y > groundY + 0.1f);
    }

    [Fact]
    public void CameraFollowsOnlyVerticallyAndShakesOnDeath()
    {
        Play.Launch();
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Play.Do("click StartGame");
        Play.FallOneFloor();
        Play.Do("wait 2");

        // Two seconds after the fall the camera sits 0.5 below the agent, to two decimals, while
        // its x and z stay fixed.
        Assert.Equal(Play.Agent.transform.position.y - 0.5f, camera.position.y, 2);
        Assert.Equal(0f, camera.position.x);
        Assert.Equal(-10f, camera.position.z);

        Play.Agent.transform.position = new Vector3(2.6f, Play.Agent.transform.position.y, 0f);
        Play.Frames(3);
        Assert.NotEqual(0f, camera.position.x);
    }

    [Fact]
    public void DebugOverlayShowsNameBesidePositionAndSpeed()
    {
        Play.Launch();
        Play.Do("right 0.3");

        GUIText overlay = Object.FindObjectsOfType<GUIText>()[0];
        Vector3 screen = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().WorldToScreenPoint(Play.Agent.transform.position);
        // The overlay text is built from the agent's position and CurrentSpeed in their default
        // string forms, and its pixel offset follows the agent's screen x.
        Assert.Equal("Name: Agent\nPos: " + Play.Agent.transform.position + "\nCurrentSpeed: " + Play.Agent.CurrentSpeed, overlay.text);
        Assert.Equal(screen.x, overlay.pixelOffset.x, 3);
    }
}
