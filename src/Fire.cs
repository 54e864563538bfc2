/*
 * Each fire moves toward desPosition every frame at a speed that rises or decays with how closely
 * the gyro-driven pointer lines up with its heading. The fire runs out once when speed falls to
 * 0.5 or below, or when it moves less than 0.3 units in one stall window. Running out disables its
 * trigger collider, shrinks it, grays nearby nodes and then removes and destroys it, which may end
 * the game. While high-speed mode is on it also launches pooled fire cores that fly off and return
 * to the pool. Start caches the particle and its scale that Update relies on.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class Fire : MonoBehaviour
{
    /// <summary>
    /// Drives both movement step and particle size; seeded from GameData.firemoveStartSpeed and
    /// adjusted every frame by SetCurrentSpeed.
    /// </summary>
    public float speed = 1;
    /// <summary>
    /// Only the direction toward this point is used, since FireMove normalizes it; FireTrigger
    /// retargets it as nodes are consumed.
    /// </summary>
    public Vector3 desPosition;
    public Vector3 firstScale;
    public Transform fireParticle;
    public float timer;
    private Vector3 oldPosition;
    private Vector3 newPosition;
    private AudioSource audioSource;
    /// <summary>
    /// Set just before each FireRunOut call and checked at both call sites, so the run-out sequence
    /// starts once.
    /// </summary>
    public bool isRunout;
    private GameData gameData;
    /// <summary>
    /// Seconds elapsed in the current stall-check window.
    /// </summary>
    private float time;
    private void Start()
    {
        fireParticle = transform.Find("FireUI").GetChild(0);
        firstScale = fireParticle.localScale;
        speed = GameData.firemoveStartSpeed;
        FireMove(desPosition - transform.position, speed);
       
       
        // Baseline for the first stall check, taken after the initial move.
        oldPosition = transform.position;
        audioSource = transform.GetComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.Play();
       gameData = GameObject.Find("GameData").GetComponent<GameData>();
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The threshold is re-rolled every frame, so the actual gap between fire cores varies
        // rather than being fixed.
        float ran = UnityEngine.Random.Range(0.3f, 0.6f);
        if (timer >= ran && GameData.isHighSpeedOn)
        {
            MakeFireCore();
            timer = 0;
        }
        if (!isRunout)
        {
            // Scale factor is (speed/max + 0.2) * 0.8: at max speed 1.2 * 0.8 = 0.96, at zero
            // speed 0.16.
            fireParticle.localScale = firstScale * (speed / GameData.firemoveMaxSpeed + 0.2f) *0.8f;
            transform.GetChild(0).rotation = new Quaternion(0.6f * GameData.gyroController.gyroRotation.x, GameData.gyroController.gyroRotation.y, GameData.gyroController.gyroRotation.z, GameData.gyroController.gyroRotation.w);
            
        }
        FireMove(desPosition - transform.position, speed);
        time += Time.deltaTime;
        // The window shrinks as speed grows: at speed 2 it is checked every 1.5 s, and under 0.3
        // units of travel in that time counts as stalled.
        if (time > 3 / speed)
        {
            newPosition = transform.position;
            if (Vector3.Distance(newPosition, oldPosition) < 0.3 && !isRunout)
            {
                isRunout = true;
                FireRunOut();
            }
            oldPosition = newPosition;
            time = 0; 
        } 
        //SetCurrentSpeed()可以控制火焰速度
        SetCurrentSpeed();
    }

   
    /// <summary>
    /// 火焰移动
    /// </summary>
    private void FireMove(Vector3 position, float speed)
    {
        if (speed <= 0.5 && !isRunout)
        {        
            isRunout = true;
            FireRunOut();
        }
        else
        {
            // Step is 0.2 * speed units per second along the direction; at speed 5 the fire covers
            // 1 unit per second in its local space.
            transform.Translate(position.normalized * Time.deltaTime * 0.2f * speed);
        }
    }

    /// <summary>
    /// 火焰速度耗尽后的逻辑
    /// </summary>
    private void FireRunOut()
    {
        // Stops further trigger contacts so no more nodes are consumed while the fire dies.
        transform.GetChild(1).GetComponent<SphereCollider>().enabled = false;
        // Two shrink tweens run together: the 0.5 s one grays nodes within 1 unit of the fire, the
        // 1.5 s one then removes it from the list and destroys it.
        transform.GetChild(0).GetChild(0).DOScale(0, 1.5f).OnComplete(() =>
       {
           GameData.currentFireList.Remove(this.gameObject);
           // Game over fires only when this was the last fire, the game page is showing and no
           // get-fire attempts remain.
           if (GameData.currentFireList.Count == 0 && GameData.trueUIManager.gamePage.gameObject.activeSelf && GameData.remainGetFireTimes <= 0)
           {
               GameObject.Find("GameData").GetComponent<GameData>().OnGameOver(GameData.curentLevelID, GameData.currentProgress);
           }
           Destroy(this.gameObject);
       });
        transform.GetChild(0).GetChild(0).DOScale(0, 0.5f).OnComplete(() =>
        {
            for (int i = 0; i < GameData.allNode.Count; i++)
            {
                if (Vector3.Distance(transform.position, GameData.allNode[i].transform.position) < 1)
                {
                    GameData.allNode[i].GetComponent<MeshRenderer>().material = GameData.gamePageLogic.GetComponent<GamePageView>().grayNode;
                }
            }
        });
    }

    /// <summary>
    /// 设置速度火焰参数
    /// </summary>
    private void SetCurrentSpeed()
    {
        // Cosine between the heading to desPosition and the pointer direction from temp to its
        // first child, from -1 to 1.
        float dot = Vector3.Dot((desPosition - transform.position).normalized, (GameData.gyroController.temp.transform.GetChild(0).position - GameData.gyroController.temp.transform.position).normalized);
        float respectDot = GameData.firemoveMaxSpeed * dot;
        if (!GameData.isHighSpeedOn)
        {
            if (speed < respectDot)
            {
                // With dot 1 and sensitivity 1 speed gains 0.17 per frame below target and loses
                // 0.018 above it; a negative dot gives a negative target, so a positive speed only
                // decays.
                speed = speed + 0.1f * (Math.Abs(dot) + dot * dot * 0.7f) * GameData.fireBurningSensitivity;
            }
            else if (speed >= respectDot)
            {
                speed = speed - 0.01f * (Math.Abs(dot * dot) + 0.8f) * GameData.fireRunOutSensitivity;
            }
        }
        else if (GameData.isHighSpeedOn)
        {
            // High-speed mode doubles the target and scales both steps by fireMoveHighSpeedTimes.
            if (speed < respectDot * 2)
            {
                speed = speed + GameData.fireMoveHighSpeedTimes * 0.1f * (Math.Abs(dot) + dot * dot * 0.7f) * GameData.fireBurningSensitivity;
            }
            else if (speed >= respectDot * 2)
            {
                speed = speed - GameData.fireMoveHighSpeedTimes * 0.01f * (Math.Abs(dot * dot) + 0.8f) * GameData.fireRunOutSensitivity;
            }
        }
    }

    /// <summary>
    /// 制造火核
    /// </summary>
    private void MakeFireCore()
    {
        GameObject fireCore = null;
        if (GameData.fireCorePool!=null)
        {
            // Takes the first pooled core, activates it and removes it from the pool, then leaves
            // the loop.
            foreach (var item in GameData.fireCorePool)
            {
                try
                {
                    item.SetActive(true);
                    fireCore = item;
                    GameData.fireCorePool.Remove(item);
                }
                catch
                {
                    continue;
                }
                break;
            }
        }       
        if (fireCore == null)
        {
            // Falls back to a new instance when the pool is empty or null.
            fireCore = Instantiate(gameData.fireCore);
        }
        fireCore.transform.SetParent(this.transform);
        Transform particle = fireCore.transform.GetChild(0).GetChild(0);
        Vector3 scale = fireCore.transform.GetChild(0).GetChild(0).localScale;
        // Cores fly opposite to the spCenter-to-spPoint direction, 20 times that offset from the
        // fire.
        Vector3 v = -(gameData.spPoint.transform.position - gameData.spCenter.transform.position);
        Vector3 terminalPosition = transform.position + v * 20;
        Debug.Log(terminalPosition);
        fireCore.transform.position = transform.position;
        fireCore.transform.localScale = Vector3.one;
        // After 0.5 s the particle grows for 1.5 s and shrinks for 1 s while the core travels 2.5
        // s; then it is hidden, its particle scale restored and it is pooled again.
        DOTween.Sequence().AppendInterval(0.5f).OnComplete(() =>
        {
            particle.transform.DOScale(scale, 1.5f).OnComplete(() =>
            {
                particle.transform.DOScale(0, 1f);
            });
            fireCore.transform.DOMove(terminalPosition, 2.5f).OnComplete(() =>
            {
                fireCore.SetActive(false);
                particle.transform.localScale = scale;
                GameData.fireCorePool.Add(fireCore);             
            });
        });        
    }
}
