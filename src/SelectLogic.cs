/*
 * Fills the level select page for one chapter and handles its back button. LoadItem clears the old
 * items, then makes one item per level id of the chapter, in ascending order. Each item is named
 * by its id, takes its title from LevelConfig and its stars from the saved star count, and
 * clicking it passes the id to GameData.OnStartLevel. OnEnable binds the back button, which hides
 * this page and shows the main page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the levels of one chapter; an item starts its level, back returns to the main page.
/// </summary>
public class SelectLogic : MonoBehaviour
{
    public SelectView view;

    private void OnEnable()
    {
        UIUtil.BtnRegister(view.backBtn, OnBackBtnClick);
    }

    public void LoadItem(int bigLevelID)
    {
        for (int i = 0; i < view.itemRoot.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same while
            // this loop runs and every old item is removed.
            Destroy(view.itemRoot.GetChild(i).gameObject);
        }
        Dictionary<int, LevelPlayerData.Level> levelDic = LevelPlayerData.GetBigLevelDic(bigLevelID);
        List<int> ids = new List<int>(levelDic.Keys);
        ids.Sort();
        foreach (int id in ids)
        {
            string levelID = id.ToString();
            GameObject item = Instantiate(view.item);
            item.name = levelID;
            item.transform.SetParent(view.itemRoot);
            item.transform.localScale = Vector3.one;
            item.transform.Find("name").GetComponent<Text>().text = LevelConfig.Get(id).levelName;
            Transform stars = item.transform.Find("stars");
            for (int j = 0; j < stars.childCount; j++)
            {
                // Stars below the saved count get star2: with a count of 2 and three stars, the
                // first two are star2 and the last is star1.
                UIUtil.SetImage(stars.GetChild(j).GetComponent<Image>(), j < levelDic[id].starCount ? "Images/GamePageUI/star2" : "Images/GamePageUI/star1");
            }
            UIUtil.BtnRegister(item.GetComponent<Button>(), () =>
            {
                GameObject.Find("GameData").GetComponent<GameData>().OnStartLevel(levelID);
            });
        }
    }

    private void OnBackBtnClick()
    {
        GameData.trueUIManager.selectLevelPage.gameObject.SetActive(false);
        GameData.trueUIManager.mainPage.gameObject.SetActive(true);
    }
}
