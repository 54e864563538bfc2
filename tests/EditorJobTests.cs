/*
 * Drives the level editor through the host's typed commands (click, type, tap, rtap, mouse, key,
 * scroll, wait) and checks the objects, transforms and texts that result. Each test begins with
 * StartEditor, so every case runs on a freshly loaded editor scene. Controller's dragObj is the
 * piece that follows the cursor, and it is null once a tap has set the piece down. The save test
 * reloads the editor between saving and loading, so the pieces it finds come back from the saved
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the level editor, from the host's editor scene and typed commands.</summary>
public class EditorJobTests : HostTest
{
    const string Canvas = "Canvas/";

    /// <summary>
    /// The short wait lets the newly loaded scene run its first frames before any command arrives.
    /// </summary>
    static void StartEditor() { EditorScene.Load(); Run("wait 0.1"); }

    static ClickController Controller { get { return Get<ClickController>("GameMgr"); } }

    [Fact]
    public void PieceButtons_MakePiecesAtTheCreatePosition()
    {
        StartEditor();
        // A piece button makes the piece at the create position, (0, 8, 0), and the piece stays
        // held until a tap sets it down.
        Run("click " + Canvas + "turn8Btn", "wait 0.1");
        Assert.Equal(new Vector3(0, 8, 0), Go("LevelRoot/turn8(Clone)").transform.position);
        Run("click " + Canvas + "turn3Btn", "wait 0.1");
        Assert.Null(Go("LevelRoot/turn8(Clone)")); // the unplaced piece gives way to the new one
        Assert.Equal("turn3(Clone)", Get<UIManager>("GameMgr").currentObj.name);
        Assert.Equal("turn3(Clone)", Controller.dragObj.name);
    }

    [Fact]
    public void UserLine_OfLengthN_ShortOrEmptyMakesNothing()
    {
        StartEditor();
        // A length of 5 and an empty field both reach the create button, yet UnitRoot stays empty,
        // so neither one makes a line.
        Run("type " + Canvas + "lengthInput 5", "click " + Canvas + "creatBtn", "type " + Canvas + "lengthInput", "click " + Canvas + "creatBtn", "wait 0.1");
        Assert.Equal(0, Go("UnitRoot").transform.childCount);
        Run("type " + Canvas + "lengthInput 10", "click " + Canvas + "creatBtn", "wait 0.1");
        Transform line = Go("UnitRoot/userLine10").transform;
        // Length 10 gives 11 children, six snode objects, a red child at index 8 and a tip named
        // p2; length 9 below likewise gives 10.
        Assert.Equal(11, line.childCount);
        Assert.Equal("6", Run("count snode"));
        Assert.Equal("red", line.GetChild(8).GetComponent<MeshRenderer>().material.name);
        Assert.NotNull(line.Find("p2"));
    }

    [Fact]
    public void Pieces_PickMoveDrop_AndSnapUnder18WithNotice()
    {
        StartEditor();
        // line15 set down at the screen centre drops at once; line6 at the same point lands with
        // |z| of 0.9, and a second later the notice text has faded in.
        Run("click " + Canvas + "line15Btn", "wait 0.1", "tap 540 960", "wait 0.1");
        Assert.Null(Controller.dragObj);
        Run("click " + Canvas + "line6Btn", "wait 0.1", "tap 540 960", "wait 0.1");
        Assert.Equal(0.9f, Mathf.Abs(Go("LevelRoot/line6(Clone)").transform.position.z), 3);
        Run("wait 1");
        Assert.True(Get<Text>(Canvas + "noticeText").color.a > 0.9f);

        // Tapping a placed piece picks it up again, and mouse moves carry it so that its screen
        // point matches the cursor at (800, 400); after the next tap, further mouse moves leave it
        // in place.
        TapOn("LevelRoot/line15(Clone)");
        Run("wait 0.1", "mouse 800 400", "wait 0.1");
        Vector3 moved = Go("LevelRoot/line15(Clone)").transform.position;
        Vector3 screen = Camera.main.WorldToScreenPoint(moved);
        Assert.Equal(800, screen.x, 0);
        Assert.Equal(400, screen.y, 0);
        Run("tap 800 400", "wait 0.1");
        Assert.Null(Controller.dragObj);
        Run("mouse 100 100", "wait 0.2");
        Assert.Equal(moved, Go("LevelRoot/line15(Clone)").transform.position);
    }

    [Fact]
    public void HeldPiece_RotatesWithKeys_AndResetsWithW()
    {
        StartEditor();
        // E then D give 16.0 degrees, both in the angle text and in the y rotation; A then Q bring
        // it back to 0.0, and W after D resets both to 0.
        Run("click " + Canvas + "crossBtn", "wait 0.1", "key E", "wait 0.1", "key D", "wait 0.1");
        Assert.Equal("16.0°", TextOf(Canvas + "angle"));
        Assert.Equal(16, Go("LevelRoot/cross(Clone)").transform.rotation.eulerAngles.y, 2);
        Run("key A", "wait 0.1", "key Q", "wait 0.1");
        Assert.Equal("0.0°", TextOf(Canvas + "angle"));
        Run("key D", "wait 0.1", "key W", "wait 0.1");
        Assert.Equal(0, Go("LevelRoot/cross(Clone)").transform.rotation.eulerAngles.y, 2);
        Assert.Equal("0.0°", TextOf(Canvas + "angle"));
    }

    [Fact]
    public void RightClick_DeletesTheHeldPiece()
    {
        StartEditor();
        // A right tap on the held line30 destroys it and leaves Data.pointList with no entries.
        Run("click " + Canvas + "line30Btn", "wait 0.1", "rtap 540 960", "wait 0.1");
        Assert.Null(Go("LevelRoot/line30(Clone)"));
        Assert.Empty(Data.pointList);
    }

    [Fact]
    public void Scroll_LengthensAndShortensTheHeldUserLine()
    {
        StartEditor();
        Run("type " + Canvas + "lengthInput 9", "click " + Canvas + "creatBtn", "wait 0.1");
        Transform line = Go("UnitRoot/userLine9").transform;
        float tip = line.Find("p2").localPosition.z;
        // Each scroll step adds or removes one child and moves p2 by 0.2: 10 children become 12
        // with the tip 0.4 further out, then 11 at 0.2; four more steps down stop at 8 rather than
        // 7.
        Run("scroll 1", "wait 0.1", "scroll 1", "wait 0.1");
        Assert.Equal(12, line.childCount);
        Assert.Equal(tip + 0.4f, line.Find("p2").localPosition.z, 3);
        Run("scroll -1", "wait 0.1");
        Assert.Equal(11, line.childCount);
        Assert.Equal(tip + 0.2f, line.Find("p2").localPosition.z, 3);
        Run("scroll -1", "wait 0.1", "scroll -1", "wait 0.1", "scroll -1", "wait 0.1", "scroll -1", "wait 0.1");
        Assert.Equal(8, line.childCount); // the plain segments go, the six red ends stay
        Assert.Equal("6", Run("count snode"));
    }

    [Fact]
    public void SaveAndLoad_PutPiecesBack_AlsoAfterRestart()
    {
        StartEditor();
        // One D press gives the turn piece the 15 degrees that the reload checks.
        Run("click " + Canvas + "turn8Btn", "wait 0.1", "key D", "wait 0.1", "tap 300 300", "wait 0.1");
        Run("click " + Canvas + "line3Btn", "wait 0.1", "mouse 900 1500", "wait 0.1", "tap 900 1500", "wait 0.1");
        Run("type " + Canvas + "lengthInput 9", "click " + Canvas + "creatBtn", "wait 0.1", "mouse 200 1700", "wait 0.1", "tap 200 1700", "wait 0.1");
        Vector3 line = Go("UnitRoot/userLine9").transform.position; // where it was set down, not where the mouse goes next
        Run("type " + Canvas + "lengthInput 8", "click " + Canvas + "creatBtn", "wait 0.1", "scroll -1", "mouse 700 700", "wait 0.1", "tap 700 700", "wait 0.1");
        Vector3 turn = Go("LevelRoot/turn8(Clone)").transform.position;
        Run("click " + Canvas + "save", "type " + Canvas + "savePage/nameInput a", "click " + Canvas + "savePage/confirmButton", "wait 0.1");
        Assert.False(Active(Canvas + "savePage"));

        // The editor scene is loaded afresh, so the pieces found below come from the save named a.
        StartEditor();
        Run("click " + Canvas + "load", "type " + Canvas + "loadPage/loadNameInput a", "click " + Canvas + "loadPage/loadConfirmButton", "wait 0.5");
        Assert.False(Active(Canvas + "loadPage"));
        Assert.Equal(turn, Go("LevelRoot/turn8(Clone)").transform.position);
        Assert.Equal(15, Go("LevelRoot/turn8(Clone)").transform.rotation.eulerAngles.y, 2);
        Assert.NotNull(Go("LevelRoot/line3(Clone)"));
        Assert.Equal(line, Go("UnitRoot/userLine9").transform.position);
        Assert.Equal(10, Go("UnitRoot/userLine9").transform.childCount);
        Assert.Equal(1, Go("UnitRoot").transform.childCount); // the line shortened to 7 is left out, as the create button leaves it
        Assert.Null(Controller.dragObj);
        // Loading the name b, which was never saved, leaves the loaded line in place and still
        // closes the load page.
        Run("click " + Canvas + "line6Btn", "type " + Canvas + "loadPage/loadNameInput b", "click " + Canvas + "load", "click " + Canvas + "loadPage/loadConfirmButton", "wait 0.1");
        Assert.NotNull(Go("UnitRoot/userLine9"));
        Assert.False(Active(Canvas + "loadPage"));
    }

    [Fact]
    public void TestHighLine_HighlightsInYellow()
    {
        StartEditor();
        // The yellow is checked by its blue part, 0.016 in Color.yellow, to three places.
        HighlightableObject highlight = Get<HighlightableObject>("TestHighLine");
        Assert.True(highlight.constantOn);
        Assert.Equal(Color.yellow.b, highlight.constantColor.b, 3);
    }
}
