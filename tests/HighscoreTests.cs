using System.Linq;
using UnityEngine;
using Xunit;

public class HighscoreTests
{
    static newLeader Spawner(int wave = 0)
    {
        newLeader leader = Game.Obj("Spawner").With<newLeader>();
        foreach (string name in new[] { "GosP", "GosG", "Heli" })
        {
            Transform prefab = Game.Prefab(name);
            prefab.gameObject.AddComponent<Target>();
            typeof(newLeader).GetField(name).SetValue(leader, prefab);
        }
        leader.hp = Game.Prefab("Pack");
        leader.sp = Game.Obj("Pack point", 5, 0, 5).transform;
        leader.wavenr = wave;
        // The first wave starts on a frame whose time comes back whole from (t - 30) + 30, as not all do.
        Game.Frames(2);
        newLeader.go = true;
        return leader;
    }

    static Target[] Spawned(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name + "(Clone)").Select(o => o.GetComponent<Target>()).ToArray();

    [Fact]
    public void WavesOfNumberedSoldiersComeEveryThirtySeconds()
    {
        Game.Level("Highscorelvl");
        Spawner();
        Game.Seconds(5);
        Assert.Equal(new object[] { 0, 1, 2, 3, 4 }, Spawned("GosP").Select(t => t.Last("getnr")));
        Assert.NotNull(Game.Shown("score : 0"));
        Game.Seconds(25);
        Assert.Equal(5, Spawned("GosP").Length);
        Game.Seconds(5);
        Assert.Equal(10, Spawned("GosP").Length);
        Assert.Empty(Spawned("Heli"));
    }

    [Fact]
    public void LaterWavesBringHelicoptersThenGosGAndAPackAtTheFifth()
    {
        Game.Level("Highscorelvl");
        Spawner(3);
        Game.Seconds(3);
        Assert.Equal(3, Spawned("GosP").Length);
        Assert.Equal(new object[] { 3, 4 }, Spawned("Heli").Select(t => t.Last("getnr")));

        Game.Level("Highscorelvl");
        Spawner(4);
        Game.Seconds(30);
        Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("Pack(Clone)").transform.position);

        Game.Level("Highscorelvl");
        Spawner(8);
        Game.Seconds(3);
        Assert.Equal(3, Spawned("GosG").Length);
        Assert.Empty(Spawned("GosP"));
    }

    [Fact]
    public void HighscoreIsKeptAndReadBackByTheNextRun()
    {
        Game.Level("Highscorelvl");
        PlayerPrefs.SetInt("maxscore", 2);
        Spawner();
        newLeader.curscore = 4;
        Game.Frames();
        Assert.NotNull(Game.Shown("highscore : 4"));
        newLeader.save = true;
        Game.Frames();

        Engine.Reset();
        Spawner();
        Game.Frames();
        Assert.NotNull(Game.Shown("score : 0"));
        Assert.NotNull(Game.Shown("highscore : 4"));
    }

    [Fact]
    public void BuilderMovesWithWasdAndStartPutsThePlayerAndStartsTheWaves()
    {
        Game.Level("Highscorelvl");
        newLeader.go = false;
        GameObject builder = Game.Obj("Builder", tag: "BM");
        builder.With<newBaumeister>(b => { b.spieler = Game.Prefab("Spieler"); b.sp = Game.Obj("Start", 3, 0, 4).transform; });
        Input.SetButton("w", true);
        Input.SetButton("a", true);
        Game.Frames(10);
        Assert.Equal(new Vector3(-1, 0, 1), builder.transform.position);
        Game.Tap("Start");
        Assert.Equal(new Vector3(3, 0, 4), GameObject.Find("Spieler(Clone)").transform.position);
        Assert.Equal(true, newLeader.go);
        Assert.False(builder);
    }

    static GameObject Crate(float x)
    {
        GameObject crate = Game.Obj("Crate", x, 0.5f, 0);
        crate.With<Collider>();
        crate.With<Renderer>();
        crate.With<Rigidbody>();
        crate.With<newKiste>();
        return crate;
    }

    [Fact]
    public void CrateIsPickedWithTheBuilderAndMovedAndLiftedStepByStep()
    {
        Game.Level("Highscorelvl");
        GameObject builder = Game.Obj("Builder", tag: "BM");
        Game.Camera().transform.position = new Vector3(0, 0.5f, -10);
        GameObject crate = Crate(0), other = Crate(5);
        Game.Click();
        Game.Frames();
        Assert.Equal(Color.red, crate.GetComponent<Renderer>().material.color);
        Input.SetButton("vorne", true);
        Input.SetButton("rechts", true);
        Game.Frames(10);
        Input.SetButton("vorne", false);
        Input.SetButton("rechts", false);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), crate.transform.position);
        Game.Press("runter");
        Assert.Equal(0.5f, crate.transform.position.y);
        Input.SetButton("hoch", true);
        Game.Frames(4);
        Assert.False(crate.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(0.7f, crate.transform.position.y, 3);
        Input.SetButton("hoch", false);
        Game.Press("runter");
        Assert.InRange(crate.transform.position.y, 0.6f, 0.66f);

        Game.Mouse(845, Screen.height / 2);
        Game.Click();
        Game.Frames(2);
        Assert.Equal(Color.white, crate.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.red, other.GetComponent<Renderer>().material.color);
        Object.Destroy(builder);
        Game.Frames(2);
        Assert.Equal(Color.white, other.GetComponent<Renderer>().material.color);
        Input.SetButton("links", true);
        Game.Frames();
        Assert.Equal(5, other.transform.position.x);
    }
}
