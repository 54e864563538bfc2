// Example start that does Unity's part (builds the scenes in code; art is blank): the game scene and its prefabs.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The game scene as Unity would load it: every object, name, child and inspector field that the scripts look up,
/// plus the prefabs (fire, small fire, fire core, meteors, moving light, select item and one level per table entry).
/// The camera looks down on the level plane y = 0 from (0, 30, 0): screen right is +x, screen up is +z.
/// </summary>
public static class GameScene
{
    /// <summary>Segments of the rope in every level: x from -3.5 to 3.0, 0.5 apart, on z = 0.</summary>
    public const int RopeLength = 14;
    /// <summary>
    /// Segment i sits at x = RopeStart + RopeStep * i, so segment 0 is at -3.5 and segment 13 at
    /// 3.0; the rope ends p1 and p2 are placed from the same two numbers.
    /// </summary>
    public const float RopeStart = -3.5f, RopeStep = 0.5f;

    /// <summary>
    /// Kit.Begin resets the engine and input and opens the load window, and EngineLoop.EndLoad
    /// closes it, so every object, page and prefab below is created between those two calls.
    /// </summary>
    public static void Load()
    {
        Begin();
        // GameData comes first: its OnEnable finds the other objects by name.
        GameObject dataGo = Obj("GameData");
        // GameData and GameEntry share one object, so the reload button wired in GamePage lands on
        // the same object that holds the game data.
        GameData data = dataGo.AddComponent<GameData>();
        GameEntry entry = dataGo.AddComponent<GameEntry>();
        data.spCenter = Obj("spCenter", dataGo.transform);
        // spPoint is a second child of GameData, offset 0.05 along z from spCenter, which sits at
        // GameData's origin.
        data.spPoint = Obj("spPoint", dataGo.transform, 0, 0, 0.05f);

        // temp's child hangs one unit below it: with the device at rest the tilt points down.
        GameObject controller = Obj("ControllerMgr");
        GyroController gyro = controller.AddComponent<GyroController>();
        gyro.temp = Obj("temp", controller.transform);
        Obj("down", gyro.temp.transform, 0, -1, 0);

        // The LevelRoot transform given to AllLevel is passed to GamePage below as well, so
        // AllLevel and GamePageView refer to one root.
        AllLevel allLevel = Obj("LevelManager").AddComponent<AllLevel>();
        Transform levelRoot = Obj("LevelRoot").transform;
        allLevel.levelRoot = levelRoot;
        // Kit.Camera places the main camera at (0, 30, 0), turned 90 degrees about x so that it
        // looks straight down.
        Kit.Camera();

        // The four game pages are built as children of this root UI object, and each page method
        // returns the transform stored in its field.
        TrueUIManager ui = Ui<TrueUIManager>("TrueUIManager", null);
        ui.mainPage = MainPage(ui.transform);
        ui.selectLevelPage = SelectPage(ui.transform);
        ui.gamePage = GamePage(ui.transform, levelRoot, entry);
        ui.gameOverPage = GameOverPage(ui.transform);
        // Unlike the other four pages, the background page gets no parent and is left at the scene
        // root.
        ui.gameBgPage = BackgroundPage();

        SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
        // Each audio source gets its own child object under SoundManager, named after its clip
        // role.
        AudioSource Src(string n) { return Obj(n, sound.transform).AddComponent<AudioSource>(); }
        sound.audioSource_logo = Src("logo");
        sound.audioSource_Button = Src("button");
        sound.audioSource_progressStar = Src("progressStar");
        sound.audioSource_star = Src("star");
        sound.audioSource_win = Src("win");
        sound.audioSource_fail = Src("fail");
        sound.audioSource_fireRunOut = Src("fireRunOut");
        sound.audioSource_menuBGM = Src("menuBGM");
        sound.audioSource_gameBGM = Src("gameBGM");

        // The SDK manager is only added here; its static switches keep their default value of
        // false.
        Obj("SDKManager").AddComponent<SDKManager>();

        GameObject maskPage = Ui("CanvasMaskPage");
        // The mask's image starts transparent, and the loading spinner with its "rotate" child
        // starts hidden.
        GameMaskView maskView = View<GameMaskLogic, GameMaskView>(maskPage);
        maskView.mask = Img("mask", maskPage.transform);
        maskView.mask.color = Clear;
        maskView.loading = Ui("loading", maskPage.transform).transform;
        Img("rotate", maskView.loading);
        maskView.loading.gameObject.SetActive(false);

        // The name must stay "Tips" because UIUtil.ShowTips finds it with GameObject.Find; scale
        // zero keeps it invisible until ShowTips scales it in.
        Text tips = Ui<Text>("Tips", null, 0, 300);
        tips.transform.localScale = Vector3.zero;

        data.fire = FirePrefab();
        data.smallFire = Flame("smallFire");
        data.fireCore = Flame("fireCore");
        // Each picture named in the level tables gets a level prefab, registered under the same
        // "Levels/" path that a level loads from.
        foreach (string picture in LevelPictures()) Resources.Register("Levels/" + picture, LevelPrefab(picture));
        EngineLoop.EndLoad();
    }

