using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static readonly AudioClip shot1 = new AudioClip(), boom = new AudioClip();

    static newKi Soldier(string tag, float z, System.Action<newKi> set = null)
    {
        if (!GameObject.FindWithTag("EditorOnly"))
        {
            Game.Obj("Placeholder", 0, 0, 5000, "EditorOnly");
        }
        Transform[] wps = { Game.Obj("wp1", 0, 0.5f, 10).transform, Game.Obj("wp2", 10, 0.5f, 10).transform };
        Transform rifle = Game.Obj("Rifle").transform;
        GameObject soldier = Game.Obj("Soldier", 0, 0.5f, z, tag);
        soldier.With<Collider>();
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
            k.waffe = k.weg = k.spwaffe = rifle;
            k.drop = Enumerable.Range(0, 5).Select(i => Game.Prefab("Loot" + i)).ToArray();
            k.dieexplo = Game.Prefab("Explosion");
            k.shot1 = shot1;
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
        newKi soldier = Soldier("Gegner", 0);
        Game.Seconds(2);
        Assert.InRange(soldier.transform.position.z, 8, 10);
        Assert.True(soldier.transform.position.x > 0.5f);
        Assert.Equal("Walk", soldier.animation.clip);
        Game.Seconds(3);
        Assert.True(soldier.transform.position.x < 8);

        Target vip = Someone("Freund", 20, 10);
        Game.Seconds(1.9f);
        Assert.Same(vip.transform, soldier.target);
        Assert.Equal("Shoot", soldier.animation.clip);
        Assert.Equal(4, soldier.audio.played.Count);
        Assert.InRange(vip.got.Count, 1, 4);
        Assert.True(newVipMovement.attact);
    }

    [Fact]
    public void SoldierHitsSevenShotsInTenAndOnlyWhatItCanSeeWithinForty()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner", 0, k => k.speed = 0);
        Target vip = Someone("Freund", 0, 20);
        Game.Seconds(50);
        Assert.InRange(vip.got.Count, 60, 80);

        Game.Level("Level1");
        soldier = Soldier("Gegner", 0, k => k.speed = 0);
        Game.Obj("Wall", 0, 0.5f, 10).With<Collider>();
        vip = Someone("Freund", 0, 20);
        Game.Seconds(2);
        Assert.Empty(vip.got);
    }

    [Fact]
    public void FriendlySoldierTakesEnemiesForTargetsAndNotFriends()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Freund", 0, k => { k.freundlich = true; k.speed = 0; });
        Someone("Freund", 5, 0);
        Game.Frames();
        Assert.Equal("EditorOnly", soldier.target.tag);
        Target enemy = Someone("Gegner", -5, 0);
        Game.Seconds(1);
        Assert.Same(enemy.transform, soldier.target);
        Assert.NotEmpty(soldier.audio.played);
    }

    [Fact]
    public void HitSoldierFightsBackAndDiesDroppingLootAndScoring()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner", 0, k => k.speed = 0);
        Target player = Someone("Player", 0, -60, "Spieler");
        soldier.SendMessage("Applydmg", 1, SendMessageOptions.DontRequireReceiver);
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
        soldier = Soldier("Gegner", 0);
        Game.Frames();
        soldier.SendMessage("Applydmg", 3, SendMessageOptions.DontRequireReceiver);
        Assert.Equal("tot", soldier.tag);
        Assert.Equal("Die", soldier.animation.clip);
        UnityEngine.Random.seed = 1;
        Game.Seconds(0.9f);
        Assert.True(soldier);
        Game.Seconds(0.2f);
        Assert.False(soldier);
        Assert.NotNull(GameObject.Find("Loot0(Clone)"));
        Assert.Equal(1, newLeader.curscore);
    }

    [Fact]
    public void ExplosionKillsASoldierAtOnceAndBlowsUpAHelicopter()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner", 0);
        soldier.SendMessage("Applyexplo", true, SendMessageOptions.DontRequireReceiver);
        Assert.Equal("Die", soldier.animation.clip);
        Assert.True(soldier.collider.isTrigger);
        Assert.False(soldier.rigidbody.useGravity);
        UnityEngine.Random.seed = 2;
        Game.Seconds(1.1f);
        Assert.False(soldier);
        Assert.Null(GameObject.Find("Loot0(Clone)"));

        newKi heli = Soldier("Gegner", 0, k => k.binheli = true);
        heli.SendMessage("Applyexplo", true, SendMessageOptions.DontRequireReceiver);
        Assert.Same(boom, heli.audio.played.Single());
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Game.Seconds(1.1f);
        Assert.False(heli);
    }

    [Fact]
    public void SpawnedNumberPutsASoldierOnItsRoute()
    {
        Game.Level("Level1");
        newKi soldier = Soldier("Gegner", 0);
        soldier.wps = Enumerable.Range(0, 6).Select(i => Game.Obj("wp" + i).transform).ToArray();
        int[] start = { 0, 0, 2, 2, 4, 4, 0, 0, 2, 2 };
        for (int nr = 0; nr < 10; nr++)
        {
            soldier.SendMessage("getnr", nr, SendMessageOptions.DontRequireReceiver);
            Assert.Same(soldier.wps[start[nr]], soldier.curwp);
        }
    }

    static newVipMovement Vip()
    {
        GameObject vip = Game.Obj("VIP", tag: "Freund");
        vip.With<Animation>();
        Transform[] wps = { Game.Obj("wp1", 0, 0, 5).transform, Game.Obj("wp2", 0, 0, 10).transform };
        return vip.With<newVipMovement>(v => { v.wps = wps; v.wpanzahl = 2; });
    }

    [Fact]
    public void VipWalksToTheGoalAndUnlocksTheNextLevel()
    {
        Game.Level("Level2");
        PlayerPrefs.SetInt("maxlvl", 2);
        Game.Obj("Goal", 0, 0, 9.5f, "Ziel");
        newVipMovement vip = Vip();
        vip.SendMessage("Applydamage", null, SendMessageOptions.DontRequireReceiver);
        Game.Frames();
        Assert.Equal(90, GUI.drawn.Single(d => d.kind == "Button").rect.width);
        Assert.Equal(Screen.width - 145, GUI.drawn.Single(d => d.kind == "Button").rect.x);
        Game.Seconds(1.3f);
        Assert.Equal("Level2", Application.loadedLevelName);
        Game.Seconds(0.1f);
        Assert.Equal("Win", Application.loadedLevelName);
        Assert.Equal(3, PlayerPrefs.GetInt("maxlvl"));
    }

    [Fact]
    public void VipStopsAtItsLastWaypointAndFailsAtNoHealth()
    {
        Game.Level("Level2");
        Game.Obj("Goal", 0, 0, 50, "Ziel");
        newVipMovement vip = Vip();
        Game.Seconds(3);
        Assert.Equal(7, vip.transform.position.z, 0);
        for (int i = 0; i < 9; i++)
        {
            vip.SendMessage("Applydamage", null, SendMessageOptions.DontRequireReceiver);
        }
        Game.Frames();
        Assert.Equal("Level2", Application.loadedLevelName);
        vip.SendMessage("Applydamage", null, SendMessageOptions.DontRequireReceiver);
        Game.Frames();
        Assert.Equal("Failed", Application.loadedLevelName);
    }

    [Fact]
    public void GoalIsReachedWhenTheFriendComesWithinThree()
    {
        Game.Level("Level3");
        GameObject friend = Game.Obj("VIP", 0, 0, 3.5f, "Freund");
        Game.Obj("Goal").With<fmodeziel>();
        Game.Frames();
        Assert.Equal("Level3", Application.loadedLevelName);
        friend.transform.position = new Vector3(0, 0, 2.5f);
        Game.Frames();
        Assert.Equal("Win", Application.loadedLevelName);
        Assert.Equal("Win", newlastscore.lastlvlname);
    }
}
