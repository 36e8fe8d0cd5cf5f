/// <summary>
/// Drives the first-person shooter scripts. Player builds a character with newMove and three audio
/// clips, Gun puts newshot on the camera with three weapon models and seven anchor points, and
/// Enemy and Shot place targets and projectiles along the z axis. Much of the game state sits in
/// static fields of newshot, newLeader and newlastscore, which tests set directly to reach cases
/// such as a low leben or a nearly empty reserve. The HUD is read back from GUI.drawn, with Ammo
/// taking the bottom row of non-empty labels.
/// </summary>
public class ShooterTests
{
    /// <summary>
    /// Shared clip instances let asserts check by identity which sound was played.
    /// </summary>
    static readonly AudioClip walk1 = new AudioClip(), walk2 = new AudioClip(), pain = new AudioClip();

    /// <summary>
    /// Set by Gun; the weapon-switch asserts compare positions against the objects of the latest
    /// call.
    /// </summary>
    static Transform[] weapons, points;

    static newMove Player()
    {
        GameObject player = Game.Obj("Spieler");
        player.With<CharacterController>();
        player.With<AudioSource>();
        return player.With<newMove>(m => { m.walk1 = walk1; m.walk2 = walk2; m.pain = pain; });
    }

    [Fact]
    public void PlayerWalksJumpsStepsAndTakesDamageUntilFailed()
    {
        Game.Level("Level1");
        newMove player = Player();
        Input.SetAxis("Vertical", 1);
        // About 1.1 s of forward input moves the player 5.5 to 6.6 on z and plays walk1, then
        // walk2.
        Game.Seconds(1.1f);
        Assert.InRange(player.transform.position.z, 5.5f, 6.6f);
        Assert.Equal(new[] { walk1, walk2 }, player.audio.played);
        Input.SetAxis("Vertical", 0);
        Game.Press("Jump");
        Game.Frames(5);
        Assert.True(player.transform.position.y > 0.3f);

        // One Applydamage leaves leben at 97 and plays pain; with leben at 2 the next hit ends the
        // run, and a frame later Failed loads and is recorded in lastlvlname.
        Game.Send(player, "Applydamage");
        Assert.Equal(97, newshot.leben);
        Assert.Same(pain, player.audio.played.Last());
        newshot.leben = 2;
        Game.Send(player, "Applydamage");
        Game.Frames();
        Game.Loaded("Failed");
        Assert.Equal("Failed", newlastscore.lastlvlname);
    }

    [Fact]
    public void DyingInTheHighscoreLevelKeepsANewHighscoreBeforeFailed()
    {
        // With maxscore 3 the current score 5 is stored as the new best, and Failed loads one
        // frame later than with 9, where 9 is kept.
        foreach (int stored in new[] { 3, 9 })
        {
            Game.Level("Highscorelvl");
            PlayerPrefs.SetInt("maxscore", stored);
            Game.Obj("Spawner").With<newLeader>();
            Player();
            newLeader.curscore = 5;
            newshot.leben = 0;
            Game.Frames(stored == 3 ? 2 : 1);
            Game.Loaded("Failed");
            Assert.Equal(System.Math.Max(stored, 5), PlayerPrefs.GetInt("maxscore"));
        }
    }

    static newshot Gun()
    {
        Game.Camera().gameObject.With<AudioSource>();
        weapons = Enumerable.Range(0, 3).Select(i => Game.Obj("Weapon").With<Animation>().transform).ToArray();
        // Seven points at x 0 to 6 and z -20, which the tests compare weapon positions against
        // after each switch.
        points = Enumerable.Range(0, 7).Select(i => Game.Obj("Point", i, 0, -20).transform).ToArray();
        Game.Seconds(0.32f);
        return GameObject.Find("Camera").With<newshot>(s =>
        {
            s.Waffe = weapons;
            s.sps = points;
            s.explo = Game.Prefab("Flash");
            s.blut = Game.Prefab("Blood");
            s.spark = Game.Prefab("Spark");
            s.mine = Game.Prefab("Mine");
            s.Granate = Game.Prefab("Grenade");
            // The grenade prefab gets a Rigidbody so its launch velocity can be read later.
            s.Granate.gameObject.AddComponent<Rigidbody>();
        });
    }

    // Grenades, magazine, reserve, mines.
    static string[] Ammo() => GUI.drawn.Where(d => d.rect.y == Screen.height - 30 && d.text != "").Select(d => d.text).ToArray();

    /// <summary>
    /// Puts a collider target at z 5, in the path of the shots; the tag sets its side, Gegner or
    /// Freund in these tests.
    /// </summary>
    static Target Enemy(string tag = "Gegner")
    {
        GameObject enemy = Game.Obj("Enemy", 0, 0, 5, tag);
        enemy.With<Collider>();
        return enemy.With<Target>();
    }

