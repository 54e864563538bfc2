/*
 * Plays the game through the host's commands and covers the start menu and its chapter wheel, the
 * level select page, tap ignition, tilt-steered burning, the high speed button, the win and fail
 * pages, tuning inputs, saved stars, Chinese text and the ad switch. Stars(n, ids) gives each
 * listed level n saved stars before StartGame, and the menu adds them up, so ten levels at 3 stars
 * give 30. StartFirstLevel opens level 1001, and BurnAlong burns a level through to its win page.
 * The checks read GameData statics, PlayerPrefs, sprite names, texts and which objects are active.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, from the host's scene and typed commands.</summary>
public class GameJobTests : HostTest
{
    [Fact]
    public void Start_ShowsMenuWithSavedStarsAndUnlockNoticeOnce()
    {
        Stars(3, 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010);
        StartGame();
        Run("wait 5.5");
        Assert.Equal("logo", SpriteOf(Main + "logo"));
        Assert.Equal(0, Get<Image>(Main + "logo").color.a, 2);
        Assert.Equal(1, Get<CanvasGroup>(Main + "buttons/selectBtnGroup").alpha, 2);
        Assert.Equal("Level 1001", LevelConfig.Get(1001).levelName);
        // Ten levels at 3 stars give 30, enough to unlock chapter 2 (sprite menu02_a) but not
        // chapter 3, whose sprite stays menu03_b.
        Assert.Equal("30", TextOf(Main + "starGroup/starProgress"));
        Assert.Equal("30/30", TextOf(Main + "progressTextRoot/progress1/progressText"));
        Assert.Equal("menu02_a", SpriteOf(Main + "SelectLevelGroup/option2"));
        Assert.Equal("menu03_b", SpriteOf(Main + "SelectLevelGroup/option3"));
        // The unlock notice is at full scale on this start and at scale 0 on the next, so it shows
        // only once.
        Assert.Equal(1, Go(Main + "noticeUnlock").transform.localScale.x, 2);
        Assert.True(Get<SoundManager>("SoundManager").audioSource_menuBGM.isPlaying);

        StartGame();
        Run("wait 5.5");
        Assert.Equal(0, Go(Main + "noticeUnlock").transform.localScale.x, 2);
    }

    [Fact]
    public void WheelDrag_TurnsAndGlides_WithinItsRange()
    {
        StartGame();
        // The drag leaves the wheel at 43.75 degrees, and a second later the glide has turned it
        // more than one degree further.
        Run("drag " + Main + "wheelArea -20 3");
        float dragged = Go(Main + "SelectLevelGroup").transform.rotation.eulerAngles.z;
        Assert.Equal(43.75f, dragged, 2);
        Run("wait 1");
        Assert.True(Go(Main + "SelectLevelGroup").transform.rotation.eulerAngles.z > dragged + 1);
        // A drag of 200 settles at 40 degrees after the glide, which is the end of the wheel's
        // range.
        Run("drag " + Main + "wheelArea 200 5", "wait 1");
        Assert.Equal(40, Go(Main + "SelectLevelGroup").transform.rotation.eulerAngles.z, 1);
        Run("drag " + Main + "SelectLevelGroup/option1 -60 2", "press " + Main + "SelectLevelGroup/option2");
        float held = Go(Main + "SelectLevelGroup").transform.rotation.eulerAngles.z;
        Run("wait 1");
        Assert.Equal(held, Go(Main + "SelectLevelGroup").transform.rotation.eulerAngles.z, 2); // a press on another group stops the glide
    }

    [Fact]
    public void ChapterClick_LockedNotice_FirstUnplayedLevel_OrSelectPage()
    {
        StartGame();
        // With no stars, chapter 2 is locked, so its click pops up the notice naming the 30 stars
        // it needs.
        Run("click " + Main + "SelectLevelGroup/option2", "wait 0.3");
        Assert.Equal("x30 Unlock", TextOf(Main + "notice/num"));
        Assert.Equal(1, Go(Main + "notice").transform.localScale.x, 2);

        // With 1001 and 1002 starred, the chapter button starts 1003, the first level that has no
        // stars.
        Stars(2, 1001, 1002);
        StartGame();
        Run("click " + Main + "SelectLevelGroup/option1", "wait 1");
        Assert.Equal("1003", GameData.curentLevelID);
        Assert.True(Active(Game + "progressText"));

        // Once all ten levels have stars, even one each, the button opens the select page instead
        // of a level.
        Stars(1, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010);
        StartGame();
        Run("click " + Main + "SelectLevelGroup/option1", "wait 1");
        Assert.True(Active(Select + "itemRoot"));
        Assert.False(Active(Main + "logo"));
    }

    [Fact]
    public void SelectPage_ListsChapterLevels_StartsOne_AndGoesBack()
    {
        Stars(3, 2001, 2002, 2003);
        Stars(3, 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010);
        StartGame();
        Run("click " + Main + "SelectLevelGroup/option2", "wait 1");
        Transform items = Go(Select + "itemRoot").transform;
        // Chapter 2 lists its ten levels in order, so child 3 is 2004; 2001, with 3 stars, shows
        // its third star as star2, while unplayed 2004 keeps star1.
        Assert.Equal(10, items.childCount);
        Assert.Equal("2004", items.GetChild(3).name);
        Assert.Equal("Level 2001", TextOf(Select + "itemRoot/2001/name"));
        Assert.Equal("star2", SpriteOf(Select + "itemRoot/2001/stars/star3"));
        Assert.Equal("star1", SpriteOf(Select + "itemRoot/2004/stars/star1"));
        Run("click " + Select + "backBtn", "wait 0.1");
        Assert.True(Active(Main + "logo"));
        Assert.False(Active(Select + "itemRoot"));

        Run("click " + Main + "SelectLevelGroup/option2", "wait 1", "click " + Select + "itemRoot/2005", "wait 1");
        Assert.Equal("2005", GameData.curentLevelID);
        Assert.NotNull(Go("LevelRoot/2005(Clone)"));
    }

    [Fact]
    public void LevelStart_LoadsLevelStripesBackgroundAndGuides()
    {
        StartGame();
        Run("click " + Main + "SelectLevelGroup/option1", "wait 1");
        // Level 1001 has 14 nodes; the first is dark yellow and the rest are yellow, with the
        // level's own background sprite 1001_a behind them.
        Assert.Equal(14, GameData.allNode.Count);
        Assert.Equal("darkYellow", Get<MeshRenderer>(Node0).material.name);
        Assert.Equal("yellow", Get<MeshRenderer>("LevelRoot/1001(Clone)/rope1/node2").material.name);
        Assert.Equal("1001_a", SpriteOf("CanvasBG/levelBG"));
        Assert.Equal("0%", TextOf(Game + "progressText"));
        Assert.True(Active(Game + "newManGuideNew"));
        Assert.True(Active(Game + "newManGuideViedeo"));
        Assert.True(Active(Game + "arrow"));
        Assert.False(Active(Main + "logo"));
    }

    [Fact]
    public void Tap_IgnitesNearestNodeInReach_AndAMissSpendsNothing()
    {
        StartFirstLevel();
        // A tap at (540, 1900) reaches no node, so the single ignition stays unspent and no fire
        // starts.
        Run("tap 540 1900", "wait 0.1");
        Assert.Equal(1, GameData.remainGetFireTimes);
        Assert.Empty(GameData.currentFireList);
        // Tapping Node0 spends the ignition, starts one fire, removes that node from allNode and
        // hides the video button.
        TapOn(Node0);
        Run("wait 0.1");
        Assert.Equal(0, GameData.remainGetFireTimes);
        Assert.Single(GameData.currentFireList);
        Assert.DoesNotContain(Go(Node0), GameData.allNode);
        Assert.False(Active(Game + "videoBtn"));
    }

    [Fact]
    public void Tilt_SteersFire_BurnsNodes_LightsStars_AndSplitsAtSnode()
    {
        StartFirstLevel();
        // The attitude (0, 0.7071, 0, 0.7071) is a 90 degree turn about y; with it the fire lights
        // the first star and splits in two within 3 seconds, then burns the whole level by 6.
        Run("tilt 0 0.7071 0 0.7071");
        TapOn(Node0);
        Run("wait 3");
        Assert.Equal("star2", SpriteOf(Game + "starGroup/star1"));
        Assert.Equal(2, GameData.currentFireList.Count);
        Run("wait 3");
        Assert.Equal("100%", TextOf(Game + "progressText"));
        Assert.Equal("star2", SpriteOf(Game + "starGroup/star3"));
    }

    [Fact]
    public void HighSpeedHold_MakesFireFasterAndThrowsFireCores()
    {
        // Two runs of 1.5 seconds share the same tilt; the run that holds highSpeed burns a larger
        // share, sets isHighSpeedOn and leaves fireCore copies in the scene, and releasing the
        // button clears the flag.
        StartFirstLevel();
        Run("tilt 0 0.7071 0 0.7071");
        TapOn(Node0);
        Run("wait 1.5");
        string normal = TextOf(Game + "progressText");

        StartFirstLevel();
        Run("tilt 0 0.7071 0 0.7071", "press " + Game + "highSpeed");
        TapOn(Node0);
        Run("wait 1.5");
        Assert.True(int.Parse(TextOf(Game + "progressText").TrimEnd('%')) > int.Parse(normal.TrimEnd('%')));
        Assert.True(GameData.isHighSpeedOn);
        Assert.NotNull(GameObject.Find("fireCore(Clone)"));
        Run("release " + Game + "highSpeed");
        Assert.False(GameData.isHighSpeedOn);
    }

    [Fact]
    public void FireOut_ShowsWinPage_OrFailPage_AndKeepsBestStars()
    {
        StartFirstLevel();
        BurnAlong();
        Assert.True(Active(Over + "winPage"));
        Assert.Equal(3, PlayerPrefs.GetInt("1001"));
        Assert.Equal("Level 1001", TextOf(Over + "winPage/nameText"));

        // A replay with the identity attitude fails, yet the stored 3 stars stay, so a worse run
        // does not lower the best result.
        Run("click " + Over + "winPage/reBtn_win", "wait 1", "tilt 0 0 0 1");
        TapOn(Node0);
        Run("wait 6");
        Assert.True(Active(Over + "failPage"));
        Assert.Equal(3, PlayerPrefs.GetInt("1001"));
    }

    [Fact]
    public void WinPage_NextReplayAndLastLevelBackToSelect()
    {
        StartFirstLevel();
        BurnAlong();
        Run("click " + Over + "winPage/nextBtn_win", "wait 1");
        Assert.Equal("1002", GameData.curentLevelID);
        Assert.False(Active(Over + "winPage"));
        BurnAlong("1002");
        Run("click " + Over + "winPage/reBtn_win", "wait 1");
        Assert.Equal("1002", GameData.curentLevelID);

        // With 1001 to 1009 starred, the chapter button starts the last level, 1010, and next on
        // its win page opens its chapter's select page.
        Stars(3, 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009);
        StartGame();
        Run("click " + Main + "SelectLevelGroup/option1", "wait 1");
        Assert.Equal("1010", GameData.curentLevelID);
        BurnAlong("1010");
        Run("click " + Over + "winPage/nextBtn_win", "wait 0.1");
        Assert.True(Active(Select + "itemRoot"));
        Assert.Equal(10, Go(Select + "itemRoot").transform.childCount);
    }

    [Fact]
    public void FailPage_RetryExtraIgnitionByVideoAndBack()
    {
        StartFirstLevel();
        TapOn(Node0);
        Run("wait 6");
        Assert.True(Active(Over + "failPage"));
        // The fail page's video button grants one more ignition, closes the page and shows the
        // tip.
        Run("click " + Over + "failPage/videoButton", "wait 0.1");
        Assert.Equal(1, GameData.remainGetFireTimes);
        Assert.False(Active(Over + "failPage"));
        Assert.Equal("FireTime +1", TextOf("Tips"));

        TapOn("LevelRoot/1001(Clone)/rope1/node13");
        Run("wait 6");
        // On a second failure in the same level the video button is hidden; retry resets ignitions
        // to 1 and progress to 0%.
        Assert.True(Active(Over + "failPage"));
        Assert.False(Active(Over + "failPage/videoButton"));
        Run("click " + Over + "failPage/reBtn_fail", "wait 1");
        Assert.Equal(1, GameData.remainGetFireTimes);
        Assert.Equal("0%", TextOf(Game + "progressText"));

        Run("click " + Game + "newManGuideNew/CloseButton");
        TapOn(Node0);
        Run("wait 6", "click " + Over + "backBtn", "wait 0.1");
        Assert.True(Active(Select + "itemRoot"));
        Assert.False(Active(Game + "progressText"));
    }

    [Fact]
    public void GamePage_VideoHelpAndBack()
    {
        StartFirstLevel();
        // The game page's video button adds one ignition, raising the count from 1 to 2, and then
        // hides itself.
        Run("click " + Game + "videoBtn", "wait 0.1");
        Assert.Equal(2, GameData.remainGetFireTimes);
        Assert.False(Active(Game + "videoBtn"));
        Assert.Equal("FireTime +1", TextOf("Tips"));

        Run("click " + Game + "helpBtn", "wait 0.1");
        Assert.True(Active(Game + "newManGuideNew"));
        Assert.Equal("Click Screen To Close", TextOf(Game + "newManGuideNew/guideTips"));
        Run("click " + Game + "newManGuideNew/CloseButton");
        Assert.False(Active(Game + "newManGuideNew"));

        Run("click " + Game + "backBtn", "wait 0.5");
        Assert.True(Active(Select + "itemRoot"));
        Assert.Equal(0, Go("LevelRoot").transform.childCount);
        Assert.Equal(0, GameData.remainGetFireTimes);
    }

    [Fact]
    public void Tuning_InputsAndReload()
    {
        StartFirstLevel();
        GameObject before = GameData.allLevel.currentLevel;
        // Reload copies the inputs 4 and 9 into the start and top fire speeds and replaces the
        // level: the old object compares equal to null, and the new one again holds 14 nodes.
        Run("type " + Game + "tuning/firstSpeedInput 4", "type " + Game + "tuning/maxSpeedInput 9", "click " + Game + "tuning/reload", "wait 0.5");
        Assert.Equal(4, GameData.firemoveStartSpeed);
        Assert.Equal(9, GameData.firemoveMaxSpeed);
        Assert.Equal("当前:4", TextOf(Game + "tuning/firstSpeedValue"));
        Assert.True(before == null);
        Assert.Equal(14, GameData.allNode.Count);
    }

    [Fact]
    public void Stars_PersistAcrossRestart_AndUnlockChapters()
    {
        // One won level gives only 3 stars, so chapter 2 stays locked (menu02_b); nine more levels
        // at 3 stars bring the total to 30, and chapter 2 then opens at 2001.
        StartFirstLevel();
        BurnAlong();
        StartGame();
        Assert.Equal("3", TextOf(Main + "starGroup/starProgress"));
        Assert.Equal("menu02_b", SpriteOf(Main + "SelectLevelGroup/option2"));

        Stars(3, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010);
        StartGame();
        Assert.Equal("menu02_a", SpriteOf(Main + "SelectLevelGroup/option2"));
        Run("click " + Main + "SelectLevelGroup/option2", "wait 1");
        Assert.Equal("2001", GameData.curentLevelID);
    }

    [Fact]
    public void ChineseSystem_ShowsChineseTextsAndImages()
    {
        // Set before StartGame, so the menu shows logo_cn, and the later pages show Chinese texts
        // and sprites.
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        StartGame();
        Assert.Equal("logo_cn", SpriteOf(Main + "logo"));
        Run("click " + Main + "SelectLevelGroup/option2", "wait 0.3");
        Assert.Equal("x30 解锁", TextOf(Main + "notice/num"));
        Run("click " + Main + "SelectLevelGroup/option1", "wait 1");
        Assert.Equal("jiaocheng", SpriteOf(Game + "newManGuideNew/Image"));
        Assert.Equal("点击屏幕任何位置关闭", TextOf(Game + "newManGuideNew/guideTips"));
        Run("click " + Game + "newManGuideNew/CloseButton");
        BurnAlong();
        Assert.Equal("关卡1001", TextOf(Over + "winPage/nameText"));
        Assert.Equal("next_cn", SpriteOf(Over + "winPage/nextBtn_win"));
    }

    [Fact]
    public void AdSwitchOn_WaitMaskTimesOutWithRetryTip()
    {
        // With the ad switch on, the video button raises a loading mask instead of granting an
        // ignition; after 7.8 seconds the mask is gone, a retry tip shows and ignitions stay at 1.
        SDKManager.csjSwitch = true;
        StartFirstLevel();
        Run("click " + Game + "videoBtn", "wait 0.1");
        Assert.True(Active("CanvasMaskPage/loading"));
        Run("wait 7.8");
        Assert.False(Active("CanvasMaskPage/loading"));
        Assert.Equal("Network Exception,ReTry", TextOf("Tips"));
        Assert.Equal(1, GameData.remainGetFireTimes);
    }
}
