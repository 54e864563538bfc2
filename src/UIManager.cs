/*
 * Builds pieces from buttons and saves or loads whole layouts. CreatNewNode clones prefab pieces
 * under levelRoot. CreatUserNode builds user lines from cy segments under unitRoot, with end
 * points p1 and p2 that DragObj picks up when its Start runs. currentObj is the last piece made,
 * and a new one replaces it while it is still held. SaveLevel writes both roots to PlayerPrefs as
 * JSON; LoadPrefab rebuilds each entry through the same create methods, and PlaceLoaded sets them
 * down a frame later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class UIManager : MonoBehaviour
{
    [Header("UnitPrefab")]
    public GameObject turn8;
    public GameObject turn3;
    public GameObject turn1;
    public GameObject line50;
    public GameObject line30;
    public GameObject line15;
    public GameObject line6;
    public GameObject line3;
    public GameObject lineNode;
    public GameObject cross;
    public Text angle;
    public Text noticeText;
    [Header("CreatButton")]
    public Button turn8Btn;
    public Button turn3Btn;
    public Button turn1Btn;
    public Button line50Btn;
    public Button line30Btn;
    public Button line15Btn;
    public Button line6Btn;
    public Button line3Btn;
    public Button lineNodeBtn;
    public Button crossBtn;
    [Header("CreatPostion")]
    public Vector3 creatPostion;
    public Button save;
    public Button load;
    public GameObject levelRoot;
    public GameObject unitRoot;
    /// <summary>
    /// The piece made last; CreatNewNode and CreatUserNode destroy it if it is still held.
    /// </summary>
    public GameObject currentObj;
    [Header("SavePage")]
    public Transform savePage;
    public Button confirmButton;
    public InputField nameInput;
    public Button closeButton;
    [Header("user")]
    public GameObject cy;
    public InputField lengthInput;
    public Button creatBtn;
    public Material red;
    [Header("LoadPage")]
    public Transform loadPage;
    public Button loadConfirmButton;
    public InputField loadNameInput;
    public Button loadCloseButton;

    /// <summary>
    /// ClickController on this same GameObject; it owns the follow coroutine of new user lines.
    /// </summary>
    ClickController controller;
    // Start is called before the first frame update
    void Start()
    {
        levelRoot = GameObject.Find("LevelRoot");
        controller = transform.GetComponent<ClickController>();
        CreatPrefabRegister();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void CreatPrefabRegister()
    {
        UIUtil.BtnRegister(creatBtn, () =>
        {
            // Empty or non-numeric input creates nothing, as a length under 8 does.
            if (int.TryParse(lengthInput.text, out int length)) CreatUserNode(length);
        });
        turn8Btn.onClick.AddListener(() =>
        {
            CreatNewNode(turn8);
        });
        turn3Btn.onClick.AddListener(() =>
        {
            CreatNewNode(turn3);
        });
        turn1Btn.onClick.AddListener(() =>
        {
            CreatNewNode(turn1);
        });
        line50Btn.onClick.AddListener(() =>
        {
            CreatNewNode(line50);
        });
        line30Btn.onClick.AddListener(() =>
        {
            CreatNewNode(line30);
        });
        line15Btn.onClick.AddListener(() =>
        {
            CreatNewNode(line15);
        });
        line6Btn.onClick.AddListener(() =>
        {
            CreatNewNode(line6);
        });
        line3Btn.onClick.AddListener(() =>
        {
            CreatNewNode(line3);
        });
        lineNodeBtn.onClick.AddListener(() =>
        {
            CreatNewNode(lineNode);
        });
        crossBtn.onClick.AddListener(() =>
        {
            CreatNewNode(cross);
        });
        save.onClick.AddListener(() =>
        {
            savePage.gameObject.SetActive(true);
        });
        closeButton.onClick.AddListener(() =>
        {
            savePage.gameObject.SetActive(false);
        });
        // Saves under the typed name, overwriting any layout already stored under it.
        confirmButton.onClick.AddListener(() =>
        {
            SaveLevel(nameInput.text);
            savePage.gameObject.SetActive(false);
        });
        load.onClick.AddListener(() =>
        {
            loadPage.gameObject.SetActive(true);
        });
        loadCloseButton.onClick.AddListener(() =>
        {
            loadPage.gameObject.SetActive(false);
        });
        loadConfirmButton.onClick.AddListener(() =>
        {
            LoadPrefab(loadNameInput.text);
            loadPage.gameObject.SetActive(false);
        });

    }
    void RemoveComponent()
    {
        // DestroyImmediate removes each DragObj in the same frame, and each one's OnDestroy drops
        // its points from Data.pointList.
        for (int i = 0; i < unitRoot.transform.childCount; i++)
        {
            DragObj temp = unitRoot.transform.GetChild(i).GetComponent<DragObj>();
            DestroyImmediate(temp);
        }
    }
    private void CreatNewNode(GameObject newNodeObj)
    {
        // A held piece is replaced, not left behind; the current piece is expected to carry a
        // DragObj.
        if (currentObj!=null&&currentObj.GetComponent<DragObj>().isActive==1)
        {
            Destroy(currentObj);
        }
        GameObject tempObj = Instantiate(newNodeObj,new Vector3(creatPostion.x,newNodeObj.transform.position.y, creatPostion.z), newNodeObj.transform.rotation);
        currentObj = tempObj;
       
        tempObj.transform.SetParent(levelRoot.transform);
    }
    private void CreatUserNode(int length)
    {
        // A line has length - 1 segments with three red at each end, so length 8 leaves exactly
        // one plain segment.
        if (length < 8)
        {
            return;
        }
        if (currentObj != null && currentObj.GetComponent<DragObj>().isActive == 1)
        {
            Destroy(currentObj);
        }
        GameObject totalRoot = new GameObject();
        currentObj = totalRoot;
        controller.allUnitList.Add(totalRoot);
        // DragObj.Start runs later, after p1 and p2 below exist, so it finds them and sets the
        // line as held.
        totalRoot.AddComponent<DragObj>();
        totalRoot.transform.position = Vector3.zero;
        totalRoot.name = "userLine" + length;
        // The tag is where ClickController.FindUnit stops climbing from a clicked segment.
        totalRoot.tag = "unit";
        totalRoot.transform.SetParent(unitRoot.transform);
        for (int i=0;i<length-1;i++)
        {
            GameObject temp = Instantiate(cy);
            float z = temp.transform.position.z + 0.2f * i-0.01f;
            temp.transform.SetParent(totalRoot.transform);
            temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y, z);
            // The first three and last three segments are red "snode" ends; with length 10,
            // segments 0 to 8 give red 0, 1, 2, 6, 7, 8 and plain 3 to 5.
            if (i==0||i==1||i==2||i==length-2||i==length-3||i==length-4)
            {
       
                temp.transform.tag = "snode";
                temp.GetComponent<MeshRenderer>().material = red;
            }
        }
        GameObject p1 = new GameObject();
        p1.name = "p1";
        p1.transform.SetParent(totalRoot.transform);
        p1.transform.localPosition = new Vector3(-0.75f, 7.87f, 0.91f);
        GameObject p2 = new GameObject();
        p2.name = "p2";
        p2.transform.SetParent(totalRoot.transform);
        // p2 moves with length: length 8 puts it at z 0.89 + 7 × 0.2 = 2.29, while p1 stays at
        // 0.91.
        p2.transform.localPosition = new Vector3(-0.75f, 7.87f, 0.89f+(length-1)*0.2f);

        // Started on the controller and stored there, so its next click can stop the follow coroutine.
        controller.tempCor = controller.StartCoroutine(totalRoot.GetComponent<DragObj>().objMove());
        totalRoot.transform.localScale = Vector3.one;
    }
 

    /// <summary>
    /// One saved piece: the prefab it came from ("userLine" with its length for a user line) and its pose.
    /// </summary>
    public class SaveUnit
    {
        public string prefab;
        public int length;
        public double x, y, z, rx, ry, rz;
    }

    /// <summary>
    /// Saves the pieces under LevelRoot and the unit root as JSON in PlayerPrefs under the name.
    /// </summary>
    void SaveLevel(string name)
    {
        List<SaveUnit> units = new List<SaveUnit>();
        // Children of levelRoot are saved before those of unitRoot, and load keeps this order.
        foreach (Transform root in new Transform[] { levelRoot.transform, unitRoot.transform })
        {
            for (int i = 0; i < root.childCount; i++)
            {
                Transform piece = root.GetChild(i);
                Vector3 euler = piece.rotation.eulerAngles;
                // A user line of length 8 has seven segments plus p1 and p2, so childCount - 1
                // gives 8 back; each AddLength adds one. Other names lose Unity's "(Clone)" suffix
                // so they match a prefab name on load.
                bool userLine = piece.name.StartsWith("userLine");
                units.Add(new SaveUnit { prefab = userLine ? "userLine" : piece.name.Replace("(Clone)", ""), length = userLine ? piece.childCount - 1 : 0,
                    x = piece.position.x, y = piece.position.y, z = piece.position.z, rx = euler.x, ry = euler.y, rz = euler.z });
            }
        }
        PlayerPrefs.SetString(name, JsonMapper.ToJson(units));
    }

    /// <summary>
    /// Puts back the pieces saved under the name, each made as its button makes it.
    /// </summary>
    void LoadPrefab(string name)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            return;
        }
        GameObject[] prefabs = { turn8, turn3, turn1, line50, line30, line15, line6, line3, lineNode, cross };
        List<GameObject> loaded = new List<GameObject>();
        foreach (SaveUnit unit in JsonMapper.ToObject<List<SaveUnit>>(PlayerPrefs.GetString(name)))
        {
            if (unit.prefab == "userLine")
            {
                GameObject previous = currentObj;
                // Until DragObj.Start runs, a fresh user line has isActive 0, so building the next
                // piece does not destroy the one just loaded.
                CreatUserNode(unit.length);
                if (currentObj == previous) continue; // CreatUserNode made no line (too short), as for the create button
                // Stops the follow coroutine CreatUserNode started, so the line stays at its saved
                // pose.
                controller.StopCoroutine(controller.tempCor);
            }
            else
            {
                CreatNewNode(System.Array.Find(prefabs, prefab => prefab.name == unit.prefab));
            }
            // Saved world position and Euler angles override where the create method put the
            // piece.
            currentObj.transform.position = new Vector3((float)unit.x, (float)unit.y, (float)unit.z);
            currentObj.transform.rotation = Quaternion.Euler((float)unit.rx, (float)unit.ry, (float)unit.rz);
            loaded.Add(currentObj);
        }
        StartCoroutine(PlaceLoaded(loaded));
    }

    /// <summary>
    /// A new piece starts held (DragObj.Start); loaded pieces are set down once their Start has run.
    /// </summary>
    System.Collections.IEnumerator PlaceLoaded(List<GameObject> pieces)
    {
        // One frame lets each piece's DragObj.Start run; each Start sets isActive to 1 and makes
        // its piece the controller's dragObj.
        yield return null;
        foreach (GameObject piece in pieces)
        {
            piece.GetComponent<DragObj>().isActive = 0;
        }
        // Clears the last piece whose Start claimed the controller, and currentObj, so the next
        // click or create does not treat a loaded piece as held.
        controller.dragObj = null;
        currentObj = null;
    }
}