    [Fact]
    public void PistolShotHitsWhatIsUnderTheCrosshairAndTheHudCountsDown()
    {
        Game.Level("Level1");
        Gun();
        Target enemy = Enemy();
        Game.Press("Fire1");
        // One pistol shot deals 1 damage, puts blood at z 4.5, just short of the enemy, and leaves
        // 7 in the magazine and 48 in reserve.
        Assert.Equal(1f, enemy.Last("Applydmg"));
        Assert.Equal(4.5f, GameObject.Find("Blood(Clone)").transform.position.z);
        Assert.Equal(new[] { "0", "7", "48", "0" }, Ammo());
        Assert.Equal(200, GUI.drawn.Single(d => d.kind == "Button").rect.width);
    }

    [Fact]
    public void PistolFiresEveryThirdOfASecondTheGunWhileHeldAndTheSniperNeedsItsPickUp()
    {
        Game.Level("Level1");
        Gun();
        Target enemy = Enemy();
        // A second press within five frames is ignored; 0.3 s later the pistol fires again.
        Game.Press("Fire1");
        Game.Frames(5);
        Game.Press("Fire1");
        Assert.Single(enemy.got);
        Game.Seconds(0.3f);
        Game.Press("Fire1");
        Assert.Equal(2, enemy.got.Count);

        // Key 2 brings the second weapon to point 1 and parks the pistol at point 4.
        Game.Press("2");
        Assert.Equal(points[1].position, weapons[1].position);
        Assert.Equal(points[4].position, weapons[0].position);
        // Holding Fire1 for 30 frames fires four shots with this weapon, leaving 16 in its
        // magazine.
        Game.Hold(30, "Fire1");
        Assert.Equal(2 + 4, enemy.got.Count);
        Assert.Equal("16", Ammo()[1]);

        // Key 3 is pressed before hatwaffe allows it; the shot that follows still deals 1 and,
        // with the target untagged, leaves a Spark.
        enemy.tag = "Untagged";
        Game.Frames(10);
        Game.Press("3");
        Game.Press("Fire1");
        Assert.Equal(1f, enemy.Last("Applydmg"));
        Assert.NotNull(GameObject.Find("Spark(Clone)"));

        // Once hatwaffe is 3, key 3 brings the third weapon to point 6; its two presses give one
        // Applyexplo true, then the reload prompt shows.
        newshot.hatwaffe = 3;
        Game.Press("3");
        Assert.Equal(points[6].position, weapons[2].position);
        Game.Press("Fire1");
        Game.Press("Fire1");
        Assert.Single(enemy.got, g => g.Item1 == "Applyexplo" && true.Equals(g.Item2));
        Game.Shows("Press r to reload");
        // Back on the pistol, it returns to point 0 and the third weapon is parked at point 4.
        Game.Press("1");
        Assert.Equal(points[0].position, weapons[0].position);
        Assert.Equal(points[4].position, weapons[2].position);
    }

