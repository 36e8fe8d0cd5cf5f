using UnityEngine;
using Xunit;

public class MenuTests
{
    static Renderer Item<T>(System.Action<T> set) where T : MonoBehaviour, new()
    {
        GameObject item = Game.Obj("Item");
        item.With<Collider>();
        Renderer renderer = item.With<Renderer>();
        item.With(set);
        return renderer;
    }

    [Fact]
    public void MainMenuItemTurnsRedUnderTheMouseAndOpensTheLevelSelect()
    {
        Game.Level("Menue");
        Game.Camera();
        Game.Mouse(0, 0);
        Renderer item = Item<newchangecolor>(s => s.txt = new[] { false, true, false });
        Game.Frames();
        Assert.Equal(Color.black, item.material.color);
        Game.Mouse(Screen.width / 2, Screen.height / 2);
        Game.Frames();
        Assert.Equal(Color.red, item.material.color);
        Game.Click();
        Assert.Equal("Lvlselect", Application.loadedLevelName);
        Assert.Equal("Lvlselect", newlastscore.lastlvlname);
    }

    [Fact]
    public void MainMenuItemsForInstructionsAndQuitAndLeavingTheMouse()
    {
        Game.Level("Menue");
        Game.Camera();
        Renderer item = Item<newchangecolor>(s => s.txt = new[] { true, false, false });
        Game.Frames();
        Game.Mouse(0, 0);
        Game.Frames();
        Assert.Equal(Color.black, item.material.color);
        Game.Camera();
        Game.Click();
        Assert.Equal("Instructions", Application.loadedLevelName);
        Assert.Equal("Instructions", newlastscore.lastlvlname);

        Game.Level("Menue");
        Game.Camera();
        Item<newchangecolor>(s => s.txt = new[] { false, false, true });
        Game.Click();
        Assert.True(Engine.quit);
        Assert.Equal("Menue", Application.loadedLevelName);
    }

    [Fact]
    public void LevelSelectItemIsGreenRedUnderTheMouseAndLoadsItsLevel()
    {
        Game.Level("Lvlselect");
        Game.Camera();
        Game.Mouse(0, 0);
        Renderer item = Item<newLvlselect>(s => s.namee = "Level2");
        Game.Frames();
        Assert.Equal(Color.green, item.material.color);
        Game.Mouse(Screen.width / 2, Screen.height / 2);
        Game.Frames();
        Assert.Equal(Color.red, item.material.color);
        Game.Mouse(0, 0);
        Game.Frames();
        Assert.Equal(Color.green, item.material.color);
        Game.Camera();
        Game.Click();
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.Equal("Level2", newlastscore.lastlvlname);
    }

    [Fact]
    public void EndScreenOffersAgainForTheLastLevelPlayed()
    {
        Game.Level("Level2");
        newlastscore.lastlvlname = "Level2";
        newlastscore score = Game.Obj("Score").With<newlastscore>();
        Game.Frames();
        newlastscore.lastlvlname = "Failed";
        Application.LoadLevel("Failed");
        Game.Frames(2);
        Assert.True(score);
        Assert.NotNull(Game.Shown("Level select"));
        Assert.Null(Game.Shown("Highscore :"));
        Game.Tap("Again");
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.Equal("Level2", newlastscore.lastlvlname);
    }

    [Fact]
    public void EndScreenShowsTheHighscoreLevelsScoresAndEscOrLevelSelectGoBack()
    {
        Game.Level("Highscorelvl");
        newlastscore.lastlvlname = "Highscorelvl";
        Game.Obj("Score").With<newlastscore>();
        Game.Frames();
        newlastscore.score = 7;
        newlastscore.highscore = 9;
        newlastscore.lastlvlname = "Win";
        Game.Frames();
        Assert.NotNull(Game.Shown("Your score :7"));
        Assert.NotNull(Game.Shown("Highscore :9"));
        Game.Tap("Level select");
        Assert.Equal("Lvlselect", Application.loadedLevelName);

        Application.loadedLevelName = "Level1";
        Game.Press("esc");
        Assert.Equal("Lvlselect", Application.loadedLevelName);
        Assert.Equal("Lvlselect", newlastscore.lastlvlname);
    }

    [Fact]
    public void SoundToggleAtTheTopRightSilencesTheScripts()
    {
        Game.Level("Level1");
        Soundmanager sound = Game.Obj("Sound").With<Soundmanager>();
        Game.Frames();
        Game.Mouse(Screen.width - 20, Screen.height - 60);
        Game.Click();
        Assert.False(Soundmanager.useSound);
        Application.LoadLevel("Level2");
        Game.Frames();
        Assert.True(sound);

        GameObject player = Game.Obj("Spieler");
        player.With<CharacterController>();
        AudioSource audio = player.With<AudioSource>();
        player.With<newMove>().Applydamage();
        Assert.Empty(audio.played);
        Game.Click();
        Assert.True(Soundmanager.useSound);
    }
}
