/// <summary>
/// Builds soldier, VIP and goal objects in code and runs their frames through Game, checking the
/// results by position, target, messages received, level loaded and saved prefs. Soldier gives each
/// soldier two waypoints, a solid collider, a 30-unit trigger collider and five loot prefabs, and
/// lets a test change fields before Awake. Someone places a Target, which records every message it
/// gets, so a test can count hits. A fixed Random seed before a death decides whether loot is
/// dropped.
/// </summary>
public class EnemyTests
{
    static readonly AudioClip boom = new AudioClip();

    static newKi Soldier(string tag, System.Action<newKi> set = null)
    {
        // The far EditorOnly object is what a friendly soldier holds as its target when only
        // friends are near, as the friendly check below asserts.
        Game.Obj("Placeholder", 0, 0, 5000, "EditorOnly");
        Transform[] wps = { Game.Obj("wp1", 0, 0.5f, 10).transform, Game.Obj("wp2", 10, 0.5f, 10).transform };
        GameObject soldier = Game.Obj("Soldier", 0, 0.5f, 0, tag);
        soldier.With<Collider>();
        // The second collider is a trigger of radius 30; every Someone placed near a soldier
        // stands within it.
        soldier.With<Collider>(c => { c.radius = 30; c.isTrigger = true; });
        soldier.With<Rigidbody>();
        soldier.With<Animation>();
        soldier.With<AudioSource>();
        return soldier.With<newKi>(k =>
        {
            k.wps = wps;
            k.curwp = wps[0];
            k.maxwps = 2;
            k.schleife = true;
            k.waffe = k.weg = k.spwaffe = Game.Obj("Rifle").transform;
            // Five out-of-scene prefabs, Loot0 to Loot4, that only Instantiate can copy into the
            // scene.
            k.drop = Enumerable.Range(0, 5).Select(i => Game.Prefab("Loot" + i)).ToArray();
            k.dieexplo = Game.Prefab("Explosion");
            k.boom = boom;
            set?.Invoke(k);
        });
    }

    static Target Someone(string tag, float x, float z, string name = "Someone")
    {
        GameObject someone = Game.Obj(name, x, 0.5f, z, tag);
        someone.With<Collider>();
        return someone.With<Target>();
    }

    [Fact]
    public void SoldierWalksItsWaypointsThenShootsAFriendThatComesNear()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner");
        Game.Seconds(2);
        Assert.True(soldier.transform.position.x > 0.5f);
        // After 5 s in all, x is back under 8, so the soldier turned at wp2 (x 10) because of
        // schleife.
        Game.Seconds(3);
        Assert.True(soldier.transform.position.x < 8);