    [Fact]
    public void ReloadTakesWhatIsLeftOfTheReserveAndMinesAndGrenadesGoWhileAnyAreLeft()
    {
        Game.Level("Level1");
        Gun();
        // With one of each, the second m and f presses do nothing, leaving exactly two clones.
        newshot.minenanzahl = 1;
        newshot.granatenanzahl = 1;
        for (int i = 0; i < 2; i++)
        {
            Game.Press("m");
            Game.Press("f");
        }
        Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("Mine(Clone)").transform.position);
        Assert.Equal(16, GameObject.Find("Grenade(Clone)").GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name.EndsWith("(Clone)")));

        Enemy();
        Game.Press("Fire1");
        // Reload after one shot finishes between 0.4 s and 0.6 s: at 0.4 s the magazine still
        // reads 7, by 0.6 s it is 8 and the reserve is down from 48 to 47.
        Game.Press("r");
        Game.Seconds(0.4f);
        Assert.Equal("7", Ammo()[1]);
        Game.Seconds(0.2f);
        Assert.Equal(new[] { "8", "47" }, Ammo()[1..3]);

        // With 1 in reserve and two shots taken from 8, reloading can add only 1, giving 7 with 0
        // left.
        newshot.pleftammo = 1;
        Game.Press("Fire1");
        Game.Seconds(0.3f);
        Game.Press("Fire1");
        Game.Press("r");
        Game.Seconds(0.6f);
        Assert.Equal(new[] { "7", "0" }, Ammo()[1..3]);
    }

    /// <summary>
    /// Adds a Player-tagged object and a pick-up at z; flags lists which of the six binwaffe slots
    /// are true, e.g. PickUp(5, 5) sets only the last.
    /// </summary>
    static GameObject PickUp(float z, params int[] flags)
    {
        Game.Obj("Spieler", tag: "Player");
        return Game.Obj("Pick-up", 0, 0, z).With<newSammeln>(s => s.binwaffe = Enumerable.Range(0, 6).Select(flags.Contains).ToArray()).gameObject;
    }

    [Fact]
    public void PickUpNearThePlayerGivesEverythingItIsFlaggedFor()
    {
        Game.Level("Level1");
        GameObject item = PickUp(11, 0, 1, 2, 3, 4, 5);
        newshot.leben = 90;
        // At z 11 the pick-up is out of reach: e does nothing and no prompt is drawn; moved to z
        // 9, the prompt appears.
        Game.Press("e");
        Assert.Null(Game.Shown("Press 'e' to pick up."));
        item.transform.position = new Vector3(0, 0, 9);
        Game.Frames();
        Game.Shows("Press 'e' to pick up.");
        Game.Press("e");
        // An all-flags pick-up sets every count to the tuple shown, raises leben from 90 to 100
        // and destroys itself.
        Assert.Equal((64, 40, 3, 5, 1, 1, 100), (newshot.pleftammo, newshot.gleftammo, newshot.hatwaffe, newshot.sleftammo, newshot.granatenanzahl, newshot.minenanzahl, newshot.leben));
        Assert.False(item);
        // The last slot alone adds 20 to leben, 50 to 70.
        PickUp(5, 5);
        newshot.leben = 50;
        Game.Press("e");
        Assert.Equal(70, newshot.leben);
    }

    /// <summary>
    /// Creates a trigger collider at z carrying the shot script T.
    /// </summary>
    static GameObject Shot<T>(float z) where T : MonoBehaviour, new()
    {
        GameObject shot = Game.Obj("Shot", 0, 0, z);
        shot.With<Collider>(c => c.isTrigger = true);
        shot.With<T>();
        return shot;
    }

    [Fact]
    public void ShotsHurtTheOtherSidePassThroughTriggersAndVanishOnSolidThingsOrInTime()
    {
        Game.Level("Level1");
        Target enemy = Enemy();
        Game.Obj("Sight", 0, 0, 2).With<Collider>(c => c.isTrigger = true);
        // shot starts at 0 and flies at 10 per second past the Sight trigger at z 2 to the enemy;
        // spent starts 0.8 from the wall at -5 and is gone within 0.3 s.
        GameObject shot = Shot<Destroy>(0), spent = Shot<Destroy>(-4.2f);
        shot.GetComponent<Destroy>().blut = Game.Prefab("Blood");
        shot.With<Rigidbody>(r => { r.useGravity = false; r.velocity = new Vector3(0, 0, 10); });
        Game.Obj("Wall", 0, 0, -5).With<Collider>();
        Game.Seconds(0.3f);
        Assert.True(shot);
        Assert.False(spent);
        // By 0.5 s shot has reached the enemy: 1 damage, blood, and the shot is destroyed.
        Game.Seconds(0.2f);
        Assert.Equal(1f, enemy.Last("Applydmg"));
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Assert.False(shot);

        Target friend = Enemy("Freund");
        // Destroygeg shots hurt the Freund-tagged target instead; stray, 50 behind everything, is
        // removed only after 1.1 s.
        GameObject hostile = Shot<Destroygeg>(4.2f), stray = Shot<Destroygeg>(-50);
        Game.Frames();
        Assert.Equal(1f, friend.Last("Applydmg"));
        Assert.False(hostile);
        Game.Seconds(1.1f);
        Assert.False(stray);
    }

    [Fact]
    public void ExplosionBoomsWhenSoundIsOnAndIsGoneAfterItsTime()
    {
        Game.Level("Level1");
        AudioClip boom = new AudioClip();
        // useSound is set before each explosion is built, so only the first plays boom.
        GameObject[] explosions = new[] { true, false }.Select(sound =>
        {
            Soundmanager.useSound = sound;
            GameObject explosion = Game.Obj("Explosion");
            explosion.With<AudioSource>();
            explosion.With<Destroytime>(d => d.boom = boom);
            return explosion;
        }).ToArray();
        Assert.Equal(new[] { 1, 0 }, explosions.Select(e => e.GetComponent<AudioSource>().played.Count));
        // The explosion is removed between 0.9 s and 1.1 s.
        Game.Seconds(0.9f);
        Assert.True(explosions[0]);
        Game.Seconds(0.2f);
        Assert.False(explosions[0]);
    }
}
