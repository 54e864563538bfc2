/*
 * Turns mouse and keyboard input into actions on one held piece. A left click outside the UI
 * raycasts the scene; with nothing held, it climbs from the hit collider to the "unit"-tagged
 * piece. It then either starts that piece's follow coroutine (isActive 0 to 1) or, if the piece is
 * already held, snaps it with Combine and drops it. While a piece is held, right click deletes it,
 * and keys and the scroll wheel turn or resize it. DragObj.Start and UIManager also set dragObj
 * and tempCor, so a newly created piece is held at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickController : MonoBehaviour
{
    Ray ray;
    RaycastHit hit;
    Transform temp;
    public Coroutine tempCor;
    public DragObj dragObj;
    public List<GameObject> allUnitList;
    Text angle;

    // Start is called before the first frame update
    void Start()
    {
        allUnitList = new List<GameObject>();
        angle = GameObject.Find("GameMgr").GetComponent<UIManager>().angle;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)&&!EventSystem.current.IsPointerOverGameObject())
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool flag = Physics.Raycast(ray,out hit);
            Debug.Log(flag);
            // The else branch below takes every click that hits nothing and every click made while
            // a piece is held, so a held piece drops wherever the next click lands.
            if (flag&&dragObj==null)
            {
                temp = FindUnit(hit.transform);
               dragObj= temp.GetComponent<DragObj>();
                if (dragObj.isActive==0)
                {
                    if (tempCor!=null)
                    {
                        StopCoroutine(tempCor);
                    }
                    tempCor = StartCoroutine(dragObj.objMove());
                    dragObj.isActive = 1;
                }
                else if (dragObj.isActive == 1)
                {
                    if (tempCor != null)
                    {
                        StopCoroutine(tempCor);
                    }
                    // isActive becomes 0 whether or not Combine found a point close enough to snap
                    // to, so a piece can be dropped unattached.
                    dragObj.Combine();
                    dragObj.isActive = 0;
                    dragObj = null;
                }
            }
            else if(dragObj!=null&&dragObj.isActive==1)
            {
                if (tempCor != null)
                {
                    StopCoroutine(tempCor);
                }
                dragObj.Combine();
                dragObj.isActive = 0;
                dragObj = null;
            }

        }
        if (Input.GetMouseButtonDown(1))
        {
            if (dragObj!=null&&dragObj.isActive==1)
            {
                if (tempCor != null)
                {
                    StopCoroutine(tempCor);
                    tempCor = null;
                }
                allUnitList.Remove(dragObj.gameObject);
                // Destroy runs DragObj.OnDestroy, which takes the piece's points out of
                // Data.pointList; from the next frame Unity's null check makes dragObj compare
                // equal to null.
                Destroy(dragObj.gameObject);

            }
        }
        if (Input.GetKeyDown(KeyCode.Q)&&dragObj != null&&dragObj.isActive == 1)
        {
            // Q and E turn by 1 degree, A and D by 15; W below sets the rotation directly and
            // writes its Y angle to the label.
            dragObj.ChangeAngle(-1f);
        }
        if (Input.GetKeyDown(KeyCode.E) && dragObj != null && dragObj.isActive == 1)
        {
            dragObj.ChangeAngle(1f);
        }
        if (Input.GetKeyDown(KeyCode.W) && dragObj != null && dragObj.isActive == 1)
        {
            dragObj.transform.rotation = new Quaternion(0, 0, 0, 0);
            angle.text = dragObj.transform.rotation.eulerAngles.y.ToString("0.0") + "°";
        }
        if (Input.GetKeyDown(KeyCode.A) && dragObj != null && dragObj.isActive == 1)
        {
            dragObj.ChangeAngle(-15f);
        }
        if (Input.GetKeyDown(KeyCode.D) && dragObj != null && dragObj.isActive == 1)
        {
            dragObj.ChangeAngle(15f);
        }
        if (Input.GetAxis("Mouse ScrollWheel")<0&&dragObj != null && dragObj.isActive == 1)
        {
            dragObj.SubLength();
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && dragObj != null && dragObj.isActive == 1)
        {
            dragObj.AddLength();
        }
    }



    /// <summary>
    /// Climbs the parent chain until a transform tagged "unit" is found; the hit collider must lie
    /// under such an ancestor.
    /// </summary>
    Transform FindUnit(Transform collider)
    {
        if (collider.tag=="unit")
        {
            return collider;
        }
        else {
            return FindUnit(collider.parent);
        }
    }

       
    Transform FindNearestUnit()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition+new Vector3(0,0,30));
        
        float dis = 1000f;
        
       
        return null;
    }
}
