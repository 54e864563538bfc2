// Example start that does Unity's part (builds the scenes in code; art is blank): the level editor scene and its pieces.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The level editor scene: GameMgr (UIManager, ClickController), LevelRoot, UnitRoot, the camera looking down from
/// (0, 30, 0), a Canvas with the piece buttons, the user-line input, the save and load pages, and a TestHighLine.
/// Pieces lie on the plane y = 8, 22 below the camera, where a held piece follows the mouse.
/// </summary>
public static class EditorScene
{
    public const float PieceHeight = 8;

    /// <summary>The ten pieces: each is UIManager's field of that name, its button is the name + "Btn".</summary>
    public static readonly string[] Pieces = { "turn8", "turn3", "turn1", "line50", "line30", "line15", "line6", "line3", "lineNode", "cross" };

    public static void Load()
    {
        Begin();
        GameObject mgr = Obj("GameMgr");
        UIManager ui = mgr.AddComponent<UIManager>();
        mgr.AddComponent<ClickController>();
        ui.levelRoot = Obj("LevelRoot");
        ui.unitRoot = Obj("UnitRoot");
        ui.creatPostion = Vector3.zero;
        Kit.Camera();

        Transform canvas = Ui("Canvas").transform;
        for (int i = 0; i < Pieces.Length; i++)
        {
            // Field names equal object names, so the fields are set by name.
            typeof(UIManager).GetField(Pieces[i] + "Btn").SetValue(ui, Btn(Pieces[i] + "Btn", canvas, -450 + 100 * i, -850));
            typeof(UIManager).GetField(Pieces[i]).SetValue(ui, Piece(Pieces[i]));
        }
        ui.save = Btn("save", canvas, 400, 850);
        ui.load = Btn("load", canvas, 250, 850);
        ui.angle = Txt("angle", canvas, "0.0°", -400, 850);
        ui.noticeText = Txt("noticeText", canvas, "Combined", 0, 700);
        ui.noticeText.color = Clear;
        ui.lengthInput = Field("lengthInput", canvas, -300, -750);
        ui.creatBtn = Btn("creatBtn", canvas, -150, -750);

        ui.savePage = Ui("savePage", canvas).transform;
        ui.nameInput = Field("nameInput", ui.savePage);
        ui.confirmButton = Btn("confirmButton", ui.savePage, -100, -100);
        ui.closeButton = Btn("closeButton", ui.savePage, 100, -100);
        ui.savePage.gameObject.SetActive(false);
        ui.loadPage = Ui("loadPage", canvas).transform;
        ui.loadNameInput = Field("loadNameInput", ui.loadPage);
        ui.loadConfirmButton = Btn("loadConfirmButton", ui.loadPage, -100, -100);
        ui.loadCloseButton = Btn("loadCloseButton", ui.loadPage, 100, -100);
        ui.loadPage.gameObject.SetActive(false);

        // The user line's segment: a small cylinder lying along z.
        GameObject cy = Obj("cy", null, -0.75f, 7.87f, 0.92f);
        cy.tag = "node";
        cy.transform.localRotation = Quaternion.Euler(90, 0, 0);
        cy.transform.localScale = new Vector3(0.5f, 0.1f, 0.5f);
        cy.AddComponent<MeshRenderer>();
        cy.AddComponent<CapsuleCollider>();
        ui.cy = Asset(cy);
        ui.red = Mat("red", 1, 0, 0);

        GameObject high = Obj("TestHighLine", null, 5, PieceHeight, -5);
        high.AddComponent<MeshRenderer>();
        high.AddComponent<TestHighLine>().obj = high.AddComponent<HighlightableObject>();
        EngineLoop.EndLoad();
    }

    /// <summary>
    /// A piece tagged "unit" at height 8 with DragObj, its joint points p1.. at its ends and sphere colliders
    /// (radius 0.5, about one unit apart) along its arms so a click from the camera hits it.
    /// Lines run along z (lineN is N segments of 0.2); turns are L-shaped (-x arm, +z arm); the cross has four arms.
    /// </summary>
    static GameObject Piece(string name)
    {
        GameObject root = Obj(name, null, 0, PieceHeight, 0);
        root.tag = "unit";
        root.AddComponent<DragObj>();
        Vector3[] arms;
        if (name.StartsWith("line"))
        {
            float half = (name == "lineNode" ? 1 : int.Parse(name.Substring(4))) * 0.1f;
            arms = new[] { new Vector3(0, 0, -half), new Vector3(0, 0, half) };
        }
        else if (name == "cross")
            arms = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(0, 0, 1) };
        else
        {
            float arm = int.Parse(name.Substring(4)) * 0.2f;
            arms = new[] { new Vector3(-arm, 0, 0), new Vector3(0, 0, arm) };
        }
        int colliders = 0;
        AddCollider(root, Vector3.zero, ref colliders);
        for (int i = 0; i < arms.Length; i++)
        {
            Obj("p" + (i + 1), root.transform, arms[i].x, arms[i].y, arms[i].z);
            int steps = (int)arms[i].magnitude;
            for (int s = 1; s <= steps; s++) AddCollider(root, arms[i] * (s / arms[i].magnitude), ref colliders);
        }
        return Asset(root);
    }

    static void AddCollider(GameObject root, Vector3 at, ref int count)
    {
        GameObject part = Obj("body" + count++, root.transform, at.x, at.y, at.z);
        part.AddComponent<MeshRenderer>();
        part.AddComponent<SphereCollider>().radius = 0.5f;
    }
}
