/*
 * Exercises the tower world after a fixed-seed launch: the blade's fade-in, speed and kill,
 * crystal pickups filling the bar and freezing the blade, the force push and its cooldown, box
 * impacts, floor generation as the agent descends, and weather by depth. Most tests teleport the
 * agent or spawn obstacles through Play.Obstacle, then step frames or waits and read positions, UI
 * state and heard sounds. Floors and Obstacles gather the generated pieces for counting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static Giotin Blade
    {
        get { return Play.Gui.GameMan.Giotin.GetComponent<Giotin>(); }
    }

    [Fact]
    public void BladeFadesInDescendsSlowerNearThePlayerWarnsAndKills()
    {
        Play.Launch();
        Play.Do("click StartGame", "wait 3.5");
        // 3.5 s after the start the blade is partly faded in, with its collider off and still at y
        // 2.5.
        Assert.InRange(Blade.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Assert.False(Blade.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(2.5f, Blade.transform.position.y);

        Play.Do("wait 0.6");
        float far = Blade.transform.position.y;
        Play.Do("wait 0.5");
        // Far from the agent the blade drops about 0.3 in 0.5 s, 0.6 units a second; later, nearer
        // the agent, it drops only 0.25 in a full second.
        Assert.InRange(far - Blade.transform.position.y, 0.28f, 0.32f);
        Assert.True(Play.Gui.SpikeWarning.activeSelf);
        float gap = Blade.transform.position.y - Play.Agent.transform.position.y;
        Assert.InRange(float.Parse(Play.Gui.GiotinDistanceText.text), gap - 0.08f, gap + 0.08f);
        // The distance text matches the blade-to-agent gap within 0.08, and the blade's volume is
        // 2.4 minus the gap, clamped to 0..0.6: a gap of 2.0 gives 0.4 and a gap of 3 gives 0.
        Assert.Equal(Mathf.Clamp(2.4f - gap, 0f, 0.6f), Blade.GetComponent<AudioSource>().volume, 2);

        Play.Do("wait 1");
        float near = Blade.transform.position.y;
        Play.Do("wait 1");
        Assert.InRange(near - Blade.transform.position.y, 0.24f, 0.26f);

        Play.Do("wait 6");
        Assert.True(Play.Agent.IsDead);
    }

    [Fact]
    public void CrystalsCountOnceAndAFullBarFreezesTheBladeWithACountdown()
    {
        Play.Launch();
        Play.Do("click StartGame", "wait 5");
        // Each crystal placed on the agent is picked up within three frames. Four leave the bar at
        // 0.8, 0.2 apiece, and the fifth empties it and starts a countdown from 5.
        for (int i = 0; i < 4; i++)
        {
            Play.Obstacle(2, Play.Agent.transform.position);
            Play.Frames(3);
        }
        Assert.Equal(0.8f, Play.Gui.DiamondBar.fillAmount, 3);
        Assert.True(Play.Gui.DiamondReminder.activeSelf);

        Play.Obstacle(2, Play.Agent.transform.position);
        Play.Frames(3);
        Assert.Equal(0f, Play.Gui.DiamondBar.fillAmount);
        Assert.True(Play.Gui.BarAnim.enabled);
        Assert.Equal("5", Play.Gui.FreezeTimeText.text);
        float frozenAt = Blade.transform.position.y;

        Play.Do("wait 1.1");
        Assert.Equal("4", Play.Gui.FreezeTimeText.text);
        Play.Do("wait 3.5");
        Assert.False(Play.Gui.BarAnim.enabled);
        // During the freeze the blade keeps its exact y; about 5.6 s after the freeze it has moved
        // on, and the countdown and reminder are hidden.
        Assert.Equal(frozenAt, Blade.transform.position.y);
        Play.Do("wait 1");
        Assert.False(Play.Gui.DiamondReminder.activeSelf);
        Assert.False(Play.Gui.FreezeTimeText.enabled);
        Assert.True(Blade.transform.position.y < frozenAt);
    }

    [Fact]
    public void ForcePushesBodiesAwayShakesAndRefillsOverForceTime()
    {
        Play.Launch();
        Play.Do("click StartGame");
        GameObject box = Play.Obstacle(0, Play.Agent.transform.position + new Vector3(0.5f, 0.3f, 0f));
        // The near box is 0.5 right of the agent and the far one 1.6 left. Only the near one must
        // be pushed, faster than 5 units a second, so the push has a limited reach.
        GameObject faraway = Play.Obstacle(0, Play.Agent.transform.position + new Vector3(-1.6f, 0.3f, 0f));

        Play.Do("click UseForce");
        Assert.True(box.GetComponent<Rigidbody2D>().velocity.x > 5f);
        Assert.Equal(0f, faraway.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Play.Agent.ForceEffect.activeSelf);
        Assert.NotEqual(0f, GameObject.FindGameObjectWithTag("MainCamera").transform.position.x);
        Assert.False(Play.Gui.ForceButton.interactable);
        // Player.Do returns this message instead of an empty string when the button is not
        // interactable.
        Assert.Equal("UseForce can't be pressed now.", Player.Do("click UseForce"));

        Play.Do("wait 5");
        // The force image refills over time: a quarter after 5 s, and the button is usable again
        // after 20.1 s.
        Assert.InRange(Play.Gui.ForceImage.fillAmount, 0.24f, 0.26f);
        Play.Do("wait 15.1");
        Assert.True(Play.Gui.ForceButton.interactable);
    }

    [Fact]
    public void HardHitsClinkOrDetonateAndTheBladeBreaksBoxes()
    {
        Play.Launch();
        // Boxes dropped from 1.2 above and 0.6 right of the agent land hard. A plain box clinks
        // and shows its first child; an explosive box plays Explosion, hides its renderer, pushes
        // its neighbour right and is destroyed within 2 s.
        Vector3 above = Play.Agent.transform.position + new Vector3(0.6f, 1.2f, 0f);
        GameObject plain = Play.Obstacle(0, above);
        Play.Do("wait 0.6");
        Assert.Contains("Clink", Play.Heard());
        Assert.True(plain.transform.GetChild(0).gameObject.activeSelf);

        GameObject explosive = Play.Obstacle(1, above);
        GameObject neighbour = Play.Obstacle(0, above + new Vector3(0.5f, -1f, 0f));
        Play.Do("wait 0.6");
        Assert.Contains("Explosion", Play.Heard());
        Assert.False(explosive.GetComponent<Renderer>().enabled);
        Assert.True(neighbour.GetComponent<Rigidbody2D>().velocity.x > 0f || neighbour.transform.position.x > above.x + 0.6f);
        Play.Do("wait 2");
        Assert.False(explosive);

        Play.Do("click StartGame", "wait 5");
        // A box placed on the blade five seconds into a run has its renderer and collider turned
        // off within two frames.
        GameObject struck = Play.Obstacle(0, Blade.transform.position);
        Play.Frames(2);
        Assert.False(struck.GetComponent<Renderer>().enabled);
        Assert.False(struck.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void TowerFloorsHaveOneGapWallsAndAnObstacleAndGrowWithDescent()
    {
        Play.Launch();
        // The first tower has ten floors. Floor widths sum the pieces on either side of the gap:
        // 34 tiles at the top and 28 at the tenth floor, with two side walls, one Back_1 and one
        // obstacle per floor.
        Assert.Equal(10, Floors().Length);
        Assert.Equal(34 * Scene0.Tile, Floors()[0].Sum(p => p.size.x), 3);
        Assert.Equal(28 * Scene0.Tile, Floors()[9].Sum(p => p.size.x), 3);
        Assert.Equal(20, Object.FindObjectsOfType<BoxCollider2D>().Count(c => c.name == "SideWall(Clone)"));
        Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Back_1")));
        Assert.Equal(10, Obstacles().Length);

        // Moving deeper generates more floors within one frame: y -5 gives 19 floors, and y -12
        // gives 27 along with two Back_2 pieces.
        Play.Agent.transform.position = new Vector3(0f, -5f, 0f);
        Play.Frames(1);
        Assert.Equal(19, Floors().Length);
        Assert.Equal(29 * Scene0.Tile, Floors()[18].Sum(p => p.size.x), 3);
        Play.Agent.transform.position = new Vector3(0f, -12f, 0f);
        Play.Frames(1);
        Assert.Equal(27, Floors().Length);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Back_2")));

        Play.Agent.transform.position = new Vector3(0f, -25f, 0f);
        Play.Frames(1);
        // At y -25 no obstacle is left above y -5, and back at y 3 obstacles are present above y
        // -2 again.
        Assert.DoesNotContain(Obstacles(), t => t.position.y > -5f);
        Play.Agent.transform.position = new Vector3(0f, 3f, 0f);
        Play.Frames(1);
        Assert.Contains(Obstacles(), t => t.position.y > -2f);
    }

    static IGrouping<float, BoxCollider2D>[] Floors()
    {
        // Groups the floor colliders by y and orders the groups from the top down, so index 0 is
        // the highest floor and each group holds that floor's pieces.
        return Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.name.StartsWith("Floor_"))
            .GroupBy(p => p.transform.position.y).OrderByDescending(f => f.Key).ToArray();
    }

    static Transform[] Obstacles()
    {
        // Boxes are found by their tag and crystals by their component.
        return Object.FindObjectsOfType<Transform>().Where(t => t.tag == "Box" || t.GetComponent<Crystal>() != null).ToArray();
    }

    [Fact]
    public void WeatherRisesCloudsDarkensTheSkyAndStopsAtLightning()
    {
        Play.Launch();
        WeatherController weather = Object.FindObjectsOfType<WeatherController>().Single();
        Color sky = weather.GetComponent<Camera>().backgroundColor;

        Play.Agent.transform.position = new Vector3(0f, -14f, 0f);
        Play.Frames(1);
        // At y -14 the clouds rise to 2.8, and the sky's blue is scaled by one minus cloud height
        // over 28, here 0.9.
        Assert.Equal(2.8f, weather.Clouds.localPosition.y, 1);
        Assert.Equal(sky.b * (1f - weather.Clouds.localPosition.y / 28f), weather.GetComponent<Camera>().backgroundColor.b, 3);

        Play.Agent.transform.position = new Vector3(0f, -60f, 0f);
        Play.Frames(1);
        Assert.True(weather.Lightning.activeSelf);
        // Lightning is on by y -60, and the clouds no longer rise when the agent moves to -80.
        float stopped = weather.Clouds.localPosition.y;
        Play.Agent.transform.position = new Vector3(0f, -80f, 0f);
        Play.Frames(1);
        Assert.Equal(stopped, weather.Clouds.localPosition.y);
    }
}
