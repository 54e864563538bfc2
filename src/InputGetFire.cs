/*
 * Turns a tap position into fire on the nearest level node within reach. A node tagged snode or
 * usnode gets one fire placed on it. A node tagged node is removed, and new fires travel from it
 * to whatever pieces lie one unit away along its up axis in both directions. Every successful call
 * spends one fire try and hides the hint arrow.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InputGetFire : MonoBehaviour
{
    public static bool GetFire(Vector3 targetPosition, float distance)
    {
        GameObject g = FindNearNode(targetPosition, distance);
        if (g == null)
        {
            // If no node is in range, no try is spent.
            return false;
        }
        Debug.Log(g.name);

        if (g.tag == "snode" || g.tag == "usnode")
        {
            GameObject fire = GameObject.Find("GameData").GetComponent<GameData>().fire;
            GameObject tempfire = Instantiate(fire, g.transform.position, fire.transform.rotation);
            GameData.currentFireList.Add(tempfire);
            // The fire keeps its own height and takes the node's x and z as its destination.
            tempfire.GetComponent<Fire>().desPosition = new Vector3(g.transform.position.x, tempfire.transform.position.y, g.transform.position.z);
        }
        else if (g.tag == "node")
        {
            // Removing the node from allNode means FindNearNode cannot return it again. Its
            // collider is disabled at once, and the object is destroyed after 0.3 s, the same
            // length as the fire tweens below.
            g.GetComponent<CapsuleCollider>().enabled = false;
            GameData.allNode.Remove(g);
            Destroy(g, 0.3f);
            RaycastHit hit1;
            RaycastHit hit2;
            Ray ray1 = new Ray(g.transform.position, g.transform.up);
            Ray ray2 = new Ray(g.transform.position, -g.transform.up);
            bool flag1 = Physics.Raycast(ray1, out hit1, 1f);
            bool flag2 = Physics.Raycast(ray2, out hit2, 1f);
            Debug.Log(flag1);
            Debug.Log(flag2);
            // A RaycastHit from a missed cast has a null collider, so each direction spawns a fire
            // only when its 1-unit ray hit something.
            if (hit1.collider != null)
            {
                Debug.Log("hit1");
                Vector3 hitPosition = hit1.collider.transform.position;
                GameObject fire = GameObject.Find("GameData").GetComponent<GameData>().fire;
                GameObject tempfire = Instantiate(fire, g.transform.position, fire.transform.rotation);
                GameData.currentFireList.Add(tempfire);
                tempfire.GetComponent<Fire>().desPosition = new Vector3(hitPosition.x, tempfire.transform.position.y, hitPosition.z);
                tempfire.transform.DOMove(hit1.collider.transform.position, 0.3f);
                Debug.Log(hitPosition);
            }
            if (hit2.collider != null)
            {
                Debug.Log("hit2");
                Vector3 hitPosition = hit2.collider.transform.position;
                GameObject fire = GameObject.Find("GameData").GetComponent<GameData>().fire;
                GameObject tempfire = Instantiate(fire, g.transform.position, fire.transform.rotation);
                GameData.currentFireList.Add(tempfire);
                tempfire.GetComponent<Fire>().desPosition = new Vector3(hitPosition.x, tempfire.transform.position.y, hitPosition.z);
                tempfire.transform.DOMove(hit2.collider.transform.position, 0.3f);
                Debug.Log(hitPosition);
            }
        }
        // Runs for any tag, including tags that spawn nothing, so every found node costs one try.
        GameData.gamePageLogic.view.arrow.gameObject.SetActive(false);
        GameData.remainGetFireTimes--;
        return true;
    }

    /// <summary>
    /// Linear scan for the closest node strictly closer than distance. With distance 2 and nodes at
    /// 1.5 and 0.8, it returns the node at 0.8. Ties keep the earlier node, and nothing 1000 or
    /// more away is ever chosen.
    /// </summary>
    private static GameObject FindNearNode(Vector3 targetPosition, float distance)
    {
        GameObject target = null;
        float nearestDis = 1000;
        for (int i = 0; i < GameData.allNode.Count; ++i)
        {
            float dis = Vector3.Distance(targetPosition, GameData.allNode[i].transform.position);
            if (dis < nearestDis && dis < distance)
            {
                nearestDis = dis;
                target = GameData.allNode[i];
            }
        }

        return target;
    }
}
