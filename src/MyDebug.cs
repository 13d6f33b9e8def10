/*
 * Forwards each message unchanged to Debug.Log, adding no filtering or formatting.
 */
using UnityEngine;

public static class MyDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
