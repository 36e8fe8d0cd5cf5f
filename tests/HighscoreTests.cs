/// <summary>
/// Tests the wave spawner, the builder and the crates in Highscorelvl. Spawner sets the spawner's
/// prefab fields by reflection and gives each prefab a Target, so every clone keeps the getnr it
/// was sent; Spawned reads those numbers back. Scores go through newLeader's static fields, and
/// Engine.Reset without Level keeps PlayerPrefs for a second run. The crate checks aim the mouse
/// ray from Game.Camera at one crate or the other.
/// </summary>
public class HighscoreTests
{
    static void Spawner(int wave = 0)
    {
        newLeader leader = Game.Obj("Spawner").With<newLeader>();
        foreach (string name in new[] { "GosP", "GosG", "Heli" })
        {
            Transform prefab = Game.Prefab(name);
            prefab.gameObject.AddComponent<Target>();
            // Reflection by name: each name must match a public field of newLeader.
            typeof(newLeader).GetField(name).SetValue(leader, prefab);
        }
        leader.hp = Game.Prefab("Pack");
        leader.sp = Game.Obj("Pack point", 5, 0, 5).transform;
        leader.wavenr = wave;
        newLeader.go = true;
    }

    /// <summary>
    /// Clones keep the prefab's default tag, Untagged, and are picked by the "(Clone)" suffix.
    /// </summary>
    static object[] Spawned(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name + "(Clone)").Select(o => o.GetComponent<Target>().Last("getnr")).ToArray();

    [Fact]
    public void WavesOfNumberedSoldiersComeEveryThirtySecondsAndTheHighscoreIsKeptForTheNextRun()
    {
        Game.Level("Highscorelvl");
        PlayerPrefs.SetInt("maxscore", 2);
        Spawner();
        Game.Seconds(5);
        Assert.Equal(new object[] { 0, 1, 2, 3, 4 }, Spawned("GosP"));
        Game.Shows("score : 0");
        Game.Shows("highscore : 2");
        // No GosP is added between 5 s and 30 s; by 35 s the second wave makes ten.
        Game.Seconds(25);
        Assert.Equal(5, Spawned("GosP").Length);
        Game.Seconds(5);
        Assert.Equal(10, Spawned("GosP").Length);

        newLeader.curscore = 4;
        newLeader.save = true;
        Game.Frames();
        // PlayerPrefs survive Engine.Reset, so the saved score 4 becomes the highscore.
        Engine.Reset();
        Spawner();
        Game.Frames();
        Game.Shows("score : 0");
        Game.Shows("highscore : 4");
    }

    [Fact]
    public void LaterWavesBringHelicoptersThenGosGAndAPackAtTheFifth()
    {
        Game.Level("Highscorelvl");
        Spawner(3);
        Game.Seconds(3);
        Assert.Equal(3, Spawned("GosP").Length);
        // Wave 3 brings three GosP and two Helis numbered 3 and 4.
        Assert.Equal(new object[] { 3, 4 }, Spawned("Heli"));

        Game.Level("Highscorelvl");
        Spawner(8);
        Game.Seconds(3);
        Assert.Equal(new object[] { 0, 1, 2 }, Spawned("GosG"));

        Game.Level("Highscorelvl");
        Spawner(4);
        Game.Seconds(30);
        Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("Pack(Clone)").transform.position);
    }

    [Fact]
    public void BuilderMovesWithWasdAndStartPutsThePlayerAndStartsTheWaves()
    {
        Game.Level("Highscorelvl");
        newLeader.go = false;
        GameObject builder = Game.Obj("Builder", tag: "BM");
        builder.With<newBaumeister>(b => { b.spieler = Game.Prefab("Spieler"); b.sp = Game.Obj("Start", 3, 0, 4).transform; });
        Game.Hold(10, "w", "a");
        // Ten frames of w and a move the builder one unit along each axis.
        Assert.Equal(new Vector3(-1, 0, 1), builder.transform.position);
        Game.Tap("Start");
        Assert.Equal(new Vector3(3, 0, 4), GameObject.Find("Spieler(Clone)").transform.position);
        Assert.Equal(true, newLeader.go);
        Assert.False(builder);
    }

    static Renderer Crate(float x)
    {
        GameObject crate = Game.Obj("Crate", x, 0.5f, 0);
        crate.With<Collider>();
        crate.With<Rigidbody>();
        crate.With<newKiste>();
        return crate.With<Renderer>();
    }

    [Fact]
    public void CrateIsPickedWithTheBuilderAndMovedAndLiftedStepByStep()
    {
        Game.Level("Highscorelvl");
        GameObject builder = Game.Obj("Builder", tag: "BM");
        // At y 0.5 the centre ray meets the first crate at (0, 0.5, 0).
        Game.Camera().transform.position = new Vector3(0, 0.5f, -10);
        Renderer crate = Crate(0), other = Crate(5);
        Game.Click();
        Game.Frames();
        Assert.Equal(Color.red, crate.material.color);
        Game.Hold(10, "vorne", "rechts");
        // Ten frames move the crate 0.5 along x and z, 0.05 a frame.
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), crate.transform.position);
        Game.Press("runter");
        Assert.Equal(0.5f, crate.transform.position.y);
        Game.Hold(4, "hoch");
        Assert.Equal(0.7f, crate.transform.position.y, 3);
        Game.Press("runter");
        Assert.InRange(crate.transform.position.y, 0.6f, 0.66f);

        // The mouse moves right so the ray meets the other crate at x 5.
        Game.Mouse(845, Screen.height / 2);
        Game.Click();
        Game.Frames(2);
        Assert.Equal(Color.white, crate.material.color);
        Assert.Equal(Color.red, other.material.color);
        Object.Destroy(builder);
        Game.Frames();
        // Once the builder is gone, links neither selects nor moves the other crate.
        Game.Press("links");
        Assert.Equal(Color.white, other.material.color);
        Assert.Equal(5, other.transform.position.x);
    }
}