    static Transform MainPage(Transform parent)
    {
        GameObject page = Ui("MainPage", parent);
        MainPageView v = View<MainPageLogic, MainPageView>(page);
        Transform t = page.transform;

        // The chapter wheel: nine options around a circle; the sibling order gives the chapter number.
        v.optionGroup = Ui("SelectLevelGroup", t, 0, -900).transform;
        // The 40-degree turn of the group is added to each option's own angle, so option1, built
        // at angle 0, shows at 40 degrees.
        v.optionGroup.localRotation = Quaternion.Euler(0, 0, 40);
        var o = new Image[9];
        for (int i = 0; i < 9; i++)
        {
            // Nine options at 40-degree steps fill the circle. For example, option1 is at (600, 0)
            // and option3 at 80 degrees, about (104, 591), both 600 from the centre.
            float a = i * 40 * System.MathF.PI / 180;
            o[i] = Img("option" + (i + 1), v.optionGroup, 600 * System.MathF.Cos(a), 600 * System.MathF.Sin(a));
            o[i].gameObject.AddComponent<EventHelper>();
        }
        v.levelSeries1 = o[0]; v.levelSeries2 = o[1]; v.levelSeries3 = o[2]; v.levelSeries4 = o[3]; v.levelSeries5 = o[4];
        v.levelSeries6 = o[5]; v.levelSeries7 = o[6]; v.levelSeries8 = o[7]; v.levelSeries9 = o[8];
        Img("wheelArea", t, 0, -700).gameObject.AddComponent<BgSliderEvent>();

        // Group spaces its nine lights 100 apart and centred: x = (i - 4) * 100, from -400 to 400.
        v.lightBgGroup = Group("lightBgGroup", t, "light", 9);
        v.progressTextRoot = Ui("progressTextRoot", t).transform;
        v.progressTextRoot.gameObject.AddComponent<CanvasGroup>();
        for (int i = 1; i <= 9; i++)
        {
            // For progress1 to progress9, (i - 5) * 100 also gives -400 to 400, so each progress
            // label lines up with the light of the same index.
            Transform p = Ui("progress" + i, v.progressTextRoot, (i - 5) * 100).transform;
            Txt("progressText", p);
            Img("star", p, 40);
        }
        v.newTipsRoot = Group("newTipsRoot", t, "new", 9);
        v.notice = Ui("notice", t, 0, 200).transform;
        // Scale zero keeps the notice and the unlock notice invisible while leaving them active.
        v.notice.localScale = Vector3.zero;
        Txt("num", v.notice);
        v.noticeUnlock = Ui("noticeUnlock", t, 0, 300).transform;
        v.noticeUnlock.localScale = Vector3.zero;
        Txt("text", v.noticeUnlock);

        Image logo = Img("logo", t, 0, 500);
        logo.color = Clear;
        v.logo = logo.transform;
        // selectBtnGroup has a parent of its own: wide screens scale and move that parent.
        v.selectBtnGroup = Ui("selectBtnGroup", Ui("buttons", t, 0, -600).transform).transform;
        v.selectBtnGroup.gameObject.AddComponent<CanvasGroup>();
        v.starGroup = Ui("starGroup", t, 0, 800).transform;
        v.starGroup.gameObject.AddComponent<CanvasGroup>();
        Img("starIcon", v.starGroup, -60);
        v.starProgress = Txt("starProgress", v.starGroup, "0");
        // dx = 0 puts all three lines at the group's centre, one on top of another.
        v.lineGroup = Group("lineGroup", t, "line", 3, 0);
        // The moving light, the meteors and the select item are created without a parent and
        // turned into prefab assets instead of scene objects.
        v.moveLightUnit = Asset(Img("moveLight", null).gameObject);
        v.windGroup = Ui("windGroup", t, 0, -542).transform;
        v.tweenkleGroup = Group("tweenkleGroup", t, "twinkle", 6);
        v.meteroStartPosition = Ui("meteroStartPosition", t, 600, 900).transform;
        v.meteroRoot = Ui("meteroRoot", t).transform;
        v.meteroList = new List<GameObject>();
        // MeteroMove starts with zero speed and direction, so each meteor prefab stays still until
        // those fields are set.
        for (int i = 1; i <= 3; i++)
        {
            GameObject m = Img("metero" + i, null).gameObject;
            m.AddComponent<MeteroMove>();
            v.meteroList.Add(Asset(m));
        }
        v.mask = Img("mask", t);
        v.arrow = Img("arrow", t, 0, 435).transform;
        return t;
    }

