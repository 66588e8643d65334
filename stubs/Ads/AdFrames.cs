// Helper of the ad SDK stand-ins (not an SDK type): what the SDKs do off the game's frame (a load,
// a video playing) completes on a later frame of the engine, run by a hidden host object kept
// across scenes.
using System;
using System.Collections;
using UnityEngine;

internal sealed class AdFrames : MonoBehaviour
{
    static AdFrames _host;

    /// <summary>Runs the action on the next frame.</summary>
    public static void Later(Action action)
    {
        if (_host == null)
        {
            GameObject go = new GameObject("AdsSdk");
            DontDestroyOnLoad(go);
            _host = go.AddComponent<AdFrames>();
        }
        _host.StartCoroutine(Run(action));
    }

    static IEnumerator Run(Action action)
    {
        yield return null;
        action();
    }
}
