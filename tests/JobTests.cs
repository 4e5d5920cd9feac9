// One test a job of the game, through the scripts as examples/Play's scene joins them
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh Scene, which resets the static Engine, then drives it with mouse, run
/// and the buttons and checks fields and tagged objects.
/// </summary>
public class JobTests
{
    const float frame = Scene.frame;

    /// <summary>
    /// Clones the prefab into the scene at (x, y) with z 0; rise sets an upward velocity and needs
    /// a prefab with a Rigidbody2D, as the obstacle and rocket prefabs have.
    /// </summary>
    static GameObject place(GameObject prefab, float x, float y, float rise = 0)
    {
        GameObject o = Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity);
        if (rise > 0) o.GetComponent<Rigidbody2D>().velocity = new Vector2(0, rise);
        return o;
    }

    // The player snapped to the right edge (x 4.5) as a point, where nothing that rises reaches it
    static Scene safe()
    {
        var s = new Scene();
        // A zero box touches another only when its centre lies inside that box: an obstacle must
        // come within 0.5 across, not 0.75.
        s.player.GetComponent<Collider2D>().size = new Vector2(0, 0);
        // Toggles snapping on, as FollowTheMouse checks, so one frame moves the player all the way
        // to the edge.
        s.smooth();
        s.mouse(1000, 500);
        s.run(frame);
        return s;
    }

    static void die(Scene s)
    {
        // Dropped at the player's x, 0.1 below its y of 4: a 0.1 gap is inside both player boxes
        // used, the 0.5 default and the zero box of safe.
        place(s.obstaclePrefab, s.player.transform.position.x, 3.9f);
        s.run(frame);
    }

    [Fact]
    public void FollowTheMouse()
    {
        var s = new Scene();
        s.mouse(1000, 500); // world x 5, clamped to 4.5
        s.run(0.1f);
        // Mouse y 500 is world y 0, yet the player's y stays 4: only x follows.
        Assert.Equal(4, s.player.transform.position.y);
        Assert.InRange(s.player.transform.position.x, 1, 3); // glides
        s.run(2);
        Assert.Equal(4.5f, s.player.transform.position.x, 0.01f);
        s.smooth();
        s.mouse(250, 500); // world x -2.5
        s.run(frame);
        Assert.Equal(-2.5f, s.player.transform.position.x, 0.001f); // snaps
        s.smooth();
        s.mouse(500, 500);
        s.run(frame);
        Assert.InRange(s.player.transform.position.x, -2.4f, -2.1f); // glides again
    }

    [Theory]
    [InlineData("Obstacle")]
    [InlineData("Rocket")]
    [InlineData("MovingPlatform")]
    public void DieOnContact(string tag)
    {
        var s = new Scene();
        PlayerScript p = s.playerScript;
        p.Money = 7;
        // Placed at (0, 3.9), 0.1 under the player at (0, 4), so the first frame's trigger pass
        // finds the pair.
        place(new[] { s.obstaclePrefab, s.rocketPrefab, s.platformPrefab }.First(o => o.tag == tag), 0, 3.9f);
        s.run(frame);
        // One contact frame is enough: time is nearly stopped, and Money has moved into the total
        // as $7 and then been zeroed.
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(p.restartcanvas.gameObject.activeSelf);
        Assert.False(p.moneyText.gameObject.activeSelf);
        Assert.Equal("$7", p.totalMoneyText.text);
        Assert.Equal(0, p.Money);
        Assert.Equal("death", s.audio.played.Last().name);
        s.run(frame);
        Assert.Equal(new Vector3(0, 10, 0), s.player.transform.position); // waits off screen
        Assert.Equal(0, Scene.count("Obstacle")); // removed while paused
    }

    [Fact]
    public void EarnMoney()
    {
        var s = new Scene();
        // This obstacle is 4 units from the player across and never touches it, so the money here
        // comes without contact.
        place(s.obstaclePrefab, -4, 3, 5);
        s.run(0.5f); // past the player's y 4 for 0.3 s
        Assert.Equal("$1", s.playerScript.moneyText.text);
        Assert.Equal("money", s.audio.played.Last().name);
        s.playerScript.Money = 50;
        place(s.obstaclePrefab, -4, 3, 5);
        s.run(0.5f);
        Assert.Equal("$52", s.playerScript.moneyText.text);
    }

    [Fact]
    public void LevelFlow()
    {
        var s = safe();
        s.run(3.05f);
        GameObject[] risen = GameObject.FindGameObjectsWithTag("Obstacle");
        // After about three seconds at most three obstacles exist, and none has yet risen to y
        // -5.5.
        Assert.InRange(risen.Length, 1, 3);
        Assert.All(risen, o => Assert.True(o.transform.position.y < -5.5f));
        Assert.True(Scene.count("Cloud") >= 2);
        s.run(2.1f);
        Assert.Equal(0, Scene.count("Rocket")); // not before $100
        s.playerScript.Money = 100;
        s.run(frame);
        // At $100 a rocket appears within one frame.
        Assert.Equal(1, Scene.count("Rocket"));
        s.run(2);
        Assert.Equal(0, Scene.count("Rocket")); // removed past y 7, the next one 5 s on
        // Both start at y 6.5 for one frame: the obstacle is gone and the rocket is kept, so the
        // two kinds are cleared at different heights.
        GameObject high = place(s.obstaclePrefab, 0, 6.5f), rocket = place(s.rocketPrefab, 0, 6.5f);
        s.run(frame);
        Assert.DoesNotContain(high, GameObject.FindGameObjectsWithTag("Obstacle"));
        Assert.Contains(rocket, GameObject.FindGameObjectsWithTag("Rocket"));
    }

    [Fact]
    public void PlatformsFrom150()
    {
        var s = safe();
        s.playerScript.Money = 150;
        // Waits up to 3600 frames, one minute, for the first platform; if none comes, platform is
        // null and the next line fails.
        for (int i = 0; i < 3600 && Scene.count("MovingPlatform") == 0; i++) s.run(frame);
        GameObject platform = GameObject.FindGameObjectWithTag("MovingPlatform");
        Assert.Equal(-7, platform.transform.position.y);
        Assert.InRange(platform.transform.position.x, -4, 4);
        int now = Scene.count("MovingPlatform");
        s.playerScript.Money = 0; // as after a death: no more platforms
        s.run(3);
        Assert.Equal(now, Scene.count("MovingPlatform"));
    }

    [Fact]
    public void MoreObstaclesFrom200()
    {
        var s = safe();
        // Nine obstacles with no velocity stay at y -6 across x -4 to 4, which keeps the count
        // above 8.
        for (int i = 0; i < 9; i++) place(s.obstaclePrefab, i - 4, -6);
        s.playerScript.Money = 199;
        s.run(3.05f);
        Assert.Equal(9, Scene.count("Obstacle")); // none while over 8
        s.playerScript.Money = 200;
        s.run(1);
        Assert.InRange(Scene.count("Obstacle"), 10, 15);
    }

    [Fact]
    public void Clouds()
    {
        var s = safe();
        GameObject cloud = GameObject.FindGameObjectWithTag("Cloud");
        Vector3 start = cloud.transform.position;
        SpriteRenderer r = cloud.GetComponent<SpriteRenderer>();
        Assert.Contains(start.x, new float[] { -3, -2, -1, 0, 1, 2 });
        Assert.Contains(r.sprite, s.cloudPrefab.GetComponent<CloudScript>().clouds);
        Assert.Contains(r.sortingLayerName, new[] { "BGClouds", "Clouds" });
        // BGClouds clouds are drawn at half scale, the others at 1.
        Assert.Equal(r.sortingLayerName == "BGClouds" ? 0.5f : 1, cloud.transform.localScale.x);
        s.run(1);
        Assert.InRange(cloud.transform.position.y - start.y, 1.99f, 4.01f);
        s.run(6.5f);
        Assert.DoesNotContain(cloud, GameObject.FindGameObjectsWithTag("Cloud")); // removed at y 7
    }

    [Fact]
    public void MovingPlatforms()
    {
        var s = safe();
        GameObject left = place(s.platformPrefab, 0, -7), right = place(s.platformPrefab, 0, -7);
        // isRight is set on one only: after a second the other one is right of 0.5 and this one
        // left of -0.5, so they move apart.
        right.GetComponent<MovingPlatformScript>().isRight = true;
        s.run(1);
        Assert.True(left.transform.position.x > 0.5f && right.transform.position.x < -0.5f);
        // At speed 3 from (0, -7) toward (4, 7), the distance is √212 ≈ 14.56, so y rises 3 × 14 /
        // 14.56 ≈ 2.88 to about -4.12.
        Assert.Equal(-4.12f, left.transform.position.y, 0.05f); // 3 units toward (4, 7)
        s.run(3.5f);
        Assert.Equal(2, s.playerScript.Money); // each paid once as it passed
        s.run(1.5f);
        Assert.Equal(0, Scene.count("MovingPlatform")); // removed at y 7
    }

    [Fact]
    public void Restart()
    {
        var s = safe();
        PlayerScript p = s.playerScript;
        p.Money = 150;
        s.run(10);
        GameObject platform = place(s.platformPrefab, 0, -7);
        s.run(frame);
        die(s);
        // The second frame after contact is the one in which DieOnContact finds the player at (0,
        // 10) and the obstacles removed.
        s.run(frame);
        s.restart();
        Assert.Equal("$0", p.moneyText.text);
        Assert.True(p.moneyText.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(p.restartcanvas.gameObject.activeSelf);
        Assert.False(p.isPaused);
        Assert.Equal(0, Scene.count("Obstacle"));
        Assert.DoesNotContain(platform, GameObject.FindGameObjectsWithTag("MovingPlatform"));
        Assert.Equal(1, s.level.moneyBoost);
        s.run(frame);
        GameObject[] next = GameObject.FindGameObjectsWithTag("Obstacle");
        Assert.NotEmpty(next);
        Assert.All(next, o => Assert.Equal(5, o.GetComponent<Rigidbody2D>().velocity.y, 0.01f)); // start speed
    }

    [Fact]
    public void Shop()
    {
        var s = new Scene();
        PlayerScript p = s.playerScript;
        die(s);
        s.shop();
        Assert.True(p.isPaused);
        // Opening the shop sets the time scale back to 1 from the death's near 0, while isPaused
        // stays true.
        Assert.Equal(1, Time.timeScale);
        Assert.True(p.shopCanvas.gameObject.activeSelf);
        Assert.False(p.restartcanvas.gameObject.activeSelf);
        s.closeShop();
        Assert.False(p.shopCanvas.gameObject.activeSelf);
        Assert.True(p.restartcanvas.gameObject.activeSelf);
    }

    [Fact]
    public void BuyAndWearHats()
    {
        var s = new Scene();
        PlayerScript p = s.playerScript;
        // a hat shows when, and only when, its button reads "Unequip"
        void buttons(string leprechaun, string redBall)
        {
            s.run(frame);
            Assert.Equal(new[] { leprechaun, redBall }, new[] { p.LeprechaunHatText.text, p.RedBallHatText.text });
            Assert.Equal(new[] { leprechaun == "Unequip", redBall == "Unequip" }, p.hats.Select(h => h.activeSelf));
        }
        // Money of 120 becomes the total on death, and the shop spends from that total.
        p.Money = 120;
        die(s);
        s.shop();
        s.buy("Red Ball Hat"); // $150: too little
        buttons("Buy $100", "Buy $150");
        Assert.Equal("$120", p.totalMoneyText.text);
        s.buy("Leprechaun Hat");
        buttons("Unequip", "Buy $150");
        Assert.Equal("$20", p.totalMoneyText.text);
        s.buy("Leprechaun Hat");
        buttons("Equip", "Buy $150");
        s.buy("Leprechaun Hat");
        // $20 left plus 150 makes 170, enough for the $150 hat.
        p.totalMoney += 150;
        s.buy("Red Ball Hat"); // switches hats
        buttons("Equip", "Unequip");
        // With both hats owned, wearing one takes the other off.
        s.buy("Leprechaun Hat");
        buttons("Unequip", "Equip");
    }

    [Fact]
    public void Sounds()
    {
        var s = new Scene();
        die(s);
        s.restart();
        // No frame runs after restart, so these are exactly the clips from die's frame and the
        // restart call.
        Assert.Equal(new[] { "death", "button", "money" }, s.audio.played.Select(c => c.name));
    }

    [Fact]
    public void PlayCommands()
    {
        var s = new Scene();
        // fly is unknown and mouse 10 lacks its y, so both give the usage message.
        Assert.StartsWith("unknown or malformed command", s.command("fly"));
        Assert.StartsWith("unknown or malformed command", s.command("mouse 10"));
        s.command("smooth");
        s.command("mouse 1000 500");
        // With snapping on and the mouse at pixel x 1000 (world x 5), the 0.1 s wait ends with the
        // player at the 4.5 edge, y 4.
        Assert.Contains("player (4.50, 4.00)", s.command("wait 0.1"));
    }
}
