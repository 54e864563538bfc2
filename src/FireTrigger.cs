/*
 * A trigger under a Fire consumes touched "node" and "snode" colliders. A node is grayed, shrunk,
 * reparented, destroyed and dropped from GameData.allNode, the completion percentage is refreshed
 * and the parent Fire is retargeted to it; on every fourth trigger entry a short-lived small fire
 * also appears. An snode spawns a small fire and a new Fire aimed at its position, extending the
 * spread.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class FireTrigger : MonoBehaviour
{
    private GameData data;
    /// <summary>
    /// Counts every trigger entry, including rejected and non-node ones, so the every-fourth rule
    /// counts those too.
    /// </summary>
    private int triggerTimes;
    private Transform oldTrigger;
    private Transform newTrigger;
    private Transform parentUnit;
    private void Start()
    {
      
        data = GameObject.Find("GameData").GetComponent<GameData>();
    }
    private void OnTriggerEnter (Collider other)
    {
        triggerTimes++;
        newTrigger = other.transform;
        if (newTrigger.tag == "node")
        {
            // A node under a different parent than the last accepted node is ignored, and
            // oldTrigger stays unchanged.
            if (oldTrigger != null&& oldTrigger.parent != newTrigger.parent && oldTrigger.tag == "node")
            {
                return;
            }
        }
        oldTrigger = newTrigger;
        
        if ((other.transform.tag =="node"))
        {
            if (triggerTimes % 4 == 0)
            {
                GameObject smallFire = GameObject.Find("GameData").GetComponent<GameData>().smallFire;
                smallFire = Instantiate(smallFire, other.transform.position, smallFire.transform.rotation);
                GameData.currentSmallFireList.Add(smallFire);                
                smallFire.transform.GetChild(0).GetChild(0).DOScaleZ(0.3f, 1.5f).OnComplete(() =>
                {
                    smallFire.transform.GetChild(0).GetChild(0).DOScale(0, 0.9f);
                    smallFire.transform.SetParent(transform);
                });
                Destroy(smallFire.gameObject, 2.5f);
            }                     
            // Disabling the collider prevents the same node being consumed twice.
            other.GetComponent<CapsuleCollider>().enabled = false;
            other.GetComponent<MeshRenderer>().material = GameData.gamePageLogic.GetComponent<GamePageView>().grayNode;           
            other.transform.DOScale(0.51f, 1.5f).OnComplete(() =>
            {
                other.transform.SetParent(this.transform);
            });
            // Destroyed at 1.8 s, after the 1.5 s shrink finishes and it is reparented.
            Destroy(other.gameObject, 1.8f);
            GameData.allNode.Remove(other.gameObject);
            GameData.gamePageLogic.SetCurrentPercentage();
            // Uses this trigger's height so the target lies in the fire's horizontal plane.
            transform.parent.GetComponent<Fire>().desPosition = new Vector3(other.transform.position.x,transform.position.y,other.transform.position.z);
           
        }
        else  if(other.transform.tag == "snode") {
            GameObject smallFire = GameObject.Find("GameData").GetComponent<GameData>().smallFire;
            smallFire = Instantiate(smallFire, other.transform.position, smallFire.transform.rotation);
            GameData.currentSmallFireList.Add(smallFire);
            smallFire.transform.GetChild(0).GetChild(0).DOScaleZ(0.3f, 0.5f).OnComplete(() =>
            {
                smallFire.transform.GetChild(0).GetChild(0).DOScaleZ(0, 0.5f);
            });
            Destroy(smallFire.gameObject, 1f);
            other.GetComponent<CapsuleCollider>().enabled = false;
            other.transform.SetParent(transform);
            Destroy(other.gameObject, (1f));
            GameData.allNode.Remove(other.gameObject);
            GameData.gamePageLogic.SetCurrentPercentage();
            GameObject fire = GameObject.Find("GameData").GetComponent<GameData>().fire;
            GameObject nextFire = Instantiate(fire, other.transform.position, fire.transform.rotation);
            // Registering the new fire keeps the game-over check from ending the game while it
            // burns.
            GameData.currentFireList.Add(nextFire);
            nextFire.GetComponent<Fire>().desPosition = new Vector3(other.transform.position.x, transform.position.y, other.transform.position.z);
        }
        
    }

    private void OnTriggerExit(Collider other)
    {
      
    }
}
