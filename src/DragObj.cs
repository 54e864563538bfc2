/*
 * Makes a piece follow the cursor, turn, change length and snap to other pieces. Start gathers the
 * child points p1 to p6 into its own list and the shared Data.pointList, marks itself held and
 * becomes the controller's dragObj. objMove follows the cursor while the piece is held. Combine
 * moves the piece so its nearest point meets another piece's point, and OnDestroy takes its points
 * back out. isActive 1 means held and 0 means placed.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DragObj : MonoBehaviour
{
    public int isActive;
    List<Transform> pList;
    Text angle;
    Text notice;
    UIManager uiManager;
    // Start is called before the first frame update
    void Start()
    {
        uiManager = GameObject.Find("GameMgr").GetComponent<UIManager>();
        angle = uiManager.angle;
        notice = uiManager.noticeText;
        pList = new List<Transform>();
        Transform p1 = transform.Find("p1");
        Transform p2 = transform.Find("p2");
        Transform p3 = transform.Find("p3");
        Transform p4 = transform.Find("p4");
        Transform p5 = transform.Find("p5");
        Transform p6 = transform.Find("p6");
        if (p1!=null)
        {
            pList.Add(p1);
            
            Data.pointList.Add(p1);
        }
        if (p2 != null)
        {
            pList.Add(p2);
            
            Data.pointList.Add(p2);
        }
        if (p3 != null)
        {
            pList.Add(p3);
            
            Data.pointList.Add(p3);
        }
        if (p4 != null)
        {
            pList.Add(p4);
            
            Data.pointList.Add(p4);
        }
        if (p5 != null)
        {
            pList.Add(p5);
            
            Data.pointList.Add(p5);
        }
        if (p6 != null)
        {
            pList.Add(p6);
            
            Data.pointList.Add(p6);
        }
        // Held from the start, so the controller's next left click places it through Combine.
        isActive = 1;

        ClickController controller = GameObject.Find("GameMgr").GetComponent<ClickController>();
        controller.dragObj = this;
    }

    public void Combine()
    {

        // dis ends as the shortest distance between one of this piece's points and a point of
        // another piece.
        float dis = 1000;
        Transform temp = null;
        Vector3 posTemp = new Vector3();
        Debug.Log("Count  " + pList.Count);
        for (int i = 0; i < pList.Count; i++)
        {
            for (int j = 0; j < Data.pointList.Count; j++)
            {
                float tempDis = Vector3.Distance(pList[i].position, Data.pointList[j].position);
                // Skips this piece's own points and points under 0.1 away, which already coincide.
                if (tempDis < dis && tempDis>0.1f&&!pList.Contains(Data.pointList[j]))
                {
                    dis = tempDis;
                    temp = Data.pointList[j];
                    posTemp = pList[i].position;
                }

            }
        }

        if (temp != null&&dis<1.8f)
        {
            // Zero-duration tweens shift the piece on X and Z only so its point lands on the
            // target: own point x 2, target x 3, piece x 10 gives 11.
            transform.DOMoveX(temp.position.x - posTemp.x+transform.position.x, 0f);
            transform.DOMoveZ(temp.position.z - posTemp.z + transform.position.z, 0f);
            Debug.Log("ix");
            isActive = 0;
            enabled = false;
            Debug.Log("combine");

     notice.DOFade(1,1).OnComplete(()=>
     {
        notice.DOFade(0,2.5f);
     });
        }
    }
    public IEnumerator objMove()
    {
       
       
        Debug.Log("move");
        while (true)
        {
            yield return new WaitForSeconds(0.02f);
            // 22 is the distance from the camera at which the cursor is projected; the piece keeps
            // its own height.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 22);
            Vector3 target = Camera.main.ScreenToWorldPoint(mousePos);
            float y = transform.position.y;
            transform.position = new Vector3(target.x, y, target.z);
        }
        
    }
    public void ChangeAngle(float value)
    {
        float temp = transform.rotation.eulerAngles.y;
        // eulerAngles.y reads back in 0 to 360, so from 0 a step of -1 shows "-1.0°" and the next
        // step shows "358.0°".
        temp += value;
        transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, temp, transform.rotation.eulerAngles.z));
        angle.text = temp.ToString("0.0")+"°";
    }
    /// <summary>
    /// Layout from CreatUserNode: three red end segments, plain segments, three red end segments,
    /// then p1 and p2. childCount - 6 is the last plain segment; below 3 no plain one is left.
    /// </summary>
    public void SubLength()
    {
      int temp= transform.childCount - 6;
        if (temp < 3) return;
        // Destroy waits until the end of the frame, so the loop below still sees the removed
        // segment and walks the three red end segments, p1 and p2. A length 8 line has nine
        // children: 3 removes its only plain segment, and the next call gets 2 and returns.
        Destroy(transform.GetChild(temp).gameObject);

        for (int i = transform.childCount - 5; i < transform.childCount;i++)
        {
            Transform tempChild = transform.GetChild(i);
            // Only tagged segments move back one 0.2 spacing; p1 and p2 are untagged, and p2 is
            // moved on its own below.
            if (tempChild.tag=="node"||tempChild.tag=="snode")
            {
                tempChild.transform.localPosition = new Vector3(tempChild.transform.localPosition.x, tempChild.transform.localPosition.y, tempChild.transform.localPosition.z-0.2f);
            }
        }
        GameObject tempPoint = transform.Find("p2").gameObject;
        tempPoint.transform.localPosition= new Vector3(tempPoint.transform.localPosition.x, tempPoint.transform.localPosition.y, tempPoint.transform.localPosition.z - 0.2f);
    }
    public void AddLength()
    {
        GameObject line = Instantiate(uiManager.cy);
        line.transform.SetParent(transform);
        line.transform.localRotation = Quaternion.Euler(new Vector3(90f,0f,0f));
        line.transform.localScale = new Vector3(0.5f, 0.1f, 0.5f);
        // childCount already includes the new segment, so index childCount - 6 puts it just before
        // the three red end segments.
        line.transform.SetSiblingIndex(transform.childCount - 6);
        // With nine children before the call, childCount is now 10 and the segment sits at z 0.79
        // + 5 × 0.2 = 1.79.
        line.transform.localPosition = new Vector3(-0.75f,7.87f,0.79f+(transform.childCount-5)*0.2f);
        for (int i = transform.childCount - 5; i < transform.childCount; i++)
        {
            Transform tempChild = transform.GetChild(i);
            if (tempChild.tag == "node" || tempChild.tag == "snode")
            {
                tempChild.transform.localPosition = new Vector3(tempChild.transform.localPosition.x, tempChild.transform.localPosition.y, tempChild.transform.localPosition.z + 0.2f);
            }
        }
        GameObject tempPoint = transform.Find("p2").gameObject;
        tempPoint.transform.localPosition = new Vector3(tempPoint.transform.localPosition.x, tempPoint.transform.localPosition.y, tempPoint.transform.localPosition.z +0.2f);
    }
    private void OnDestroy()
    {
        // Keeps Combine in other pieces from aiming at points of a destroyed one.
        for (int i = 0; i < pList.Count; i++)
        {
            Data.pointList.Remove(pList[i]);
        }
    }
}
