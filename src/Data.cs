/*
 * Static list, shared by all pieces, of connection points that Combine snaps between.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data
{
    public static List<Transform> pointList = new List<Transform>();
}