        Target vip = Someone("Freund", 20, 10);
        // 1.9 s is 95 frames of 0.02 s.
        Game.Seconds(1.9f);
        Assert.Same(vip.transform, soldier.target);
        Assert.InRange(vip.got.Count, 1, 4);
    }

    [Fact]
    public void SoldiersHitSevenShotsInTenOfTheOtherSideThatTheyCanSee()
    {
        foreach (bool wall in new[] { false, true })
        {
            Game.Level("Level1");
            Soldier("Gegner", k => k.speed = 0);
            if (wall)
            {
                Game.Obj("Wall", 0, 0.5f, 10).With<Collider>();
            }
            Target vip = Someone("Freund", 0, 20);
            Game.Seconds(50);
            // The wall at z 10 stands between the soldier at the origin and the friend at z 20, so
            // no shot arrives.
            Assert.InRange(vip.got.Count, wall ? 0 : 60, wall ? 0 : 80);
        }

        Game.Level("Level1");
        newKi soldier = Soldier("Freund", k => { k.freundlich = true; k.speed = 0; });
        Someone("Freund", 5, 0);
        Game.Frames();
        Assert.Equal("EditorOnly", soldier.target.tag);
        Target enemy = Someone("Gegner", -5, 0);
        Game.Frames();
        Assert.Same(enemy.transform, soldier.target);
    }

    [Fact]
    public void HitSoldierFightsBackAndSpawnedOneGoesOnItsRouteAndDiesDroppingLootAndScoring()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner", k => k.speed = 0);
        // At z -60 the player is beyond the 30-unit trigger, yet the hit soldier still takes it as
        // target.
        Target player = Someone("Player", 0, -60, "Spieler");
        Game.Send(soldier, "Applydmg", 1);
        Game.Seconds(1);
        Assert.Equal(2, soldier.Leben);
        Assert.Same(player.transform, soldier.target);
        Assert.NotEmpty(soldier.audio.played);

        Game.Level("Highscorelvl");
        for (int i = 1; i <= 6; i++)
        {
            Game.Obj("Route", i, 0, 0, "sp" + i);
        }
        newLeader.curscore = 0;
        soldier = Soldier("Gegner");
        Game.Frames();
        // Start waypoint index for each nr: the pattern 0, 0, 2, 2, 4, 4 repeats every six
        // numbers.
        int[] start = { 0, 0, 2, 2, 4, 4, 0, 0, 2, 2 };
        for (int nr = 0; nr < 10; nr++)
        {
            Game.Send(soldier, "getnr", nr);
            Assert.Same(soldier.wps[start[nr]], soldier.curwp);
        }
        Game.Send(soldier, "Applydmg", 3);
        Assert.Equal("tot", soldier.tag);
        // With seed 1 this death drops Loot0; with seed 2 in the explosion test nothing drops.
        UnityEngine.Random.seed = 1;
        Game.Seconds(0.9f);
        Assert.True(soldier);
        // The body lasts more than 0.9 s and less than 1.1 s after the tag turns to tot.
        Game.Seconds(0.2f);
        Assert.False(soldier);
        Assert.NotNull(GameObject.Find("Loot0(Clone)"));
        Assert.Equal(1, newLeader.curscore);
    }

    [Fact]
    public void ExplosionKillsASoldierAtOnceAndBlowsUpAHelicopter()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner");
        Game.Send(soldier, "Applyexplo", true);
        Assert.True(soldier.collider.isTrigger);
        UnityEngine.Random.seed = 2;
        Game.Seconds(1.1f);
        Assert.False(soldier);
        Assert.Null(GameObject.Find("Loot0(Clone)"));

        newKi heli = Soldier("Gegner", k => k.binheli = true);
        Game.Send(heli, "Applyexplo", true);
        Assert.Same(boom, heli.audio.played.Single());
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    static newVipMovement Vip(float goal)
    {
        Game.Obj("Goal", 0, 0, goal, "Ziel");
        GameObject vip = Game.Obj("VIP", tag: "Freund");
        vip.With<Animation>();
        Transform[] wps = { Game.Obj("wp1", 0, 0, 5).transform, Game.Obj("wp2", 0, 0, 10).transform };
        return vip.With<newVipMovement>(v => { v.wps = wps; v.wpanzahl = 2; });
    }

    [Fact]
    public void VipWalksToTheGoalAndUnlocksTheNextLevelOrStopsAtItsLastWaypointAndFailsAtNoHealth()
    {
        Game.Level("Level2");
        PlayerPrefs.SetInt("maxlvl", 2);
        newVipMovement vip = Vip(9.5f);
        Game.Send(vip, "Applydamage");
        Game.Frames();
        Assert.Equal(new Rect(Screen.width - 145, Screen.height - 50, 90, 20), GUI.drawn.Single(d => d.kind == "Button").rect);
        Game.Seconds(1.3f);
        // At 1.3 s the VIP (goal at z 9.5) has not yet finished; 0.1 s later Win is loaded and
        // maxlvl goes from 2 to 3.
        Game.Loaded("Level2");
        Game.Seconds(0.1f);
        Game.Loaded("Win");
        Assert.Equal(3, PlayerPrefs.GetInt("maxlvl"));

        Game.Level("Level2");
        vip = Vip(50);
        Game.Seconds(3);
        // With the goal at z 50, the VIP stops between 6.5 and 7.5, not at its last waypoint at z
        // 10.
        Assert.Equal(7, vip.transform.position.z, 0);
        // Ten hits are needed before Failed; the level is still Level2 before each of them.
        for (int i = 0; i < 10; i++)
        {
            Game.Loaded("Level2");
            Game.Send(vip, "Applydamage");
            Game.Frames();
        }
        Game.Loaded("Failed");
    }

    [Fact]
    public void GoalIsReachedWhenTheFriendComesWithinThree()
    {
        Game.Level("Level3");
        GameObject friend = Game.Obj("VIP", 0, 0, 3.5f, "Freund");
        Game.Obj("Goal").With<fmodeziel>();
        Game.Frames();
        Game.Loaded("Level3");
        // At 3.5 the goal does nothing; at 2.5 it is within three and Win loads.
        friend.transform.position = new Vector3(0, 0, 2.5f);
        Game.Frames();
        Game.Loaded("Win");
        Assert.Equal("Win", newlastscore.lastlvlname);
    }
}
