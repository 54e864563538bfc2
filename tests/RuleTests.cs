/*
 * Tests the game's rules on the running scene, each from the fresh device HostTest sets up: the
 * level table parser, saved stars and chapter unlocks, how far a tap reaches on different screen
 * shapes, star thresholds, the fire going out under an opposing tilt, the tuning inputs and the
 * tween-driven waits. Typed commands move the game forward, and the tests then read the results
 * straight from the statics in GameData and LevelPlayerData.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the level table, saved stars and unlocks, reach, stars and the fire.</summary>
public class RuleTests : HostTest
{
    [Fact]
    public void LevelConfigLoad_SkipsBlankLines_AndRefusesADuplicateId()
    {
        // The text holds an empty line and a line of spaces ending in \r between the two records,
        // so a count of 2 shows that both are skipped.
        LevelConfig.Load("{\"id\":\"1001\",\"levelName\":\"a\",\"des\":\"\",\"picture\":\"1001\"}\n\n  \r\n{\"id\":\"1002\",\"levelName\":\"b\",\"des\":\"\",\"picture\":\"1002\"}\n");
        Assert.Equal(2, LevelConfig.AllConfig.Count);
        Assert.Equal("b", LevelConfig.Get(1002).levelName);
        Assert.Null(LevelConfig.Get(1003));
        // Two records with id 1001 make Load throw ArgumentException instead of keeping one of
        // them.
        Assert.Throws<ArgumentException>(() => LevelConfig.Load("{\"id\":\"1001\"}\n{\"id\":\"1001\"}"));
    }

    [Fact]
    public void LevelPlayerData_DefaultsBestOnlyNextLevelAndChapterUnlocks()
    {
        StartGame();
        // On a new device level 1001 starts at 0 stars, so it can be played, while 2001 starts at
        // -1.
        Assert.Equal(0, LevelPlayerData.levelPlayerDataDic[1001].starCount);
        Assert.Equal(-1, LevelPlayerData.levelPlayerDataDic[2001].starCount);
        Assert.Equal(LevelPlayerData.UnlockCondition.观看视频, LevelPlayerData.levelPlayerDataDic[2004].unlockCondition);

        LevelPlayerData.SetLevelDataChange("1001", 2);
        // A lower score after a 2 is not saved, so the saved value, the dictionary entry and
        // currentStarsNum all stay at 2.
        LevelPlayerData.SetLevelDataChange("1001", 1);
        Assert.Equal(2, PlayerPrefs.GetInt("1001"));
        Assert.Equal(2, LevelPlayerData.levelPlayerDataDic[1001].starCount);
        Assert.Equal(2, GameData.currentStarsNum);

        Assert.Equal(1002, LevelPlayerData.GetNextLevel(1001).id);
        // Level 1010 has no next level, and neither does an id such as 9001 that is not in the
        // table.
        Assert.Null(LevelPlayerData.GetNextLevel(1010));
        Assert.Null(LevelPlayerData.GetNextLevel(9001));

        // Chapter 2 opens at 30 stars, so 29 fails and 30 passes; 200 stars open chapter 9 but not
        // chapter 10.
        GameData.currentStarsNum = 29;
        Assert.False(LevelPlayerData.isBigLevelUnlock(2));
        GameData.currentStarsNum = 30;
        Assert.True(LevelPlayerData.isBigLevelUnlock(2));
        Assert.False(LevelPlayerData.isBigLevelUnlock(3));
        GameData.currentStarsNum = 200;
        Assert.True(LevelPlayerData.isBigLevelUnlock(9));
        Assert.False(LevelPlayerData.isBigLevelUnlock(10));
    }

    /// <summary>A tap 6 units from the rope's start reaches it on a 1080x1920 screen (8.75) and a wide one (14),
    /// not on a tall one (4.8).</summary>
    [Theory]
    [InlineData(1080, 1920, true)]
    [InlineData(1024, 768, true)]
    [InlineData(1080, 2400, false)]
    public void TapReach_DependsOnScreenShape(int width, int height, bool reaches)
    {
        Screen.width = width;
        Screen.height = height;
        StartFirstLevel();
        // The screen point of a spot 6 units along +z from the rope's start.
        Vector3 s = Camera.main.WorldToScreenPoint(Go(Node0).transform.position + new Vector3(0, 0, 6));
        Run("tap " + s.x + " " + s.y, "wait 0.1");
        // A tap that lights the rope uses up the one light, leaving 0; a tap that misses leaves 1.
        Assert.Equal(reaches ? 0 : 1, GameData.remainGetFireTimes);
    }

    [Fact]
    public void SetStarCount_Thresholds()
    {
        StartGame();
        GameOverPageLogic logic = GameData.gameOverPageLogic;
        // The edges are 59 for 0 stars, 60 for 1, 99 for 2 and 100 for 3, each saved under its own
        // level id.
        Assert.Equal(0, logic.SetStarCount(59, "1001"));
        Assert.Equal(1, logic.SetStarCount(60, "1002"));
        Assert.Equal(2, logic.SetStarCount(99, "1003"));
        Assert.Equal(3, logic.SetStarCount(100, "1004"));
        Assert.Equal(1, PlayerPrefs.GetInt("1002"));
    }

    [Fact]
    public void Fire_RunsOutUnderATiltAwayFromItsHeading()
    {
        StartFirstLevel();
        // This is a -90 degree turn about y, the opposite of the +x tilt that BurnAlong uses.
        Run("tilt 0 -0.7071 0 0.7071");
        TapOn(Node0);
        Run("wait 1");
        Assert.True(GameData.currentFireList[0].GetComponent<Fire>().isRunout);
        Run("wait 3");
        Assert.True(Active(Over + "failPage"));
        // A failed level ends with progress below 60, which SetStarCount turns into 0 stars.
        Assert.True(GameData.currentProgress < 60);
    }

    [Fact]
    public void SetAllValue_KeepsValuesOfEmptyFields()
    {
        StartFirstLevel();
        // Only this field is filled in, so the empty speed fields keep the 3 and 5 that HostTest
        // set.
        Run("type " + Game + "tuning/fireRunOutSensitivityInput 7");
        GameData.gamePageLogic.SetAllValue();
        Assert.Equal(7, GameData.fireRunOutSensitivity);
        Assert.Equal(3, GameData.firemoveStartSpeed);
        Assert.Equal(5, GameData.fireBurningSensitivity);
        Assert.Equal("当前:3", TextOf(Game + "tuning/firstSpeedValue"));
    }

    class Waiter : MonoBehaviour
    {
        public int resumedFrame = -1;
        public IEnumerator WaitFor(CustomYieldInstruction wait)
        {
            yield return wait;
            // Records the frame on which the coroutine resumed; -1 means it has not resumed yet.
            resumedFrame = EngineLoop.frame;
        }
    }

    /// <summary>DOTweenCYInstruction's waits follow the tween: completion, start and loops.</summary>
    [Fact]
    public void TweenWaits_ResumeWhenTheTweenGetsThere()
    {
        StartGame();
        Waiter complete = new GameObject("a").AddComponent<Waiter>(), start = new GameObject("b").AddComponent<Waiter>();
        Tween tween = complete.transform.DOScale(2, 0.1f);
        int made = EngineLoop.frame;
        complete.StartCoroutine(complete.WaitFor(new DOTweenCYInstruction.WaitForCompletion(tween)));
        start.StartCoroutine(start.WaitFor(new DOTweenCYInstruction.WaitForStart(tween)));
        Run("wait 0.06");
        // The start wait resumes one frame after the tween is made, while the 0.1 s tween is still
        // short of completion.
        Assert.Equal(made + 1, start.resumedFrame);
        Assert.Equal(-1, complete.resumedFrame);
        Run("wait 0.06");
        // The completion wait resumes 5 frames after the tween is made, with the scale at 2 and
        // one loop done.
        Assert.Equal(made + 5, complete.resumedFrame);
        Assert.Equal(2, complete.transform.localScale.x);
        Assert.Equal(1, tween.CompletedLoops());
    }
}