    static Transform SelectPage(Transform parent)
    {
        GameObject page = Ui("SelectPage", parent);
        SelectView v = View<SelectLogic, SelectView>(page);
        v.itemRoot = Ui("itemRoot", page.transform).transform;
        v.backBtn = Btn("backBtn", page.transform, -400, 850);
        // The item prefab: a button with its level name and three stars.
        Button item = Btn("item", null);
        Txt("name", item.transform);
        // The three stars in the item are 40 apart: x = -40, 0 and 40.
        Group("stars", item.transform, "star", 3, 40);
        v.item = Asset(item.gameObject);
        // The select page starts inactive, and so do the game page and the game-over page.
        page.SetActive(false);
        return page.transform;
    }

    static Transform GamePage(Transform parent, Transform levelRoot, GameEntry entry)
    {
        GameObject page = Ui("GamePage", parent);
        GamePageView v = View<GamePageLogic, GamePageView>(page);
        Transform t = page.transform;

        // The tuning panel: four inputs, their current values and the reload button.
        Transform tuning = Ui("tuning", t, -300, 600).transform;
        // The four tuning rows are 60 apart, and each value text sits 200 to the right of its
        // input on the same row.
        v.firstSpeedInput = Field("firstSpeedInput", tuning, 0, 0);
        v.maxSpeedInput = Field("maxSpeedInput", tuning, 0, -60);
        v.fireRunOutSensitivityInput = Field("fireRunOutSensitivityInput", tuning, 0, -120);
        v.fireBurningSensitivityInput = Field("fireBurningSensitivityInput", tuning, 0, -180);
        v.firstSpeedValue = Txt("firstSpeedValue", tuning, "", 200, 0);
        v.maxSpeedValue = Txt("maxSpeedValue", tuning, "", 200, -60);
        v.fireRunOutSensitivityValue = Txt("fireRunOutSensitivityValue", tuning, "", 200, -120);
        v.fireBurningSensitivityValue = Txt("fireBurningSensitivityValue", tuning, "", 200, -180);
        // The reload button is stored on GameEntry, not on the page view.
        entry.reload = Btn("reload", tuning, 0, -240);

        v.progress = Img("progress", t, 0, 850);
        // Image's fillAmount defaults to 1, so the progress bar is set to 0 to start empty.
        v.progress.fillAmount = 0;
        v.progressText = Txt("progressText", t, "0%", 0, 850);
        v.starGroup = Group("starGroup", t, "star", 3);
        v.starBgGroup = Group("starBgGroup", t, "starBg", 3);
        // The star group and the star background group share one position, so each star lies over
        // its background.
        v.starGroup.localPosition = v.starBgGroup.localPosition = new Vector3(300, 850, 0);
        v.backBtn = Btn("backBtn", t, -450, 850);
        v.levelRoot = levelRoot;
        v.grayNode = Mat("grayNode", 0.5f, 0.5f, 0.5f);
        v.rope = Mat("rope", 0.8f, 0.6f, 0.3f);
        v.yellow = Mat("yellow", 1, 0.9f, 0);
        v.darkYellow = Mat("darkYellow", 0.8f, 0.6f, 0);
        v.videoBtn = Btn("videoBtn", t, 400, -800);
        v.helpBtn = Btn("helpBtn", t, -400, -800);
        v.spriteList = new List<Sprite>();
        // The five video sprites carry only their names, video0 to video4.
        for (int i = 0; i < 5; i++) v.spriteList.Add(new Sprite { name = "video" + i });
        Img("highSpeed", t, 0, -800).gameObject.AddComponent<HighSpeedEvent>();

        v.newManGuide = Ui("newManGuide", t).transform;
        v.mobile = Img("mobile", v.newManGuide).transform;
        // All three guide panels are built with their children and then hidden.
        v.newManGuide.gameObject.SetActive(false);
        v.newManGuideNew = Ui("newManGuideNew", t).transform;
        Btn("CloseButton", v.newManGuideNew);
        Img("Image", v.newManGuideNew);
        v.guideTips = Txt("guideTips", v.newManGuideNew, "", 0, -700);
        v.newManGuideNew.gameObject.SetActive(false);
        v.newManGuideViedeo = Ui("newManGuideViedeo", t, 340, -500).transform;
        v.cellPhone = Img("cellPhone", v.newManGuideViedeo).transform;
        v.cellPhone2 = Img("cellPhone2", v.newManGuideViedeo).transform;
        Img("wrong", v.cellPhone2);
        v.cellPhone3 = Img("cellPhone3", v.newManGuideViedeo).transform;
        Img("right", v.cellPhone3);
        v.newManGuideViedeo.gameObject.SetActive(false);
        v.arrow = Img("arrow", t, 250, -245).transform;
        page.SetActive(false);
        return t;
    }

