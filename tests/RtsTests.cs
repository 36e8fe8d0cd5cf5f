/// <summary>
/// Exercises the networked strategy camera Playercam. Cam builds the Multiplayer level with a large
/// ground collider, gives a Playercam prefab its waypoint, base and cursor assets, spawns it with
/// Network.Instantiate and runs one frame. The tests then read the base it spawns, the GUI boxes it
/// draws, the waypoint markers it drops and the replies it sends to Target objects. Target keeps
/// every message it receives in got as name and value pairs, and Last reads the latest value for a
/// name.
/// </summary>
public class RtsTests
{
    static Playercam Cam()
    {
        Game.Level("Multiplayer");
        // A sphere of radius 1000 centred 1000 below the start corner puts the ground surface at y
        // 0 there, where the base is later found.
        Game.Obj("Ground", -600, -1000, -600).With<Collider>(c => c.radius = 1000);
        GameObject prefab = GameObject.Prefab("Playercam");
        prefab.AddComponent<NetworkView>();
        prefab.AddComponent<Camera>();
        Playercam cam = prefab.AddComponent<Playercam>();
        cam.wp1prefab = Game.Prefab("wp1");
        cam.wp2prefab = Game.Prefab("wp2");
        cam.wpprefab = Game.Prefab("wp");
        cam.kiwpprefab = Game.Prefab("kiwp");
        cam.@base = Game.Prefab("Base");
        cam.@base.gameObject.AddComponent<Target>();
        cam.bild1 = new Texture2D(32, 32) { name = "Cursor" };
        // The centred mouse stays clear of the screen edges, which scroll the camera (see the
        // mouse at y 5 later).
        Game.Mouse(Screen.width / 2, Screen.height / 2);
        // The spawn corner fixes the expected positions below: base at (-600, 0, -600) and camera
        // moves measured from (-600, 50, -600).
        cam = (Playercam)Network.Instantiate(cam, new Vector3(-600, 50, -600), Quaternion.Euler(90, 0, 0), 0);
        Game.Frames();
        return cam;
    }

