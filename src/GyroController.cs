/*
 * Turns on the gyroscope at 0.02 s updates and copies its attitude each physics step onto temp,
 * with y and z swapped. It also keeps a buffer of recent samples. Once more than 15 are stored,
 * gyroRotation takes the oldest one, so it trails the live reading by 16 steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class GyroController : MonoBehaviour
{

    public GameObject temp;

    public Quaternion gyroRotation;

    GameData gamedata;
    List<Quaternion> rotationList;

    void Start()
    {
        rotationList = new List<Quaternion>();
        // Placeholder value, kept until the buffer first fills.
        gyroRotation = new Quaternion(1f, 1f, 1f, 1f);
        gamedata = GameObject.Find("GameData").GetComponent<GameData>();
        Init();
    }
    void FixedUpdate()
    {
        temp.transform.rotation = new Quaternion(Input.gyro.attitude.x, Input.gyro.attitude.z, Input.gyro.attitude.y, Input.gyro.attitude.w);

        if (rotationList.Count > 15)
        {
            gyroRotation = rotationList[0];
            rotationList.RemoveAt(0);
        }
        rotationList.Add(new Quaternion(Input.gyro.attitude.x, Input.gyro.attitude.z, Input.gyro.attitude.y, Input.gyro.attitude.w));
    }

    void Init()
    {
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = 0.02f;
    }

}