    static Transform GameOverPage(Transform parent)
    {
        GameObject page = Ui("GameOverPage", parent);
        GameOverPageView v = View<GameOverPageLogic, GameOverPageView>(page);
        v.backBtn = Btn("backBtn", page.transform, -450, 850);

        // The win page and the fail page are both left active under the inactive game-over page.
        v.winPage = Ui("winPage", page.transform).transform;
        v.winBg = Ui("winBg", v.winPage).transform;
        v.winBg.gameObject.AddComponent<CanvasGroup>();
        Img("starBG", v.winBg, 0, 300);
        v.rotate = Img("rotate", v.winPage).transform;
        v.levelIcon = Img("levelIcon", v.winPage);
        // With dx = 150 the stars sit at x = -150, 0 and 150, and the whole row is then lifted to
        // y = 300.
        v.starRoot = Group("starRoot", v.winPage, "star", 3, 150);
        v.starRoot.localPosition = new Vector3(0, 300, 0);
        v.nameText = Txt("nameText", v.winPage, "", 0, -300);
        v.winText = Txt("winText", v.winPage, "", 0, -400);
        v.tweenkleGroup = Group("tweenkleGroup", v.winPage, "twinkle", 5);
        v.nextBtn_win = Btn("nextBtn_win", v.winPage, 200, -600);
        v.reBtn_win = Btn("reBtn_win", v.winPage, -200, -600);

        v.failPage = Ui("failPage", page.transform).transform;
        v.reBtn_fail = Btn("reBtn_fail", v.failPage, 0, -222);
        v.videoButton = Btn("videoButton", v.failPage, 0, -450);
        page.SetActive(false);
        return page.transform;
    }

