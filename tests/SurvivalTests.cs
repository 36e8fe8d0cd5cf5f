/// <summary>
/// Tests the survival Player script. Survivor adds the TL and TLL tagged lamp objects and a body
/// with controller and audio, and gives Player spawn transforms for the lamp and its light, an
/// inventory picture and two step clips. Needs, stamina, health and battery are read back as GUI
/// bars, by label through Game.Shown or by colour through Bar. Values saved through PlayerPrefs and
/// the static Player flags outlive Engine.Reset, which the menu test uses to check that a save is
/// restored.
/// </summary>
public class SurvivalTests
{
    static readonly AudioClip walk1 = new AudioClip(), walk2 = new AudioClip();

    static Player Survivor()
    {
        Game.Obj("Lamp", tag: "TL");
        Game.Obj("Light", tag: "TLL");
        GameObject body = Game.Obj("Player");
        CharacterController controller = body.With<CharacterController>();
        body.With<AudioSource>();
        return body.With<Player>(p =>
        {
            p.controller = controller;
            p.TLsp = Game.Obj("TLsp", 1, 2, 3).transform;
            p.TLLsp = Game.Obj("TLLsp", 4, 5, 6).transform;
            p.TLpicture = new Texture2D(1, 1) { name = "Lamp" };
            p.walk1 = walk1;
            p.walk2 = walk2;
        });
    }

    /// <summary>
    /// Height of the latest rectangle drawn in the given colour.
    /// </summary>
    static float Bar(Color color) => GUI.drawn.Last(d => d.color.Equals(color)).rect.height;

    [Fact]
    public void NeedsRiseOnTheirClocksCostHealthWhenFullAndRunningDrainsStamina()
    {
        Game.Level("Survival");
        Player player = Survivor();
        Game.Send(player, "ApplyHunger", 20);
        Game.Seconds(1);
        // After twelve frames of running the stamina bar is 198 wide; ten frames of rest bring it
        // to 198.6, 0.06 per frame.
        Input.SetAxis("run", 1);
        Game.Frames(12);
        Assert.Equal(198, Game.Shown("Stamina").rect.width, 3);
        Input.SetAxis("run", 0);
        Game.Frames(10);
        Assert.Equal(198.6f, Game.Shown("Stamina").rect.width, 3);
        Game.Seconds(3.5f);
        Assert.Equal(100, Bar(Color.blue));
        Assert.Equal(140, Bar(Color.magenta));
        // Blue drops by 0.32 in the next 0.2 s, magenta by the same only 2 s later, so each bar
        // changes on its own clock.
        Game.Seconds(0.2f);
        Assert.Equal(99.68f, Bar(Color.blue), 2);
        Game.Seconds(2);
        Assert.Equal(139.68f, Bar(Color.magenta), 2);

        Game.Send(player, "ApplyDurst", -50);
        Game.Send(player, "ApplyHunger", -70);
        // After 7 s the blue bar reads 0 and the health bar is down to 160 wide.
        Game.Seconds(7);
        Assert.Equal(0, Bar(Color.blue));
        Assert.Equal(160, Game.Shown("Health").rect.width);
    }

    [Fact]
    public void PlayerTurnsWalksSprintsJumpsAndSteps()
    {
        Game.Level("Survival");
        Player player = Survivor();
        // One second lets the player settle on the ground at y 0.
        Game.Seconds(1);
        Assert.Equal(0, player.transform.position.y);
        Input.SetAxis("Vertical", 1);
        Game.Seconds(1);
        // Walking covers about 8 in a second; running adds about 12 more, reaching 19.5 to 20.5.
        Assert.Equal(8, player.transform.position.z, 1);
        Assert.Equal(new[] { walk1, walk2 }, player.audio.played);
        Input.SetAxis("run", 1);
        Game.Seconds(1);
        Assert.InRange(player.transform.position.z, 19.5f, 20.5f);
        Input.SetAxis("run", 0);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        // Thirty frames of Horizontal input turn the player to face +x exactly.
        Game.Frames(30);
        Assert.Equal(Vector3.right, player.transform.TransformDirection(Vector3.forward));
        Game.Press("Jump");
        Game.Frames(5);
        Assert.True(player.transform.position.y > 0.5f);
    }

    [Fact]
    public void FlashlightFromTheInventoryLightsUntilItsBatteryIsEmpty()
    {
        Game.Level("Survival");
        Player player = Survivor();
        Transform lamp = GameObject.FindWithTag("TL").transform, light = GameObject.FindWithTag("TLL").transform;
        // TL set to 1 plus ApplyTL put the lamp in the inventory; tapping it moves lamp and light
        // to the TLsp and TLLsp points.
        PlayerPrefs.SetInt("TL", 1);
        Game.Send(player, "ApplyTL");
        Game.Press("esc");
        Game.Tap("Inventary");
        Game.Tap("Lamp");
        Assert.Equal(new Vector3(1, 2, 3), lamp.position);
        Assert.Equal(new Vector3(4, 5, 6), light.position);
        Game.Seconds(1);
        // One second drains the Battary bar to 199.5 to 199.9; a second tap hides the lamp at y
        // -500, and left on for 1200 s the battery runs out and both end at y -500.
        Assert.InRange(Game.Shown("Battary").rect.width, 199.5f, 199.9f);
        Game.Tap("Lamp");
        Assert.Equal(-500, lamp.position.y);
        Game.Tap("Lamp");
        Game.Seconds(1200);
        Assert.Equal(new Vector3(0, -500, 0), light.position);
        Assert.Equal(-500, lamp.position.y);
    }

    [Fact]
    public void MenuShowsTheInventorySavesForTheNextLoadSetsSoundAndLeaves()
    {
        Game.Level("Survival");
        Player player = Survivor();
        Game.Seconds(1);
        player.transform.position = new Vector3(7, 0, 9);
        Game.Press("esc");
        Game.Tap("Inventary");
        // The inventory draws ten boxes.
        Assert.Equal(10, GUI.drawn.Count(d => d.kind == "Box"));
        Game.Tap("Destroy item");
        Assert.True(Player.destroy);
        Game.Tap("Options");
        Game.Tap("Use Sound.");
        Assert.True(player.audio.mute);
        Game.Tap("Save");

        // After Engine.Reset, PlayerPrefs still hold the save, so the new Survivor starts at the
        // saved position 5 higher on y, with sound off.
        Engine.Reset();
        player = Survivor();
        Assert.Equal(new Vector3(7, 5, 9), player.transform.position);
        Assert.False(Player.useSound);
        Time.deltaTime = 0.04f; // a slow frame: two physics steps
        Game.Press("esc");
        Game.Tap("Options");
        // Resetting memory sets the saved posx back to 0.
        Game.Tap("Reset memory was");
        Assert.Equal(0, PlayerPrefs.GetFloat("posx"));
        Game.Tap("Main Menue");
        Game.Loaded("Menue");
    }
}
