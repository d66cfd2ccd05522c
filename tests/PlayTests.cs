/*
 * Drives the game scene through key presses, simulated trigger contacts and waits, and checks
 * movement, deaths, followers, level rows, pickups, power-ups, scoring and the in-run power-up
 * offer. Every test starts with Begin so the first frame has run before objects are looked up.
 * Touch spawns the named thing at the first object's position and enters it. Wait advances scene
 * time, so asserted times add up along a test; in Magnet, for example, the checks 5 s and 11 s
 * after the first pickup both count from that pickup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class PlayTests : SceneTest
{
    /// <summary>
    /// Counts every engine object with exactly this name, so the "(Clone)" suffix must be included;
    /// used to check that an effect spawned once.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    /// <summary>
    /// One forward hop moves x by 3 and scores 4; side hops move z by 3 and turn the yaw to -90 or
    /// 90, and the back hop returns x to 0 with yaw 180, while the score stays 4, so only the
    /// forward hop scored. With isAlive false the up key no longer moves the player.
    /// </summary>
    [Fact]
    public void Hop()
    {
        Begin();
        GameScene.Press(KeyCode.UpArrow);
        Near(3, player.transform.position.x);
        Assert.Equal("forward", move.lastMovement);
        Assert.Equal(4, score.currentScore);
        GameScene.Press(KeyCode.LeftArrow);
        Assert.Equal(("left", 3f, -90f), (move.lastMovement, player.transform.position.z, player.transform.eulerAngles.y));
        GameScene.Press(KeyCode.RightArrow);
        Assert.Equal(("right", 0f, 90f), (move.lastMovement, player.transform.position.z, player.transform.eulerAngles.y));
        GameScene.Press(KeyCode.DownArrow);
        Assert.Equal(("back", 0f, 180f), (move.lastMovement, player.transform.position.x, player.transform.eulerAngles.y));
        Assert.Equal(4, score.currentScore);
        move.isAlive = false;
        GameScene.Press(KeyCode.UpArrow);
        Near(0, player.transform.position.x);
    }

    /// <summary>
    /// An obstacle touching the front collider stops only the forward hop: the left hop still
    /// reaches z 3, and once the contact exits, up moves x to 3 again.
    /// </summary>
    [Fact]
    public void Blocked()
    {
        Begin();
        Touch("frontCollider", "obstacle");
        GameScene.Press(KeyCode.UpArrow);
        Near(0, player.transform.position.x);
        GameScene.Press(KeyCode.LeftArrow);
        Near(3, player.transform.position.z);
        GameScene.Exit(Find("frontCollider"), Find("obstacle"));
        GameScene.Press(KeyCode.UpArrow);
        Near(3, player.transform.position.x);
    }

    [Fact]
    public void DrownAndLava()
    {
        // Starting from 10 saved coins makes the pickup's save show as 11.
        PlayerPrefs.SetInt("TotalCoins", 10);
        Begin();
        Touch("Player", "coin");
        Touch("Player", "water");
        Assert.False(move.canMoveForward || move.canMoveBack || move.canMoveLeft || move.canMoveRight);
        Assert.True(Field<AudioSource>(player.GetComponent<obstacleDetector>(), "drawningSound").isPlaying);
        Assert.Equal(11, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, Count("waterDieEffect(Clone)"));
        Assert.False(Find("Follower1").GetComponent<BoxCollider>().enabled);
        // Timeline after drowning: the camera shake has moved by 0.06 s, the camera stops
        // following between 0.06 and 0.12 s, the player has sunk to y -5 and Follower3 is gone by
        // 1.72 s, and the kill screen appears between 1.72 and 1.82 s.
        Wait(0.06f);
        Assert.NotEqual(Vector3.zero, Find("CameraShake").transform.localPosition);
        Assert.True(Find("Camera").GetComponent<FlowingObject>().isAlive);
        Wait(0.06f);
        Assert.False(Find("Camera").GetComponent<FlowingObject>().isAlive);
        Wait(1.6f);
        Near(-5, player.transform.position.y);
        Assert.Null(Find("Follower3"));
        Assert.Null(Find("KillScreen"));
        Wait(0.1f);
        Assert.NotNull(Find("KillScreen"));

        // Re-enabling isScriptActive lets a second hazard register; without it the lava contact
        // would be ignored, as SecondWaterContactDoesNothingMore shows.
        scene.player.GetComponent<obstacleDetector>().isScriptActive = true;
        Touch("Player", "lava");
        Assert.Equal(1, Count("lavaDieEffect(Clone)"));
    }

    /// <summary>
    /// A car hit plays the hit sound, spawns one hit effect, hides the player and disables its
    /// collider; the coin picked up first is already saved as 1.
    /// </summary>
    [Fact]
    public void RunOver()
    {
        Begin();
        Touch("Player", "coin");
        Touch("Player", "carCollision");
        var detector = player.GetComponent<obstacleDetector>();
        Assert.True(Field<AudioSource>(detector, "hitSound").isPlaying);
        Assert.Equal(1, Count("hitDieEffect(Clone)"));
        Assert.False(player.GetComponent<BoxCollider>().enabled);
        // The property pattern passes when no renderer is found as well as when the one found is
        // disabled.
        Assert.False(player.GetComponentInChildren<MeshRenderer>() is { enabled: true });
        Assert.False(Find("pingu").transform.Find("model").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCoins"));
        Assert.False(move.isAlive);
    }

    /// <summary>
    /// Standing still kills the player between 7.5 and 8.5 s after the first frame, with the same
    /// effect, sound and collider change as a car hit, and the kill screen follows within 2 more
    /// seconds.
    /// </summary>
    [Fact]
    public void LeftBehind()
    {
        Begin();
        Wait(7.5f);
        Assert.True(move.isAlive);
        Wait(1f);
        Assert.False(move.isAlive);
        Assert.Equal(1, Count("hitDieEffect(Clone)"));
        Assert.False(player.GetComponent<BoxCollider>().enabled);
        Assert.True(Field<AudioSource>(player.GetComponent<obstacleDetector>(), "hitSound").isPlaying);
        Wait(2f);
        Assert.NotNull(Find("KillScreen"));
    }

    /// <summary>
    /// Entering the maze sets the two camera beeps to 0.3 and 0.25 and fades the lava loop up,
    /// reaching 0.5 after 2 s and 1 after 4 s; leaving restores 0.5 and 0.55 and fades the loop
    /// back to 0 within 4 s.
    /// </summary>
    [Fact]
    public void MazeSound()
    {
        Begin();
        AudioSource[] beeps = Find("Camera").GetComponents<AudioSource>();
        AudioSource lava = Find("LavaLoop").GetComponent<AudioSource>();
        Touch("Player", "mazeInCollider");
        Assert.Equal((0.3f, 0.25f), (beeps[0].volume, beeps[1].volume));
        Wait(2f);
        Near(0.5f, lava.volume);
        Wait(2f);
        Near(1, lava.volume);
        Touch("Player", "mazeOutCollider");
        Assert.Equal((0.5f, 0.55f), (beeps[0].volume, beeps[1].volume));
        Wait(4f);
        Near(0, lava.volume);
    }

    /// <summary>
    /// A car hitting Follower2 disables it and Follower3 but leaves Follower1. Deaths are
    /// staggered: the first effect appears by 0.02 s and the second by 0.24 s; followerCount still
    /// reads 3 at 0.24 s and drops to 1 by 0.46 s, when both objects are destroyed.
    /// </summary>
    [Fact]
    public void FollowerHit()
    {
        Begin();
        AudioSource hit = Field<AudioSource>(Find("Follower1").GetComponent<followerCollision>(), "hitSound");
        Touch("Follower2", "carCollision");
        foreach (string name in new[] { "Follower2", "Follower3" })
        {
            Assert.False(Find(name).GetComponent<BoxCollider>().enabled);
            Assert.False(Find(name).GetComponent<moveToWaypoint>().enabled);
        }
        Assert.True(Find("Follower1").GetComponent<BoxCollider>().enabled);
        Wait(0.02f);
        Assert.Equal(1, Count("dieEffect(Clone)"));
        Assert.False(Find("Follower2").GetComponentInChildren<MeshRenderer>().enabled);
        Assert.True(Find("Follower3").GetComponentInChildren<MeshRenderer>().enabled);
        Assert.True(hit.isPlaying && hit.pitch >= 0.8f && hit.pitch <= 1.2f);
        Wait(0.22f);
        Assert.Equal(2, Count("dieEffect(Clone)"));
        Assert.Equal(3, move.followerCount);
        Wait(0.22f);
        Assert.Equal(1, move.followerCount);
        Assert.Equal(2, score.followersDied);
        Assert.Null(Find("Follower2"));
        Assert.Null(Find("Follower3"));
        Assert.NotNull(Find("Follower1"));
    }

    /// <summary>
    /// The first frame spawns three born effects, one of them at (-6, 0.1, 0).
    /// </summary>
    [Fact]
    public void FollowerBorn()
    {
        Begin();
        var effects = Engine.Objects.Where(o => o.name == "bornEffect(Clone)").Select(o => o.transform.position).ToList();
        Assert.Equal(3, effects.Count);
        Assert.Contains(new Vector3(-6, 0.1f, 0), effects);
    }

    /// <summary>
    /// The first generated row holds exactly two obstacles, at x 12 on the edges z -12 and 12, in
    /// that order.
    /// </summary>
    [Fact]
    public void Obstacles()
    {
        Begin();
        GameObject row = Find("Row(Clone)");
        var obstacles = row.transform.Cast<Transform>().Where(c => c.name is "tree(Clone)" or "rock(Clone)").Select(c => c.position).ToList();
        Assert.Equal(new[] { new Vector3(12, 0, -12), new Vector3(12, 0, 12) }, obstacles);
    }

    [Fact]
    public void Pickups()
    {
        Begin();
        // Fresh saves start every pickup chance at level 1.
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("MagnetChance"), PlayerPrefs.GetInt("RocketChance"), PlayerPrefs.GetInt("ShieldChance")));
        GameObject row = Find("Row(Clone)");
        float randItem = row.GetComponent<pickupGenerator>().randItem;
        // Picks the expected pickup from the row's roll with cumulative thresholds: randItem 0.93
        // passes 0.85 and 0.9 but not 0.96, so a magnet is expected, and exactly one child of that
        // name must exist.
        string expected = randItem <= 0.85f ? "coins" : randItem <= 0.9f ? "powerup_fly" : randItem <= 0.96f ? "powerup_magnet" : "powerup_shield";
        Transform pickup = row.transform.Cast<Transform>().Single(c => c.name == expected + "(Clone)");
        Near(15, pickup.position.x);
        Assert.NotEqual(0f, pickup.position.z);
        Assert.InRange(pickup.position.z, -12, 12);
    }

    /// <summary>
    /// After one hop the player is at x 3; the rocket adds 50 rows starting at x 6, sets the
    /// multiplier to 7 and gives the trail an 8 s duration.
    /// </summary>
    [Fact]
    public void Rocket()
    {
        Begin();
        GameScene.Press(KeyCode.UpArrow);
        int rows = Find("Level Generator").transform.Cast<Transform>().Count();
        Touch("Player", "powerup_fly");
        GameObject rocket = Find("pingu").transform.Find("player_rocket").gameObject;
        Assert.True(rocket.activeSelf);
        // isAlive is false during the flight, which Hop shows blocks key input.
        Assert.False(move.isAlive);
        Assert.Equal(7, score.powerupMultiplier);
        Assert.Equal(rows + 50, Find("Level Generator").transform.Cast<Transform>().Count());
        Assert.Equal(6f, Find("Level Generator").transform.Cast<Transform>().Skip(rows).First().position.x);
        Assert.False(Find("Follower1").GetComponent<BoxCollider>().enabled);
        Assert.Equal(8f, Field<ParticleSystem>(powerups, "playerRocketTrail").main.duration);
        // Flight timeline: by 1.2 s the orthographic size is between 6.7 and 7 and the player is
        // above y 4; by 4.2 s x passes 100 and the score is 1004, the hop's 4 plus 1000; by 6.2 s
        // the player has landed at x 159, y 0, alive, with multiplier 1 and the camera size back
        // at 10.
        Wait(1.2f);
        Assert.InRange(Find("Camera").GetComponent<Camera>().orthographicSize, 6.7f, 7f);
        Assert.True(player.transform.position.y > 4);
        Wait(3f);
        Assert.True(player.transform.position.x > 100);
        Assert.Equal(1004, score.currentScore);
        Wait(2f);
        Near(159, player.transform.position.x);
        Near(0, player.transform.position.y);
        Assert.True(move.isAlive);
        Assert.Equal(1, score.powerupMultiplier);
        Assert.False(rocket.activeSelf);
        Near(10, Find("Camera").GetComponent<Camera>().orthographicSize);
    }

    /// <summary>
    /// The magnet lasts 10 s, and a second pickup restarts it: at 5 s the slider reads 0.5, 5 of 10
    /// left; 6 s after the second pickup it reads 0.4, 4 of 10 left, and 4.1 s later the magnet and
    /// slider are gone.
    /// </summary>
    [Fact]
    public void Magnet()
    {
        Begin();
        Touch("Player", "powerup_magnet");
        Slider slider = Find("MagnetSlider").GetComponent<Slider>();
        Assert.NotNull(Find("Magnet"));
        Wait(5f);
        Near(0.5f, slider.value);
        Touch("Player", "powerup_magnet");
        Wait(6f);
        Near(0.4f, slider.value);
        Assert.NotNull(Find("Magnet"));
        Wait(4.1f);
        Assert.Null(Find("Magnet"));
        Assert.Null(Find("MagnetSlider"));
    }

    /// <summary>
    /// The shield plays the siren at 0.7 and swings the color temperature: 0 at 0.2 s, 60 at 0.4 s,
    /// -60 at 0.8 s. It ends between 9.9 and 10.1 s, resetting temperature and siren volume to 0.
    /// </summary>
    [Fact]
    public void Siren()
    {
        Begin();
        var siren = Field<AudioSource>(powerups, "sirenSound");
        var grading = Find("Camera").GetComponent<PostProcessingBehaviour>().profile.colorGrading;
        Touch("Player", "powerup_shield");
        Assert.Equal(0.7f, siren.volume);
        Assert.NotNull(Find("Shield"));
        Wait(0.2f);
        Near(0, grading.settings.basic.temperature);
        Wait(0.2f);
        Near(60, grading.settings.basic.temperature);
        Wait(0.4f);
        Near(-60, grading.settings.basic.temperature);
        Wait(9.1f);
        Assert.NotNull(Find("ShieldSlider"));
        Wait(0.2f);
        Assert.Null(Find("Shield"));
        Assert.Null(Find("ShieldSlider"));
        Assert.Equal(0f, grading.settings.basic.temperature);
        Assert.Equal(0f, siren.volume);
    }

    [Fact]
    public void Score()
    {
        // The saved high score of 500 is replaced by 1000 within a frame. The label counts up
        // rather than jumping: after 1 s it shows a value between 1 and 999 while scaled above
        // 1.2, and it reads 1000 by 2.3 s. The next 1000 and 300 end at 2300.
        PlayerPrefs.SetInt("HighScore", 500);
        Begin();
        score.AddScore(0f, 1000);
        Wait(0.02f);
        Assert.Equal(1000, PlayerPrefs.GetInt("HighScore"));
        Wait(1f);
        int shown = int.Parse(Text("ScoreText"));
        Assert.InRange(shown, 1, 999);
        Assert.True(Find("ScoreText").transform.localScale.x > 1.2f);
        Wait(1.3f);
        Assert.Equal("1000", Text("ScoreText"));
        score.AddScore(0f, 1000);
        Wait(0.5f);
        score.AddScore(0.5f, 300);
        Wait(2.5f);
        Assert.Equal("2300", Text("ScoreText"));
    }

    [Fact]
    public void Coins()
    {
        Begin();
        GameObject coin = GameScene.Thing("coin", player.transform.position);
        GameScene.Enter(player, coin);
        Assert.Equal("x1", Text("CoinText"));
        Wait(0.02f);
        // The coin is destroyed by the next frame, which the engine's null equality for destroyed
        // objects reports as coin == null.
        Assert.True(coin == null);
    }

    /// <summary>
    /// A hidden path removes itself and gives 500, leaving a near miss adds 300 more for 800, and
    /// an egg shows a x16 bonus label.
    /// </summary>
    [Fact]
    public void Bonuses()
    {
        Begin();
        Touch("Player", "hiddenPath");
        Assert.Null(Find("hiddenPath"));
        Assert.StartsWith("Hidden path!", Text("BonusText"));
        Assert.Equal(500, score.currentScore);
        GameScene.Exit(player, Find("miss"));
        Assert.StartsWith("Near Miss!", Text("BonusText"));
        Assert.Equal(800, score.currentScore);
        Touch("Player", "egg");
        Assert.Equal("x16", Text("BonusText"));
    }

    [Fact]
    public void OfferAndInGameBuy()
    {
        // With 4000 coins and 2500 points, magnet and shield can be bought but the rocket cannot,
        // and the offer grows to 0.8 within 0.6 s. Buying item 3 gives a shield for 3500 coins,
        // 4000 down to 500, and disables all three buttons.
        PlayerPrefs.SetInt("TotalCoins", 4000);
        Begin();
        score.AddScore(0f, 2500);
        Button magnet = Find("BuyMagnet").GetComponent<Button>(), rocket = Find("BuyRocket").GetComponent<Button>(), shield = Find("BuyShield").GetComponent<Button>();
        Assert.Equal((true, false, true), (magnet.interactable, rocket.interactable, shield.interactable));
        Wait(0.6f);
        Near(0.8f, Find("PowerupOffer").transform.localScale.x);
        scene.Click(player, "buyPowerup", "3");
        Assert.Equal((false, false, false), (magnet.interactable, rocket.interactable, shield.interactable));
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCoins"));
        Assert.NotNull(Find("Shield"));
        // At 2000 coins the magnet stays off after 3000 more points and turns on only after a
        // further 600.
        PlayerPrefs.SetInt("TotalCoins", 2000);
        score.AddScore(0f, 3000);
        Assert.False(magnet.interactable);
        score.AddScore(0f, 600);
        Assert.True(magnet.interactable);
    }

    /// <summary>
    /// The kill screen appears between 1.78 and 1.84 s after a car hit.
    /// </summary>
    [Fact]
    public void KillScreen()
    {
        Begin();
        Touch("Player", "carCollision");
        Wait(1.78f);
        Assert.Null(Find("KillScreen"));
        Wait(0.06f);
        Assert.NotNull(Find("KillScreen"));
    }

    /// <summary>
    /// 2500 points gained at multiplier 7 plus 1500 more at multiplier 1 show no offer; only after
    /// another 1000 does it grow to 0.8.
    /// </summary>
    [Fact]
    public void OfferWaitsForTheMultiplier()
    {
        Begin();
        Transform offer = Find("PowerupOffer").transform;
        score.powerupMultiplier = 7;
        score.AddScore(0f, 2500);
        score.powerupMultiplier = 1;
        score.AddScore(0f, 1500);
        Wait(0.6f);
        Assert.Equal(0f, offer.localScale.x);
        score.AddScore(0f, 1000);
        Wait(0.6f);
        Near(0.8f, offer.localScale.x);
    }

    /// <summary>
    /// Only the first hazard counts: later water and lava contacts add no effects and leave the
    /// single saved coin unchanged.
    /// </summary>
    [Fact]
    public void SecondWaterContactDoesNothingMore()
    {
        Begin();
        Touch("Player", "coin");
        Touch("Player", "water");
        Touch("Player", "water");
        Touch("Player", "lava");
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal((1, 0), (Count("waterDieEffect(Clone)"), Count("lavaDieEffect(Clone)")));
    }

    /// <summary>
    /// Bonus labels follow the saved language; once PlayerPrefs is cleared, a near miss still adds
    /// 300, 800 up to 1100, but the cleared label stays empty.
    /// </summary>
    [Fact]
    public void BonusLabelFollowsTheSavedLanguage()
    {
        PlayerPrefs.SetString("Language", "tr");
        Begin();
        Touch("Player", "hiddenPath");
        Assert.StartsWith("Gizli geçit!", Text("BonusText"));
        GameScene.Exit(player, Find("miss"));
        Assert.StartsWith("Ucuz atlattın!", Text("BonusText"));
        PlayerPrefs.DeleteAll();
        Find("BonusText").GetComponent<TMPro.TextMeshProUGUI>().text = "";
        GameScene.Exit(player, Find("miss"));
        Assert.Equal(("", 1100), (Text("BonusText"), score.currentScore));
    }
}
