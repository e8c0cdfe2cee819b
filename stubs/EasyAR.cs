// Stand-in for the EasyAR SDK: camera and SLAM are device work and are not rebuilt here.
// It reads no key: it neither checks nor accepts one. Each tracker call is logged.
using System.Collections.Generic;
using UnityEngine;

namespace EasyAR;

public class EasyARBehaviour : MonoBehaviour
{
    public string Key;

    public void Initialize() =>
        ARBuilder.Instance.CameraDeviceBehaviours = new List<CameraDeviceBehaviour> { gameObject.AddComponent<CameraDeviceBehaviour>() };
}

public class ARBuilder
{
    public static readonly ARBuilder Instance = new();
    public List<CameraDeviceBehaviour> CameraDeviceBehaviours = new();
}

public class CameraDeviceBehaviour : MonoBehaviour { }

public class ARSceneTrackerBehaviour : MonoBehaviour
{
    public void Bind(CameraDeviceBehaviour camera) => Debug.Log("ARSceneTracker bound to " + camera.name);
    public void StartTrack() => Debug.Log("ARSceneTracker started tracking");
    public void StopTrack() => Debug.Log("ARSceneTracker stopped tracking");
}
