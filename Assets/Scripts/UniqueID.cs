using UnityEngine;
using System;

[Serializable]
public class UniqueID : MonoBehaviour
{
    // One generator for every call, so two calls in the same clock tick draw different numbers.
    private static System.Random sharedRandom = new System.Random();

    public static string GetUniqueID()
    {
        // The starting time is 08:00 UTC, not midnight.
        System.DateTime dt1970 = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        System.DateTime current = System.DateTime.UtcNow;
        double span = (current - dt1970).TotalSeconds;
        // Convert.ToInt32 rounds the seconds to the nearest whole number; the random part stays
        // below 1000000000, so it fits in eight hex digits.
        string uid = string.Format("{0,8:X8}", System.Convert.ToInt32(span)) + "-" + string.Format("{0,8:X8}", sharedRandom.Next(1000000000));
        Debug.Log("Generated UID: " + uid);
        return uid;
    }
}