    /// <summary>The background page is the scene root "CanvasBG", where GameData.OnGameOver looks for it.</summary>
    static Transform BackgroundPage()
    {
        // With no parent, CanvasBG is a scene root object.
        GameObject page = Ui("CanvasBG");
        GameBgView v = View<GameBgLogic, GameBgView>(page);
        v.rollingBG = Img("rollingBG", page.transform).transform;
        v.tweenkleGroup = Group("tweenkleGroup", page.transform, "twinkle", 5);
        v.levelBG = Img("levelBG", page.transform);
        return page.transform;
    }

    /// <summary>Fire: child 0 "FireUI" holds the particle, child 1 the trigger that burns the nodes it touches.</summary>
    static GameObject FirePrefab()
    {
        GameObject fire = Obj("fire");
        fire.AddComponent<Fire>();
        fire.AddComponent<AudioSource>();
        // FireUI is created before the trigger, which makes FireUI child 0 and the trigger child
        // 1.
        Obj("particle", Obj("FireUI", fire.transform).transform);
        GameObject trigger = Obj("trigger", fire.transform);
        trigger.AddComponent<SphereCollider>().radius = 0.3f;
        trigger.AddComponent<FireTrigger>();
        return Asset(fire);
    }

    static GameObject Flame(string name)
    {
        GameObject go = Obj(name);
        // Same FireUI and particle layout as the fire prefab, but without Fire, the trigger or an
        // audio source.
        Obj("particle", Obj("FireUI", go.transform).transform);
        return Asset(go);
    }

    /// <summary>
    /// A level: one rope group "rope1" of segments along +x (each turned so its up axis runs along the rope, where
    /// the ignition looks for neighbours), the middle one tagged "snode" (the fire splits there), and the ends p1, p2.
    /// </summary>
    static GameObject LevelPrefab(string id)
    {
        GameObject level = Obj(id);
        Transform rope = Obj("rope1", level.transform).transform;
        for (int i = 0; i < RopeLength; i++)
        {
            // Each segment is placed using only the x argument, so y and z stay 0 on the level
            // plane.
            GameObject node = Obj("node" + i, rope, RopeStart + RopeStep * i);
            // RopeLength / 2 is 7, so node7 at x = 0 is the only "snode".
            node.tag = i == RopeLength / 2 ? "snode" : "node";
            // Turning -90 degrees about z maps the segment's +y axis onto +x, the direction the
            // rope runs.
            node.transform.localRotation = Quaternion.Euler(0, 0, -90);
            node.AddComponent<MeshRenderer>();
            node.AddComponent<CapsuleCollider>().radius = 0.25f;
        }
        // p1 is half a step before segment 0, at -3.75, and p2 half a step past segment 13, at
        // -3.5 + 0.5 * 13.5 = 3.25.
        Obj("p1", rope, RopeStart - RopeStep / 2);
        Obj("p2", rope, RopeStart + RopeStep * (RopeLength - 0.5f));
        return Asset(level);
    }

    /// <summary>The pictures of the level tables (each level loads "Levels/" + picture).</summary>
    static IEnumerable<string> LevelPictures()
    {
        // The sorted set yields each picture once, even when both tables name it, so no level
        // prefab is registered twice.
        var pictures = new SortedSet<string>();
        foreach (string table in new[] { "JsonConfig/LevelConfig_En", "JsonConfig/LevelConfig" })
            if (Resources.Load(table) is TextAsset text)
                foreach (Match m in Regex.Matches(text.text, "\"picture\"\\s*:\\s*\"([^\"]+)\""))
                    pictures.Add(m.Groups[1].Value);
        return pictures;
    }
}
