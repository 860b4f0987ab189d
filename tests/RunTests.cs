/*
 * Tests of the run, from tapping Play to the game-over panel. They cover the menu fading out, the
 * player sliding in, and taps turning the rooms' motion. They also cover rooms shown and removed
 * at ScoreTrans thresholds, saved scores with the clip picked by score against best, Retry and
 * Rate, and the rotation of room variants. Where a threshold matters, the tests step one frame at
 * a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void StartRun_FadesMenuOutAndScoreInThenHandsOver()
    {
        Start("frames 1", "tap Play", "frames 5");
        Assert.True(Alpha("Play") < 1 && Alpha("Text_ScoreGame") > 0);
        // 13 frames after the tap, the menu canvas is destroyed and PlayerDoing is enabled.
        Do("frames 8");
        Assert.Null(Scene.Find("CanvasStart"));
        Assert.True(Alpha("Text_ScoreGame") >= 1);
        Assert.True(Get<PlayerDoing>("PlayerDoing").enabled);
    }

    [Fact]
    public void Run_PlayerSlidesInEarlyTapsIgnoredLaterTapsTurn()
    {
        // The tap 14 frames after Play comes too early and changes nothing; the assertions below
        // show the rooms still moving only sideways and the score still 0.
        Start("frames 1", "tap Play", "frames 14", "tap PlayerDoing", "frames 20");
        var rooms = Scene.Find("Rooms").transform;
        Assert.True(Scene.Find("Player").transform.position.x <= 0);
        Assert.True(rooms.position.x < 0);
        Assert.Equal(0f, rooms.position.y);
        Assert.Equal("0", Get<Text>("Text_ScoreGame").text);

        // A later tap stops the sideways motion and lowers Rooms to y −0.87; the next tap restarts
        // the sideways motion.
        Do("frames 20", "tap PlayerDoing");
        float x = rooms.position.x;
        Do("frames 10");
        Assert.Equal(x, rooms.position.x);
        Assert.Equal(-0.87f, rooms.position.y, 0.001f);
        Do("tap PlayerDoing", "frames 10");
        Assert.True(rooms.position.x < x);
        Assert.True(Get<PlayerDoing>("PlayerDoing").ScoreTrans > 0);
    }

    [Theory]
    [InlineData(1, "Room_1", "Room_2", 0.087f)]
    [InlineData(2, "Room_11", "Room_12", 0.087f)]
    [InlineData(3, "Room_21", "Room_22", 0.107f)]
    [InlineData(4, "Room_31", "Room_32", 0.107f)]
    public void Run_ShowsNextRoomAfter170AndRemovesOneBeforeAfter207(int level, string first, string next, float speed)
    {
        PlayerPrefs.SetInt("ThisLvl", level);
        Start("frames 1", "tap Play", "frames 15");
        var doing = Get<PlayerDoing>("PlayerDoing");
        Assert.Equal(speed, doing.Speed);
        while (doing.ScoreTrans < 170) Do("frames 1");
        Assert.False(Scene.Find(next).activeInHierarchy);
        Do("frames 20");
        Assert.True(Scene.Find(next).activeInHierarchy);
        while (doing.ScoreTrans < 207) Do("frames 1");
        Assert.NotNull(Scene.Find(first));
        Do("frames 20");
        Assert.Null(Scene.Find(first));
    }

    [Fact]
    public void GameOver_SavesScoreBestAndTotalAndShowsPanel()
    {
        // Hitting the wall straight away ends a run with score 0, so best is 0 and only clip S0
        // sounds.
        Start("frames 1", "tap Play", "frames 15", "hit", "frames 25");
        Assert.Equal("0", Get<Text>("Best_num").text);
        Assert.Equal("sound: S0", Output.ToString().Trim());

        Output.GetStringBuilder().Clear();
        // Prefs still hold this test's first run, which added 0, so the new score alone fills
        // Score, BestScore1 and ScoreAll; with score equal to best the clip is S4.
        GameOver();
        int score = PlayerPrefs.GetInt("Score");
        Assert.True(score > 0);
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore1"));
        Assert.Equal(score, PlayerPrefs.GetInt("ScoreAll"));
        Assert.Equal(score.ToString(), Get<Text>("Score_num").text);
        Assert.Equal(score.ToString(), Get<Text>("Best_num").text);
        Assert.True(Alpha("Score_num") >= 1 && Alpha("PanelUp") >= 1);
        Assert.Contains("sound: S4", Output.ToString());
    }

    [Theory]
    [InlineData(1, 100, "S0")]
    [InlineData(2, 20, "S1")]
    [InlineData(1, 10, "S2")]
    [InlineData(2, 7, "S3")]
    [InlineData(1, 6, "S4")]
    public void GameOver_KeepsHigherBestOfLevelAddsToTotalSoundsByRatio(int level, int best, string clip)
    {
        PlayerPrefs.SetInt("ThisLvl", level);
        PlayerPrefs.SetInt("BestScore" + level, best);
        PlayerPrefs.SetInt("ScoreAll", 100);
        GameOver();
        Assert.Equal(5, PlayerPrefs.GetInt("Score"));
        Assert.Equal(best, PlayerPrefs.GetInt("BestScore" + level));
        Assert.Equal(best.ToString(), Get<Text>("Best_num").text);
        // ScoreAll was seeded with 100, and the run's 5 is added to it.
        Assert.Equal(105, PlayerPrefs.GetInt("ScoreAll"));
        Assert.Equal("sound: " + clip, Output.ToString().Trim());
    }

    [Fact]
    public void Retry_FadesBlackInThenReloads()
    {
        GameOver();
        Do("tap Retry", "frames 10");
        Assert.True(Scene.Find("Black").activeInHierarchy);
        // After 10 frames the black cover is partly faded in; the reload comes within the next 20
        // frames.
        Assert.Equal(0.37f, Alpha("Black"), 0.001f);
        Assert.DoesNotContain("scene 0 loaded", Output.ToString());
        Do("frames 20");
        Assert.Contains("scene 0 loaded", Output.ToString());
        Assert.NotNull(Scene.Find("CanvasStart"));
    }

    [Fact]
    public void Rate_OpensStorePage()
    {
        GameOver();
        Do("tap Rate");
        // Checks only the printed open line from the OpenURL stub.
        Assert.Contains("open: https://play.google.com/store/apps/details?id=", Output.ToString());
    }

    [Theory]
    [InlineData(1, "Room_1.2", 2)]
    [InlineData(3, "Room_1.1", 1)]
    public void RoomVariants_ShowsSavedVariantRemovesOthersSavesNext(int saved, string shown, int next)
    {
        PlayerPrefs.SetInt("1", saved);
        Start("frames 5");
        Assert.True(Scene.Find(shown).activeInHierarchy);
        foreach (var variant in new[] { "Room_1.1", "Room_1.2", "Room_1.3" })
            if (variant != shown) Assert.Null(Scene.Find(variant));
        Assert.Equal(next, PlayerPrefs.GetInt("1"));
    }
}