    /// <summary>
    /// Returns the position of the i-th untagged object named name plus (Clone), in the order
    /// FindGameObjectsWithTag yields them.
    /// </summary>
    static Vector3 At(string name, int i = 0) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name + "(Clone)").ElementAt(i).transform.position;

    [Fact]
    public void CameraStartsAtItsCornerWithItsBaseStocksAndWaypointBoxMovesAndDisconnects()
    {
        Playercam cam = Cam();
        Target home = GameObject.Find("Base(Clone)").GetComponent<Target>();
        Assert.Equal(1, Playercam.iam);
        Assert.Equal(new Vector3(-600, 0, -600), home.transform.position);
        // The base receives three values in order: the number 1, the camera and its transform.
        Assert.Equal(new object[] { 1, cam.camera, cam.transform }, home.got.Select(g => g.Item2));
        // Five boxes show the opening stocks, the same numbers as the start array of the next
        // test.
        Assert.Equal(new[] { "200", "140", "100", "140", "3" }, GUI.drawn.Where(d => d.kind == "Box").Select(d => d.text));
        Game.Shows("Cursor");

        // Dragging with Fire1 held, to the right and slightly down, and then pressing Fire2 drops
        // wp1 at the drag start and wp2 at its end, with the two wp markers on the other corners
        // of the rectangle.
        Input.SetButton("Fire1", true);
        Game.Frames();
        Game.Mouse(Screen.width - 50, Screen.height / 2 - 5);
        Game.Frames();
        Game.Shows("Your Palladium coins");
        Input.SetButton("Fire1", false);
        Game.Press("Fire2");
        Vector3 wp1 = At("wp1"), wp2 = At("wp2");
        Assert.Equal(new Vector3(-600, 3, -600), wp1);
        Assert.True(wp2.x > wp1.x && wp2.z < wp1.z);
        Assert.Equal(new Vector3(wp1.x, wp1.y, wp2.z), At("wp", 0));
        Assert.Equal(new Vector3(wp2.x, wp2.y, wp1.z), At("wp", 1));
        // kiwp sits at wp2 lowered by 2 on y.
        Assert.Equal(wp2 - new Vector3(0, 2, 0), At("kiwp"));

        // Five frames of full Horizontal input move the camera +10 on x, 2 per frame; the mouse 5
        // px from the bottom edge then moves it -10 on z; Jump puts it back at the start corner.
        Input.SetAxis("Horizontal", 1);
        Game.Frames(5);
        Assert.Equal(new Vector3(-590, 50, -600), cam.transform.position);
        Input.SetAxis("Horizontal", 0);
        Game.Mouse(Screen.width / 2, 5);
        Game.Frames(5);
        Assert.Equal(new Vector3(-590, 50, -610), cam.transform.position);
        Game.Press("Jump");
        Assert.Equal(new Vector3(-600, 50, -600), cam.transform.position);

        // Disconnect both closes the connection and unregisters from the master server, then Menue
        // loads.
        Game.Press("escape");
        Game.Tap("Disconnect");
        Game.Loaded("Menue");
        Assert.False(Network.connected);
        Assert.False(MasterServer.registered);
    }

    [Fact]
    public void StocksAddUpAndBuildingsStandAndEachIsAnsweredOnAsking()
    {
        Playercam cam = Cam();
        Target asker = Game.Obj("Asker").With<Target>();
        // Opening amounts in the order of stocks; Rohlinge starts at 0.
        int[] start = { 200, 140, 100, 140, 3, 0 };
        string[] stocks = { "Palla", "Holz", "Stein", "Eisen", "Nahrung", "Rohlinge" };
        for (int i = 0; i < stocks.Length; i++)
        {
            // Messages go in lower case but the reply comes back under the capitalised name, e.g.
            // Applyholz 5 then GetHolz gives 140 + 5 = 145.
            Game.Send(cam, "Apply" + stocks[i].ToLower(), 5);
            Game.Send(cam, "Get" + stocks[i].ToLower(), asker.transform);
            Assert.Equal(start[i] + 5, asker.Last("Get" + stocks[i]));
        }
        // Each building is reported false before its Apply message and true after it.
        foreach (string building in new[] { "Barrack", "Forge", "Stud", "Siege", "Academy" })
        {
            Game.Send(cam, "Get" + building.ToLower(), asker.transform);
            Game.Send(cam, "Apply" + building.ToLower());
            Game.Send(cam, "Get" + building.ToLower(), asker.transform);
            Assert.Equal(new object[] { false, true }, asker.got.Where(g => g.Item1 == "Get" + building).Select(g => g.Item2));
        }
    }

    [Fact]
    public void UnitsAreNumberedAsChosenUpToFortyAndADoubleClickStartsAgain()
    {
        Playercam cam = Cam();
        // 42 units: 41 to fill numbers 1 to 40 and go one past, and one more for the restart.
        Target[] units = Enumerable.Range(0, 42).Select(i => Game.Obj("Unit").With<Target>()).ToArray();
        foreach (Target unit in units.Take(41))
        {
            Game.Send(cam, "Applyguinr", unit.transform);
        }
        // The first unit first receives Onlyselect true, and its latest Onlyselect is false.
        Assert.Equal(("Onlyselect", (object)true), units[0].got[0]);
        Assert.Equal(false, units[0].Last("Onlyselect"));
        Assert.Equal(Enumerable.Range(1, 40).Cast<object>(), units.Take(40).Select(u => u.Last("Applyguinr")));
        // The 41st unit, past 40, gets NoSelect false instead of a number.
        Assert.Equal(false, units[40].Last("NoSelect"));

        // Two Fire1 presses in a row count as a double click and restart the numbering, so the
        // last unit gets Onlyselect true and then number 1.
        Game.Press("Fire1");
        Game.Press("Fire1");
        Game.Send(cam, "Applyguinr", units[41].transform);
        Assert.Equal(new object[] { true, 1 }, units[41].got.Select(g => g.Item2));
    }
}
