using System.Linq;
using UnityEngine;
using Xunit;

public class ShooterTests
{
    static readonly AudioClip walk1 = new AudioClip(), walk2 = new AudioClip(), pain = new AudioClip(), shot1 = new AudioClip();

    static GameObject Player(out AudioSource audio)
    {
        GameObject player = Game.Obj("Spieler");
        player.With<CharacterController>();
        audio = player.With<AudioSource>();
        player.With<newMove>(m => { m.walk1 = walk1; m.walk2 = walk2; m.pain = pain; });
        return player;
    }

    [Fact]
    public void PlayerWalksJumpsStepsAndTakesDamageUntilFailed()
    {
        Game.Level("Level1");
        GameObject player = Player(out AudioSource audio);
        Input.SetAxis("Vertical", 1);
        Game.Seconds(1.1f);
        Assert.InRange(player.transform.position.z, 5.5f, 6.6f);
        Assert.Equal(new[] { walk1, walk2 }, audio.played);
        Input.SetAxis("Vertical", 0);
        Game.Press("Jump");
        Game.Frames(5);
        Assert.True(player.transform.position.y > 0.3f);
        Game.Seconds(1);
        Assert.Equal(0, player.transform.position.y);

        player.SendMessage("Applydamage", null, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(97, newshot.leben);
        Assert.Same(pain, audio.played.Last());
        newshot.leben = 2;
        player.SendMessage("Applydamage", null, SendMessageOptions.DontRequireReceiver);
        Game.Frames();
        Assert.Equal("Failed", Application.loadedLevelName);
        Assert.Equal("Failed", newlastscore.lastlvlname);
    }

    [Fact]
    public void DyingInTheHighscoreLevelKeepsANewHighscoreBeforeFailed()
    {
        Game.Level("Highscorelvl");
        PlayerPrefs.SetInt("maxscore", 3);
        Game.Obj("Spawner").With<newLeader>();
        Player(out _);
        newLeader.curscore = 5;
        newshot.leben = 0;
        Game.Frames();
        Assert.Equal("Highscorelvl", Application.loadedLevelName);
        Game.Frames();
        Assert.Equal(5, PlayerPrefs.GetInt("maxscore"));
        Assert.Equal("Failed", Application.loadedLevelName);

        Game.Level("Highscorelvl");
        PlayerPrefs.SetInt("maxscore", 9);
        Game.Obj("Spawner").With<newLeader>();
        Player(out _);
        newLeader.curscore = 5;
        newshot.leben = 0;
        Game.Frames();
        Assert.Equal("Failed", Application.loadedLevelName);
        Assert.Equal(9, PlayerPrefs.GetInt("maxscore"));
    }

    static newshot Gun(out Transform[] weapons, out Transform[] points)
    {
        Game.Camera();
        GameObject player = GameObject.Find("Camera");
        player.With<AudioSource>();
        Transform[] w = weapons = Enumerable.Range(0, 3).Select(i => Game.Obj("Weapon")).Select(o => { o.With<Animation>(); return o.transform; }).ToArray();
        Transform[] p = points = Enumerable.Range(0, 7).Select(i => Game.Obj("Point", i, 0, -20).transform).ToArray();
        Game.Seconds(0.32f);
        return player.With<newshot>(s =>
        {
            s.Waffe = w;
            s.sps = p;
            s.explo = Game.Prefab("Flash");
            s.blut = Game.Prefab("Blood");
            s.spark = Game.Prefab("Spark");
            s.mine = Game.Prefab("Mine");
            s.Granate = Game.Prefab("Grenade");
            s.Granate.gameObject.AddComponent<Rigidbody>();
            s.shot1 = shot1;
        });
    }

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
        newshot gun = Gun(out Transform[] weapons, out Transform[] points);
        Target enemy = Enemy();
        Assert.Equal(points[0].position, weapons[0].position);
        Assert.Equal(points[4].position, weapons[1].position);
        Game.Press("Fire1");
        Assert.Equal(1f, enemy.Last("Applydmg"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Blood(Clone)" && o.transform.position.z == 4.5f);
        Assert.True(weapons[0].GetComponent<Animation>().isPlaying);
        Assert.Same(shot1, gun.GetComponent<AudioSource>().played.Single());
        Assert.NotNull(Game.Shown("7"));
        Assert.NotNull(Game.Shown("48"));
        Assert.Equal(200, GUI.drawn.Single(d => d.kind == "Button").rect.width);
    }

    [Fact]
    public void PistolFiresAtMostEveryThirdOfASecondAndTheGunWhileHeld()
    {
        Game.Level("Level1");
        Gun(out Transform[] weapons, out Transform[] points);
        Target enemy = Enemy();
        Game.Press("Fire1");
        Game.Frames(5);
        Game.Press("Fire1");
        Assert.Single(enemy.got);
        Game.Seconds(0.3f);
        Game.Press("Fire1");
        Assert.Equal(2, enemy.got.Count);

        Game.Press("2");
        Assert.Equal(points[1].position, weapons[1].position);
        Assert.Equal(points[4].position, weapons[0].position);
        Input.SetButton("Fire1", true);
        Game.Seconds(0.6f);
        Input.SetButton("Fire1", false);
        Assert.Equal(2 + 4, enemy.got.Count);
        Assert.NotNull(Game.Shown("16"));
    }

    [Fact]
    public void SniperNeedsItsPickUpAndExplodesWhatItHitsUntaggedThingsSpark()
    {
        Game.Level("Level1");
        Gun(out Transform[] weapons, out Transform[] points);
        Target wall = Enemy("Untagged");
        Game.Press("3");
        Game.Press("Fire1");
        Assert.Equal(1f, wall.Last("Applydmg"));
        Assert.NotNull(GameObject.Find("Spark(Clone)"));

        newshot.hatwaffe = 3;
        Game.Seconds(0.3f);
        Game.Press("3");
        Assert.Equal(points[6].position, weapons[2].position);
        Game.Press("Fire1");
        Assert.Equal(true, wall.Last("Applyexplo"));
        Game.Press("Fire1");
        Assert.Equal(2, wall.got.Count);
        Assert.NotNull(Game.Shown("Press r to reload"));
    }

    [Fact]
    public void ReloadTakesHalfASecondAndWhatIsLeftOfTheReserve()
    {
        Game.Level("Level1");
        Gun(out _, out _);
        Enemy();
        Game.Press("Fire1");
        Game.Press("r");
        Game.Seconds(0.4f);
        Assert.NotNull(Game.Shown("7"));
        Game.Seconds(0.2f);
        Assert.NotNull(Game.Shown("8"));
        Assert.NotNull(Game.Shown("47"));

        newshot.pleftammo = 0;
        for (int i = 0; i < 8; i++)
        {
            Game.Press("Fire1");
            Game.Seconds(0.3f);
        }
        Assert.NotNull(Game.Shown("Press r to reload"));
        newshot.pleftammo = 3;
        Game.Press("r");
        Game.Seconds(0.6f);
        Assert.NotNull(Game.Shown("3"));
        Assert.NotNull(Game.Shown("0"));
        Assert.Null(Game.Shown("Press r to reload"));
    }

    [Fact]
    public void MinesAndGrenadesGoWhileAnyAreLeft()
    {
        Game.Level("Level1");
        Gun(out _, out _);
        Game.Press("m");
        Game.Press("f");
        Assert.Null(GameObject.Find("Mine(Clone)"));
        Assert.Null(GameObject.Find("Grenade(Clone)"));
        newshot.minenanzahl = 1;
        newshot.granatenanzahl = 1;
        Game.Press("m");
        Game.Press("f");
        Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("Mine(Clone)").transform.position);
        Assert.Equal(16, GameObject.Find("Grenade(Clone)").GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(0, newshot.minenanzahl + newshot.granatenanzahl);
    }

    static GameObject PickUp(float z, params int[] flags)
    {
        Game.Obj("Spieler", tag: "Player");
        return Game.Obj("Pick-up", 0, 0, z).With<newSammeln>(s => s.binwaffe = Enumerable.Range(0, 6).Select(flags.Contains).ToArray()).gameObject;
    }

    [Fact]
    public void PickUpNearThePlayerGivesEverythingItIsFlaggedFor()
    {
        Game.Level("Level1");
        GameObject item = PickUp(9, 0, 1, 2, 3, 4, 5);
        newshot.leben = 90;
        Game.Frames();
        Assert.NotNull(Game.Shown("Press 'e' to pick up."));
        Game.Press("e");
        Game.Frames();
        Assert.Equal((64, 40, 3, 5, 1, 1, 100), (newshot.pleftammo, newshot.gleftammo, newshot.hatwaffe, newshot.sleftammo, newshot.granatenanzahl, newshot.minenanzahl, newshot.leben));
        Assert.False(item);
        Assert.Null(Game.Shown("Press 'e' to pick up."));
    }

    [Fact]
    public void PickUpOutOfReachStaysAndHealthBelowEightyGainsTwenty()
    {
        Game.Level("Level1");
        GameObject far = PickUp(11, 5);
        newshot.leben = 50;
        Game.Press("e");
        Assert.Null(Game.Shown("Press 'e' to pick up."));
        Assert.True(far);
        far.transform.position = new Vector3(0, 0, 5);
        Game.Press("e");
        Assert.Equal(70, newshot.leben);
    }

    [Fact]
    public void FriendlyShotHurtsAnEnemyLeavesBloodAndPassesThroughTriggers()
    {
        Game.Level("Level1");
        Target enemy = Enemy();
        Game.Obj("Sight", 0, 0, 2).With<Collider>(c => c.isTrigger = true);
        GameObject shot = Game.Obj("Shot");
        shot.With<Collider>(c => c.isTrigger = true);
        shot.With<Destroy>(d => d.blut = Game.Prefab("Blood"));
        shot.With<Rigidbody>(r => { r.useGravity = false; r.velocity = new Vector3(0, 0, 10); });
        Game.Seconds(0.3f);
        Assert.True(shot);
        Assert.Empty(enemy.got);
        Game.Seconds(0.2f);
        Assert.Equal(1f, enemy.Last("Applydmg"));
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Assert.False(shot);
    }

    [Fact]
    public void ShotsVanishOnSolidUntaggedThingsAndAfterTheirTimeAndHostileOnesHurtFriends()
    {
        Game.Level("Level1");
        Target wall = Enemy("Untagged");
        GameObject shot = Game.Obj("Shot", 0, 0, 4.2f);
        shot.With<Collider>(c => c.isTrigger = true);
        shot.With<Destroy>();
        Game.Frames();
        Assert.False(shot);
        Assert.Empty(wall.got);

        Target friend = Enemy("Freund");
        GameObject hostile = Game.Obj("Shot", 0, 0, 4.2f);
        hostile.With<Collider>(c => c.isTrigger = true);
        hostile.With<Destroygeg>();
        Game.Frames();
        Assert.Equal(1f, friend.Last("Applydmg"));
        Assert.False(hostile);

        GameObject stray = Game.Obj("Shot", 0, 0, -50);
        stray.With<Destroygeg>(d => d.zeit = 0.5f);
        Game.Seconds(0.4f);
        Assert.True(stray);
        Game.Seconds(0.2f);
        Assert.False(stray);
    }

    [Fact]
    public void ExplosionBoomsWhenSoundIsOnAndIsGoneAfterItsTime()
    {
        Game.Level("Level1");
        AudioClip boom = new AudioClip();
        GameObject explosion = Game.Obj("Explosion");
        AudioSource audio = explosion.With<AudioSource>();
        explosion.With<Destroytime>(d => { d.boom = boom; d.zeit = 0.5f; });
        Assert.Same(boom, audio.played.Single());
        Game.Seconds(0.6f);
        Assert.False(explosion);

        Soundmanager.useSound = false;
        GameObject quiet = Game.Obj("Explosion");
        AudioSource silent = quiet.With<AudioSource>();
        quiet.With<Destroytime>();
        Assert.Empty(silent.played);
    }
}
