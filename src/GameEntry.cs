/*
 * Turns taps into fire attempts and rebuilds the current level on demand, sharing state through
 * GameData statics. Each tap becomes a world point plus a height chosen from the screen's aspect
 * ratio, and both go to InputGetFire.GetFire. The reload button re-instantiates the level prefab,
 * clears all fire objects and refreshes node data after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameEntry : MonoBehaviour
{
    public Button reload;

    private void Start()
    {
        reload.onClick.AddListener(() =>
        {
            OnReloadBtnClick();
        });
    }
    void Update()
    {
        // Taps are ignored once no fire attempts remain, or while the new-player guide overlay is
        // showing.
        if (Input.GetMouseButtonDown(0) && GameData.remainGetFireTimes > 0 && !GameData.gamePageLogic.GetComponent<GamePageView>().newManGuideNew.gameObject.activeSelf)
        {
            // A z of 30 puts the world point 30 units in front of the camera.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 30));
            // This is height over width. For example, 1920/1080 = 1.78 selects 8.75, 2340/1080 =
            // 2.17 selects 4.80, and 1024/768 = 1.33 selects 14.
            float rate = (float)Screen.height / Screen.width;
            Debug.Log("rate: " + rate);
            float deathHeight = 0;
            if (rate < 1.6) { deathHeight = 14f; }
            else if (rate >= 1.6000f && rate < 2.14f) { deathHeight = 8.75f; }
            else if (rate >= 2.14f) { deathHeight = 4.80f; }
            var flag = InputGetFire.GetFire(pos, deathHeight);
            if (flag)
            {
                GameData.gamePageLogic.view.videoBtn.transform.gameObject.SetActive(false);
                GameData.gamePageLogic.view.helpBtn.transform.gameObject.SetActive(false);
            }
        }
    }



    private void OnReloadBtnClick()
    {
        Vector3 currentLevelPosition = GameData.allLevel.currentLevel.transform.position;
        Quaternion currentLevelQuaternion = GameData.allLevel.currentLevel.transform.rotation;
        Destroy(GameData.allLevel.currentLevel);

        GameObject prefabLevel = Instantiate(Resources.Load<GameObject>("Levels/" + GameData.curentLevelID));
        GameData.allLevel.currentLevel = prefabLevel;
        prefabLevel.transform.SetParent(GameObject.Find("LevelRoot").transform);
        prefabLevel.transform.localPosition = Vector3.zero;


        StartCoroutine(GetNewNodeData());
        GameData.gamePageLogic.SetAllValue();

        for (int i = 0; i < GameData.currentFireList.Count; i++)
        {
            Destroy(GameData.currentFireList[i]);
        }
        for (int i = 0; i < GameData.currentSmallFireList.Count; i++)
        {
            Destroy(GameData.currentSmallFireList[i]);
        }
        GameData.currentFireList = new List<GameObject>();
        GameData.currentSmallFireList = new List<GameObject>();

    }

    public IEnumerator GetNewNodeData()
    {
        // Destroy is deferred to the end of the frame, so this wait lets the old level go before
        // GetAllNodeData runs.
        yield return new WaitForSeconds(0.25f);
        GameData.GetAllNodeData();
    }


    public static void qweq() { }

}
