/*
 * Menu tests. Each seeds PlayerPrefs, builds scene 0 through GameTest's Start, then runs frames
 * and taps and checks texts, alphas, sprite names, saved prefs and printed lines. Frames stand for
 * time at 0.02 seconds each, so a check after 30 frames looks at the menu 0.6 seconds in. Prefs
 * set before a second Start carry over, since they live in memory until the next test's DeleteAll.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuAtStart_FadesCoverAndShowsBestAndProgressOfLevel()
    {
        // The chosen level is 2, so the menu must show that level's best of 7, not level 1's 42.
        PlayerPrefs.SetInt("ThisLvl", 2);
        PlayerPrefs.SetInt("BestScore1", 42);
        PlayerPrefs.SetInt("BestScore2", 7);
        PlayerPrefs.SetInt("ScoreAll", 3277);
        Start("frames 1");
        Assert.True(Scene.Find("BlackFon").activeInHierarchy);

        Do("frames 30");
        Assert.False(Scene.Find("BlackFon").activeInHierarchy);
        Assert.Equal("BEST : 7", Get<Text>("BestScore").text);
        Assert.Equal("NumLevel_2", Get<Image>("NumberLevel").sprite.name);
        // ScoreAll of 3277 is 1500 past 1777, which gives the expected fill of 1500 out of 3000.
        Assert.Equal(1500f / 3000, Get<Image>("LineNext").fillAmount, 0.001f);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLvl"));
    }

    [Theory]
    [InlineData(1776, 1, 1776f / 1777)]
    [InlineData(6000, 3, 1223f / 3000)]
    [InlineData(9000, 4, 1223f / 3000)]
    [InlineData(10777, 4, 1f)]
    public void MenuAtStart_LifetimeTotalSetsMaxLevel(int scoreAll, int maxLvl, float fill)
    {
        PlayerPrefs.SetInt("ScoreAll", scoreAll);
        Start("frames 1");
        Assert.Equal(maxLvl, PlayerPrefs.GetInt("MaxLvl"));
        Assert.Equal("NumLevel_" + maxLvl, Get<Image>("NumberLevel").sprite.name);
        Assert.Equal(fill, Get<Image>("LineNext").fillAmount, 0.001f);
    }

    [Fact]
    public void LevelChoice_SavesNextLevelReloadsIntoItAndWrapsToFirst()
    {
        // Exactly enough for level 2, so one tap moves to it and a second tap wraps back to level
        // 1.
        PlayerPrefs.SetInt("ScoreAll", 1777);
        Start("frames 1", "tap LevelNaw", "frames 20");
        // The reload comes between 21 and 31 frames after the tap.
        Assert.DoesNotContain("scene 0 loaded", Output.ToString());
        Do("frames 10");
        Assert.Contains("scene 0 loaded", Output.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("ThisLvl"));

        Do("frames 2");
        Assert.Equal("Lvl_2", Get<Image>("LevelNaw").sprite.name);
        Assert.Equal("Sprite_2", Get<Image>("Bord").sprite.name);
        Assert.True(Scene.Find("Room_11").activeInHierarchy);
        // Null rather than inactive: level 1's group has been destroyed and removed.
        Assert.Null(Scene.Find("Rooms_1"));
        Assert.Equal(157f / 255, Get<SpriteRenderer>("Fon").color.r, 0.001f);
        Assert.Equal(3.77f, Get<Light>("LightL").intensity, 0.001f);

        Do("tap LevelNaw");
        Assert.Equal(1, PlayerPrefs.GetInt("ThisLvl"));
    }

    [Fact]
    public void LevelChoice_WithOnlyFirstLevelNothingReloadsAndHintPulses()
    {
        // With empty prefs only level 1 is open, so the tap only makes the LevelNext hint rise and
        // fall.
        Start("frames 1", "tap LevelNaw", "frames 49");
        Assert.Equal(0.5f, Alpha("LevelNext"), 0.02f);
        Do("frames 50");
        Assert.True(Alpha("LevelNext") > 0.95f);
        Do("frames 50");
        Assert.Equal(0.5f, Alpha("LevelNext"), 0.05f);
        Assert.DoesNotContain("scene 0 loaded", Output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("ThisLvl"));
    }

    [Fact]
    public void Sound_MutesSavesAtOnceCrossfadesAndIsRestoredAtNextStart()
    {
        Start("frames 1", "tap Sound");
        Assert.True(AudioListener.pause);
        // Read from the file, which shows the tap saves at once rather than waiting for the
        // console loop's Save.
        Assert.Contains("SaveSound\tfloat\t0", File.ReadAllText("PlayerPrefs.txt"));
        Do("frames 200");
        Assert.True(Alpha("SoundsYes") <= 0 && Alpha("SoundsNo") >= 1);
        Assert.False(Scene.Ended);

        // Unpaused by hand, so the next scene's pause must come from the saved preference.
        AudioListener.pause = false;
        GameOver();
        Assert.True(AudioListener.pause);
        Assert.DoesNotContain("sound:", Output.ToString());
    }

    [Fact]
    public void Exit_FadesMenuOutAndCoverInThenQuits()
    {
        // Starts with 30 frames so the opening cover has faded before Exit is tapped.
        Start("frames 30", "tap Exit", "frames 40");
        Assert.True(Alpha("Play") <= 0 && Alpha("Leaders") <= 0);
        Assert.True(Alpha("Exit") > 0);
        Do("frames 200");
        Assert.True(Scene.Ended);
        Assert.EndsWith("quit", Output.ToString().Trim());
        Assert.True(Alpha("Exit") <= 0 && Alpha("BlackFon") >= 1);
        Assert.True(Scene.Find("BlackFon").activeInHierarchy);
    }

    [Fact]
    public void Leaders_TapShowsText()
    {
        Start("frames 1");
        Assert.False(Scene.Find("BeforeText").activeInHierarchy);
        Do("tap Leaders");
        Assert.True(Scene.Find("BeforeText").activeInHierarchy);
    }

    [Fact]
    public void Ad_ShowsOnEveryEighthStartAndIsRemovedOnOthers()
    {
        // A counter of 7 wraps to 0 on this start and shows the ad; the next start counts to 1 and
        // destroys AddObject.
        PlayerPrefs.SetInt("ResetAll", 7);
        Start("frames 1");
        Assert.True(Scene.Find("AddObject").activeInHierarchy);
        Assert.Equal(0, PlayerPrefs.GetInt("ResetAll"));

        Start("frames 1");
        Assert.Null(Scene.Find("AddObject"));
        Assert.Equal(1, PlayerPrefs.GetInt("ResetAll"));
    }
}
