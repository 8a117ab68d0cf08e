// Stands in for the Everyplay recording SDK: recording calls are accepted, tracked and logged; nothing is captured, so no thumbnail is ever produced.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public delegate void RecordingStartedDelegate();
    public delegate void ThumbnailReadyAtTextureIdDelegate(int textureId, bool portrait);

    public static event RecordingStartedDelegate RecordingStarted;
    public static event ThumbnailReadyAtTextureIdDelegate ThumbnailReadyAtTextureId;

    static bool recording, paused;

    static Everyplay()
    {
        EngineHost.OnReset += () =>
        {
            recording = paused = false;
            RecordingStarted = null;
            ThumbnailReadyAtTextureId = null;
        };
    }

    public static bool IsSupported() { return true; }
    public static bool IsRecordingSupported() { return true; }
    public static bool IsRecording() { return recording; }

    public static void StartRecording()
    {
        Debug.Log("Everyplay: recording started");
        recording = true;
        paused = false;
        NativeCallbacks.Post(() => RecordingStarted?.Invoke());
    }

    public static void StopRecording()
    {
        Debug.Log("Everyplay: recording stopped");
        recording = false;
    }

    public static void PauseRecording()
    {
        Debug.Log("Everyplay: recording paused");
        paused = true;
    }

    public static void ResumeRecording()
    {
        Debug.Log("Everyplay: recording " + (paused ? "resumed" : "not paused"));
        paused = false;
    }

    public static void TakeThumbnail() { Debug.Log("Everyplay: no frame captured for a thumbnail"); }

    public static void SetThumbnailTargetTexture(Texture2D texture) { }

    public static void MergeSessionDeveloperData(Dictionary<string, object> data)
    {
        Debug.Log("Everyplay: session data " + string.Join(", ", data.Keys));
    }
}
