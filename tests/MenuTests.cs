/// <summary>
/// Drives the menu scripts: each test loads a named level, builds an item carrying one menu
/// behaviour, moves or clicks the mouse, and checks the item's colour, which level loads next and
/// what newlastscore.lastlvlname records. The static fields of newlastscore and Soundmanager carry
/// state across level loads, so several asserts read them after Game.Loaded. Item gives each
/// behaviour a collider and a renderer, and hands back the renderer so its colour can be checked
/// straight after the behaviour is added.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Builds an Item object with a collider and a renderer, then adds T configured by set; the
    /// returned renderer is where T's colour shows up.
    /// </summary>
    static Renderer Item<T>(System.Action<T> set) where T : MonoBehaviour, new()
    {
        GameObject item = Game.Obj("Item");
        item.With<Collider>();
        Renderer renderer = item.With<Renderer>();
        item.With(set);
        return renderer;
    }

    [Fact]
    public void MainMenuItemsTurnRedUnderTheMouseAndOpenTheirLevelsOrQuit()
    {
        Game.Level("Menue");
        // With only the middle of the three txt flags set, the click below leads to Lvlselect.
        Renderer item = Item<newchangecolor>(s => s.txt = new[] { false, true, false });
        Assert.Equal(Color.black, item.material.color);
        // The item turns red only once a camera exists and a frame has run; moving the mouse to
        // (0, 0) turns it black again.
        Game.Camera();
        Game.Frames();
        Assert.Equal(Color.red, item.material.color);
        Game.Mouse(0, 0);
        Game.Frames();
        Assert.Equal(Color.black, item.material.color);
        Game.Camera();
        Game.Click();
        Game.Loaded("Lvlselect");
        Assert.Equal("Lvlselect", newlastscore.lastlvlname);

        // Flag 0 sets the first txt entry, which loads Instructions; flag 2 sets the third, which
        // stays in Menue and sets Engine.quit.
        foreach (int flag in new[] { 0, 2 })
        {
            Game.Level("Menue");
            Game.Camera();
            Item<newchangecolor>(s => s.txt = new[] { flag == 0, false, flag == 2 });
            Game.Click();
            Game.Loaded(flag == 0 ? "Instructions" : "Menue");
            Assert.Equal(flag == 2, Engine.quit);
        }
        // The quit case leaves lastlvlname as the Instructions pass wrote it.
        Assert.Equal("Instructions", newlastscore.lastlvlname);
    }

    [Fact]
    public void LevelSelectItemIsGreenRedUnderTheMouseAndLoadsItsLevel()
    {
        Game.Level("Lvlselect");
        // namee names the level this item loads; unlike the main menu items, it starts green.
        Renderer item = Item<newLvlselect>(s => s.namee = "Level2");
        Assert.Equal(Color.green, item.material.color);
        Game.Camera();
        Game.Frames();
        Assert.Equal(Color.red, item.material.color);
        Game.Click();
        Game.Loaded("Level2");
        Assert.Equal("Level2", newlastscore.lastlvlname);
    }

    [Fact]
    public void EndScreenOffersAgainAndLevelSelectShowsTheHighscoreLevelsScoresAndEscGoesBack()
    {
        Game.Level("Level2");
        // lastlvlname is set before the Score object is added and a frame runs.
        newlastscore.lastlvlname = "Level2";
        newlastscore score = Game.Obj("Score").With<newlastscore>();
        Game.Frames();
        newlastscore.lastlvlname = "Failed";
        // Two frames after the Failed load the Score object still exists, and a fail draws no
        // highscore line.
        Application.LoadLevel("Failed");
        Game.Frames(2);
        Assert.True(score);
        Assert.Null(Game.Shown("Highscore :"));
        // Again returns to Level2 although lastlvlname now reads Failed, so Score kept the name it
        // saw in its first frame.
        Game.Tap("Again");
        Game.Loaded("Level2");
        Assert.Equal("Level2", newlastscore.lastlvlname);

        // Highscorelvl is held for one frame before Win, and the win screen then shows score 7 and
        // highscore 9 after their labels.
        newlastscore.lastlvlname = "Highscorelvl";
        Game.Frames();
        newlastscore.score = 7;
        newlastscore.highscore = 9;
        newlastscore.lastlvlname = "Win";
        Game.Frames();
        Game.Shows("Your score :7");
        Game.Shows("Highscore :9");
        Game.Tap("Level select");
        Game.Loaded("Lvlselect");

        // With Level1 as the loaded level name, Esc goes back to Lvlselect.
        Application.loadedLevelName = "Level1";
        Game.Press("esc");
        Game.Loaded("Lvlselect");
        Assert.Equal("Lvlselect", newlastscore.lastlvlname);
    }

    [Fact]
    public void SoundToggleAtTheTopRightSwitchesTheSoundAndSurvivesLevelLoads()
    {
        Game.Level("Level1");
        Soundmanager sound = Game.Obj("Sound").With<Soundmanager>();
        // 20 px from the right edge and 60 px below the top, in screen coordinates counted from
        // the bottom.
        Game.Mouse(Screen.width - 20, Screen.height - 60);
        Game.Click();
        Assert.False(Soundmanager.useSound);
        // The Soundmanager object outlives the Level2 load, and a second click turns sound back
        // on.
        Application.LoadLevel("Level2");
        Game.Frames();
        Assert.True(sound);
        Game.Click();
        Assert.True(Soundmanager.useSound);
    }
}
