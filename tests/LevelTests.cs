/*
 * Tests for GameManager during play: level and car selection at start, the per-frame timer and
 * level failure, the steering, siren and pause controls, scene changes, and the star rating saved
 * to PlayerPrefs. Every test starts the menu and then a level with a chosen time limit. Frames are
 * run by sending Update directly, with Time.unscaledDeltaTime as the frame length. Results are
 * checked through object states and printed lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class LevelTests : SceneTest
{
    // Level 2 with the second car, as the level-select screen leaves them.
    GameManager Play(float seconds)
    {
        Program.StartMenu();
        Printed();
        // The arguments are level 2, car index 1 and the time limit in seconds.
        return Program.StartLevel(2, 1, seconds);
    }

    [Fact]
    public void LevelStartsWithTheChosenLevelAndCar()
    {
        GameManager game = Play(60);
        // Level 2 is found at index 1 of Levels. Car index 1 is Cars[1], which is placed at
        // spawnpoints[1], followed by the camera and starts with its siren muted.
        Assert.Equal(new[] { false, true, false }, game.Levels.Select(level => level.activeSelf));
        Assert.Equal(new[] { false, true }, game.Cars.Select(each => each.activeSelf));
        Transform car = game.Cars[1].transform;
        Assert.True(car.position == game.spawnpoints[1].transform.position);
        Assert.Same(car, GameObject.Find("Camera").GetComponent<SmoothFollow>().target);
        Assert.True(car.GetComponent<AudioSource>().mute);
        Assert.Equal(60f, game.time);
        string[] printed = Printed();
        Assert.Contains("[Audio] MusicManager plays LevelSong", printed);
        Assert.Contains("[AdMob] hides banner ADMOB_BANNER_ID", printed);
    }

    [Fact]
    public void EachFrameLowersTheTimerByItsLengthUntilTheLevelFailsOnce()
    {
        GameManager game = Play(1f);
        Printed();
        // A slow device's frames last longer and take as much more off.
        Time.unscaledDeltaTime = 0.4f;
        // The timer falls by the unscaled frame length: 1 minus 0.4 leaves 0.6.
        game.gameObject.SendMessage("Update");
        Assert.Equal(0.6f, game.time, 4);
        game.gameObject.SendMessage("Update");
        game.gameObject.SendMessage("Update");
        game.gameObject.SendMessage("Update");
        Assert.Equal(0f, game.time);
        // The timer goes from 0.6 to 0.2 and then stops at exactly 0 instead of going negative.
        // The failure line and the load of scene 4 appear once, even though two frames run with no
        // time left.
        Assert.Equal(new[] { "[UI] TimerText: 1", "[UI] TimerText: 0", "Level Failed", "[Scene] load scene 4" }, Printed());
    }

    [Fact]
    public void SteeringModeSwitchesBetweenWheelAndButtons()
    {
        GameManager game = Play(60);
        // Choosing the steering wheel shows the button-control toggle, hides the wheel toggle and
        // turns on the wheel setting. btncntrlpressed reverses all three and plays a click.
        game.steeringbtnpressed();
        Assert.True(game.btncntrl.activeSelf);
        Assert.False(game.steeringbtn.activeSelf);
        Assert.True(RCC_Settings.instance.useSteeringWheelForSteering);
        Printed();
        game.btncntrlpressed();
        Assert.False(game.btncntrl.activeSelf);
        Assert.True(game.steeringbtn.activeSelf);
        Assert.False(RCC_Settings.instance.useSteeringWheelForSteering);
        Assert.Contains("[Audio] SoundManager plays ButtonClick once", Printed());
    }

    [Fact]
    public void SirenTurnsLightAndSoundOnAndOff()
    {
        GameManager game = Play(60);
        AudioSource siren = game.Cars[1].GetComponent<AudioSource>();
        // Each press toggles both the siren light and the car's audio mute together.
        game.sirenbtnpressed();
        Assert.True(game.SirenLight[1].activeSelf);
        Assert.False(siren.mute);
        game.sirenbtnpressed();
        Assert.False(game.SirenLight[1].activeSelf);
        Assert.True(siren.mute);
    }

    [Fact]
    public void PauseStopsTimeAndResumeBringsTheSirenBackOnlyWithItsLight()
    {
        GameManager game = Play(60);
        AudioSource siren = game.Cars[1].GetComponent<AudioSource>();
        game.sirenbtnpressed();
        Printed();
        // Pausing mutes the siren, shows the pause panel, pauses the music and shows a video ad.
        // The Update sent next leaves the timer at 60.
        game.pauseClicked();
        game.gameObject.SendMessage("Update");
        Assert.Equal(60f, game.time);
        Assert.True(siren.mute);
        Assert.True(game.pausecontainer.activeSelf);
        string[] printed = Printed();
        Assert.Contains("[Audio] MusicManager pauses LevelSong", printed);
        Assert.Contains("[Unity Ads] shows video ad at placement video", printed);

        // Resume sets timeScale back to 1 and unmutes the siren only because its light is on. When
        // the siren is switched off before pausing, it stays muted after resume.
        game.resumeClicked();
        Assert.False(siren.mute);
        Assert.False(game.pausecontainer.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[Audio] MusicManager resumes LevelSong", Printed());

        game.sirenbtnpressed();
        game.pauseClicked();
        game.resumeClicked();
        Assert.True(siren.mute);
    }

    [Fact]
    public void MainMenuAndReplayLoadTheirScenes()
    {
        GameManager game = Play(60);
        Printed();
        game.mainMenuClicked();
        // Going back to the main menu resets MusicManager's currentSong to 0 before scene 1 loads.
        Assert.Equal(0, GameObject.Find("MusicManager").GetComponent<MusicManager>().currentSong);
        Assert.Contains("[Scene] load scene 1", Printed());
        game.pauseClicked();
        // Replay is called from the paused state, so it must set timeScale back to 1 before scene
        // 3 loads.
        game.replayClicked();
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[Scene] load scene 3", Printed());
    }

    /// <summary>
    /// With a 60 s limit: 29 s left is under half and gives 1 star, 30 s is exactly half and gives
    /// 2, and 48 s is 0.8 of the limit and gives 3.
    /// </summary>
    [Theory]
    [InlineData(29f, 1)]
    [InlineData(30f, 2)]
    [InlineData(48f, 3)]
    public void StarsFollowTheShareOfTimeLeft(float timeLeft, int stars)
    {
        GameManager game = Play(60);
        game.time = timeLeft;
        game.StarCheck();
        Assert.Equal(stars, PlayerPrefs.GetInt("Level2Star"));
        Assert.Contains(Printed(), line => line.StartsWith("[Prefs] saved") && line.Contains("Level2Star=" + stars));
    }
}
